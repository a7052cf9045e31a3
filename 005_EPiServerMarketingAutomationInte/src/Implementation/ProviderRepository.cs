/*
 * Gives the provider access to the tracking cookie and to stored settings records. Cookie calls go
 * through Utilities with one fixed cookie name. Settings calls go straight to the Dynamic Data
 * Store for MarketoSettings.
 */
using System.Linq;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.ServiceLocation;
using System.Diagnostics.CodeAnalysis;
using EPiServer.Data;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Implementation
{
    [ExcludeFromCodeCoverage]
    [ServiceConfigurationAttribute(ServiceType = typeof(IProviderRepository))]
    public class ProviderRepository : IProviderRepository
    {
        public string GetTrackingCookie()
        {
            return Utilities.GetTrackingCookie("_mktomai_trk");
        }

        /// <summary>
        /// The id and type arguments are ignored; every overload returns the same cookie.
        /// </summary>
        public string GetTrackingCookie(int objectId)
        {
            return GetTrackingCookie();
        }

        public string GetTrackingCookie(string objectType)
        {
            return GetTrackingCookie();
        }

        public void UpsertTrackingCookie(string cookie, object value)
        {
            Utilities.UpsertTrackingCookie(cookie, value);
        }

        public IProviderSettings GetProviderSettings()
        {
            var store = DynamicDataStoreFactory.Instance.GetStore(typeof(MarketoSettings));

            // Picks the record with the lowest Id whose RESTClientId is set, and returns null when
            // no record has one.
            return store.LoadAll<MarketoSettings>()
                        .OrderBy(x => x.Id).FirstOrDefault(x => x.RESTClientId != null);
        }

        public void DeleteProviderSettings(Identity Id)
        {
            var store = DynamicDataStoreFactory.Instance.GetStore(typeof(MarketoSettings));
            store.Delete(Id);
        }
    }
}
