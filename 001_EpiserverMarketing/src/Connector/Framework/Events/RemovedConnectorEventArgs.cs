using System;

namespace Episerver.Marketing.Connector.Framework.Events
{
    public class RemovedConnectorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the the id for the removed connector instance.
        /// </summary>
        public string ConnectorId { get; set; }

        /// <summary>
        /// Gets or sets the the instance guid for the removed connector instance.
        /// </summary>
        public string ConnectorInstanceId { get; set; }
    }
}
