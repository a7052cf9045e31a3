using System;

namespace Episerver.Marketing.Connector.Internal.Models
{
    public class ConnectorModel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the connector definitions.
        /// </summary>
        /// <value>
        /// The connector definitions.
        /// </value>
        public ConnectorDefinition ConnectorDefinitions { get; set; }
    }
}
