using Episerver.Marketing.Connector.Silverpop.Enums;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings
{
    /// <summary>
    /// A tracked link of a mailing: its name, its URL and how Engage tracks it.
    /// </summary>
    public class ClickThrough
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public ClickThroughType Type { get; set; }
    }
}
