/*
 * Declares the interface for pages that carry a Silverpop mailing template id.
 */
namespace Episerver.Marketing.Connector.Silverpop.UI
{
    public interface IMailingTemplatePageType
    {
        int MailingTemplateID { get; set; }
    }
}
