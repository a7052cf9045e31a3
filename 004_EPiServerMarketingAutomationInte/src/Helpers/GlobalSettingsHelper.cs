/*
 * Returns the most recently updated GlobalSettings entry from the dynamic data store named
 * "Marketing_Automation_Global_Settings", or null when that store holds no entries.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.ServiceLocation;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class GlobalSettingsHelper
    {
        public static GlobalSettings GetGlobalSettings()
        {
            return (from x in ServiceLocator.Current.GetInstance<IDynamicDataStoreHelper>().GetStore<GlobalSettings>("Marketing_Automation_Global_Settings")
                    orderby x.LastUpdated descending
                    select x).FirstOrDefault();
        }
    }
}
