// The site's own mailing page type for MAI with the Silverpop provider (the add-on ships only its base,
// SilverpopMailingPageBase, for the site to derive its mailing pages from), and the WebForms template that renders it.
extern alias MaiSilverpop;

using EPiServer.DataAnnotations;
using EPiServer.Framework.DataAnnotations;
using MaiSilverpop::EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;

namespace WebFormsSite
{
    [ContentType(DisplayName = "Mailing page", GroupName = "Connect For Marketing Automation")]
    public class MailingPage : SilverpopMailingPageBase
    {
    }

    [TemplateDescriptor(Path = "~/Views/Pages/MailingPageTemplate.aspx")]
    public class MailingPageTemplate : EPiServer.TemplatePage<MailingPage>
    {
    }
}
