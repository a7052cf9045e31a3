using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Implementation
{
    /// <summary>
    /// The Silverpop provider's settings: the Engage pod and OAuth application, the tracking script, and the mailing pages' defaults
    /// </summary>
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class SilverpopSettings : IProviderSettings, IDynamicData
    {
        public Identity Id { get; set; }

        public string EngagePodNumber { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string OAuthRefreshToken { get; set; }

        public ScriptOption SelectedScriptOption { get; set; }

        public string CustomTrackingScript { get; set; }

        public string FromName { get; set; }

        public string FromAddress { get; set; }

        public string ReplyToAddress { get; set; }
    }
}
