/*
 * Event-argument types that carry connector data to event handlers: the active connectors, a
 * single connector, a connector's data sources, a data source's fields, one entity's values, or
 * the global settings. Each class derives from System.EventArgs and only holds settable
 * properties, so any of them may be left null by whoever raises the event.
 */
using Episerver.Marketing.Connector.Framework.Data;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Framework.Events
{
    public class ActiveConnectorEventArgs : System.EventArgs
    {
        public IEnumerable<IMarketingConnector> ActiveConnectors { get; set; }
    }

    public class ConnectorEventArgs : System.EventArgs
    {
        public IMarketingConnector Connector { get; set; }
    }

    public class DataSourceEventArgs : System.EventArgs
    {
        public IMarketingConnector Connector { get; set; }

        public IEnumerable<ConnectorDataSource> DataSources { get; set; }
    }

    public class DataSourceFieldEventArgs : System.EventArgs
    {
        public IMarketingConnector Connector { get; set; }

        public ConnectorDataSource DataSource { get; set; }

        public IEnumerable<Field> Fields { get; set; }
    }

    public class EntityEventArgs : System.EventArgs
    {
        public IMarketingConnector Connector { get; set; }

        public ConnectorDataSource DataSource { get; set; }

        /// <summary>
        /// EntityId names the entity, and EntityData holds its values as string pairs for the same
        /// Connector and DataSource.
        /// </summary>
        public string EntityId { get; set; }

        public Dictionary<string, string> EntityData { get; set; }
    }

    public class GlobalSettingsEventArgs : System.EventArgs
    {
        public GlobalSettings Settings { get; set; }
    }
}
