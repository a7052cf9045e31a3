/*
 * Persists the set of active connectors as a Dynamic Data Store record, with the store created and
 * remapped automatically from this class's shape.
 */
using System.Collections.Generic;
using EPiServer.Data.Dynamic;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    [ExcludeFromCodeCoverage(Justification = "No value to test")]
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class ActiveConnectorData : IDynamicData
    {
        public EPiServer.Data.Identity Id { get; set; }

        public Dictionary<string, object> ActiveConnectors { get; set; }
    }
}
