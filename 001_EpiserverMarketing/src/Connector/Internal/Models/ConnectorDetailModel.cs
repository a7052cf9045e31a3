using Episerver.Marketing.Connector.Framework.Data;

namespace Episerver.Marketing.Connector.Internal.Models
{
    public class ConnectorDetailModel
    {
        /// <summary>
        /// Gets or sets the connector definitions.
        /// </summary>
        /// <value>
        /// The connector definitions.
        /// </value>
        public ConnectorDefinition ConnectorDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the connector credentials.
        /// </summary>
        /// <value>
        /// The connector credentials.
        /// </value>
        public ConnectorCredentials ConnectorCredentials { get; set; }
    }
}
