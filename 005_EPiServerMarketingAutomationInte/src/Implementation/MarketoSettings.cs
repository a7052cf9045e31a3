/*
 * Holds the Marketo connection and web tracking settings as a Dynamic Data Store record; the store
 * is created and remapped automatically as the class changes. MarketoProvider stores the six
 * connection strings protected and reads them back unprotected.
 */
using System.Diagnostics.CodeAnalysis;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Implementation
{
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class MarketoSettings : IProviderSettings, IDynamicData
    {
        public Identity Id { get; set; }

        public MarketoSettings()
        {
            // Tracking is on by default, so a new record must also have WebTrackingCode set before
            // the provider counts as ready.
            UseTrackingCode = true;
        }        
        public string WebTrackingCode { get; set; }

        public bool UseTrackingCode { get; set; }

        public string RESTEndpointUrl { get; set; }

        public string RESTClientId { get; set; }

        public string RESTClientSecret { get; set; }

        public string SOAPEndpointUrl { get; set; }

        public string SOAPUserId { get; set; }

        public string SOAPEncryptionKey { get; set; }
    }
}
