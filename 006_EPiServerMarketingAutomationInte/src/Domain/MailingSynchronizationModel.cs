using System;
using EPiServer.Data;
using EPiServer.Data.Dynamic;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Domain
{
    /// <summary>
    /// A published mailing page whose sending to Silverpop failed, to be sent again by the "Mailing Synchronize" job
    /// </summary>
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class MailingSynchronizationModel : IDynamicData
    {
        public Identity Id { get; set; }

        public int ContentId { get; set; }

        public string LanguageName { get; set; }

        public DateTime LastModified { get; set; }
    }
}
