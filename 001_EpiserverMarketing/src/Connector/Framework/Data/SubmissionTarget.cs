using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// Submission Target class definition
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "This is a plain data object with no logic in the getters/setters.  No value in testing the data type assignments")]
    public class SubmissionTarget
    {
        /// <summary>
        /// Submisssion Target identifier
        /// </summary>
        public long Id { set; get; }

        /// <summary>
        /// Parent Id of the Connector data source
        /// </summary>
        public long ConnectorDataSourceId { set; get; }

        /// <summary>
        /// Sub Submit Target Target Name
        /// </summary>
        public string Name { set; get; }

    }
}
