using System;

namespace Episerver.Marketing.Connector
{
    /// <summary>
    /// Base of the view models of the connectors' forms: which connector and which of its instances the form edits.
    /// </summary>
    public class BaseConnectorModel
    {
        public Guid ConnectorId { get; set; }

        public Guid ConnectorInstanceId { get; set; }

        public string ConnectorName { get; set; }
    }
}
