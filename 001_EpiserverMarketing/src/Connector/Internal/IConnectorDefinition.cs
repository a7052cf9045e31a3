namespace Episerver.Marketing.Connector.Internal
{
    /// <summary>
    /// The ConnectorDefinition interface.
    /// </summary>
    public interface IConnectorDefinition
    {
        /// <summary>
        /// Gets or sets the form url.
        /// </summary>
        string FormUrl { get; set; }
    }
}
