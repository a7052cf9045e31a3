/*
 * Alloy page type based on SilverpopMailingPageBase, so MailingPageValidator checks it. It adds
 * one editable string property.
 */
using System.ComponentModel.DataAnnotations;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;

namespace EPiServer.Templates.Alloy.Models.Pages
{
    [ContentType(GroupName = "Connect For Marketing Automation")]
    [ImageUrl("~/Static/gfx/SilverpopMailingPage_Preview.png")]
    public class SilverpopMailingPage : SilverpopMailingPageBase
    {
        /// <summary>
        /// Order 40 sets where the field sits within the "Connect for Marketing Automation" tab.
        /// </summary>
        [BackingType(typeof(PropertyString))]
        [Display(GroupName = "Connect for Marketing Automation",Order = 40)]
        public virtual string MyCustomProperty { get; set; }
    }
}
