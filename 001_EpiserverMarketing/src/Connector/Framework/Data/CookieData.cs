using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// Tracking cookie contents
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "This is a plain data object with no logic in the getters/setters.  No value in testing the data type assignments")]
    public class CookieData
    {
        /// <summary>
        /// Datasource Id
        /// </summary>
        public string DatasourceId { get; set; }

        /// <summary>
        /// Entity Id for the datasource
        /// </summary>
        public string EntityId { get; set; }
    }
}
