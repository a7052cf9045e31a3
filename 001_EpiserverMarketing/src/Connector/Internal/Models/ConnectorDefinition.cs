namespace Episerver.Marketing.Connector.Internal.Models
{
    public class ConnectorDefinition
    {
        /// <summary>
        /// Gets or sets the script URL.
        /// </summary>
        /// <value>
        /// The script URL.
        /// </value>
        public string ScriptUrl { get; set; }

    }
}
