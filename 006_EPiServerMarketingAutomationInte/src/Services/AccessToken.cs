using System;
using EPiServer.Data;
using EPiServer.Data.Dynamic;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// The latest OAuth access token, shared by the servers of a farm
    /// </summary>
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class AccessToken : IDynamicData
    {
        public Identity Id { get; set; }

        public DateTime LastUpdated { get; set; }

        public string Value { get; set; }
    }
}
