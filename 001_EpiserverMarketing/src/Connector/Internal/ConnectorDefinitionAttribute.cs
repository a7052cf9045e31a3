using EPiServer;
using System;


namespace Episerver.Marketing.Connector.Internal
{
    /// <summary>
    /// Attribute for SCP connectors
    /// Scope: Class
    /// Multiple: False
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ConnectorDefinitionAttribute : Attribute, IConnectorDefinition
    {
        /// <summary>
        ///     Gets or sets the connector form url.
        /// </summary>
        public string FormUrl { get; set; }
    }
}
