/*
 * Settings record kept in the Dynamic Data Store under the global settings store name, holding a
 * form auto-fill switch, a cache duration and a last-updated time.
 */
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using System;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true, StoreName = Constants.GlobalSettingsStoreName)]
    public class GlobalSettings: IProviderSettings, IDynamicData
    {
        public Identity Id { get; set; }
        public bool EnableFormAutoFill { get; set; }
        public int CacheDuration { get; set; }
        public DateTime LastUpdated { get; set; }
    }
}
