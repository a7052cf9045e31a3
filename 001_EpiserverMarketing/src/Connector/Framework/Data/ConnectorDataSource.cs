using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// Object Definition for a object definition for a data source with submission target
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "This is a plain data object with no logic in the getters/setters.  No value in testing the data type assignments")]
    public class ConnectorDataSource
    {
        /// <summary>
        /// Unique Id of the data source
        /// </summary>
        public long Id { set; get; }

        /// <summary>
        /// Display name of the data source
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// Submission Target of a subscribable
        /// </summary>
        public IEnumerable<SubmissionTarget> SubmissionTargets { set; get; }



    }
}
