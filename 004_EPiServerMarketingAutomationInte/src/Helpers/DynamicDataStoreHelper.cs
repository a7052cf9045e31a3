/*
 * Loads every item of a named Dynamic Data Store as a sequence of T, through a singleton
 * registered with the service container.
 */
using EPiServer.Data.Dynamic;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    [ExcludeFromCodeCoverage]
    [ServiceConfiguration(typeof(IDynamicDataStoreHelper), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DynamicDataStoreHelper : IDynamicDataStoreHelper
    {
        DynamicDataStoreFactory dds = DynamicDataStoreFactory.Instance;
        private static readonly ILogger _logger = LogManager.GetLogger();
        public IEnumerable<T> GetStore<T>(string storeName)
        {
            _logger.Debug("Get store from dds, store name: {0}", storeName);
            var items = Enumerable.Empty<T>();
            DynamicDataStore store;

            store = dds.GetStore(storeName);
            // When no store has that name, the empty sequence set above is returned, so callers
            // can enumerate the result without a null check.
            if (store != null)
            {
                items = store.LoadAll<T>();
            }
            return items;
        }
    }
}
