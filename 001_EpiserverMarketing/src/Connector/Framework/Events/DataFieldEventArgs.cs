/*
 * Event payload that bundles a connector, one of its data sources and a list of fields.
 */
using System;
using System.Collections.Generic;
using Episerver.Marketing.Connector.Framework.Data;

namespace Episerver.Marketing.Connector.Framework.Events
{
    public class DataFieldEventArgs : EventArgs
    {
        public IMarketingConnector Connector { get; set; }

        public ConnectorDataSource DataSource { get; set; }

        /// <summary>
        /// Null until a caller assigns it, because the class creates no list of its own.
        /// </summary>
        public List<Field> Fields { get; set; }
    }
}
