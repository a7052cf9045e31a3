/*
 * Reads the items of a store, looked up by name, as a sequence of T.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public interface IDynamicDataStoreHelper
    {
        IEnumerable<T> GetStore<T>(string storeName);
    }
}
