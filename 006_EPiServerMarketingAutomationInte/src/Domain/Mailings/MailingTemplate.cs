namespace EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings
{
    /// <summary>
    /// A mailing template saved in Engage.
    /// </summary>
    public class MailingTemplate
    {
        public int MailingId { get; set; }

        public string Name { get; set; }
    }
}
