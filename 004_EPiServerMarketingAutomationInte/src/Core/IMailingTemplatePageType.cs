/*
 * Contract for objects that carry a settable integer mailing template ID.
 */
namespace EPiServer.MarketingAutomationIntegration.Core
{
    public interface IMailingTemplatePageType
    {
        int MailingTemplateID { get; set; }
    }
}
