/*
 * Defines an editable mailing page type holding the sender, subject, encoding, profile source and
 * HTML and text bodies, which Display attributes arrange into editor tabs. When a new page is
 * created, SetDefaultValues fills the sender fields from the active provider's settings, but only
 * if those settings are SilverpopSettings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Silverpop.Implementation;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes
{
    public class SilverpopMailingPageBase : PageData, IMailingTemplatePageType
    {
        [BackingType(typeof(PropertyNumber))]
        [ScaffoldColumn(false)]
        [Display(GroupName = SystemTabNames.Content, Order = 100)]
        public virtual int MailingTemplateID { get; set; }

        [Required]
        [UIHint("MAProfileSource")]
        [Display(GroupName = "Connect for Marketing Automation", Order = 10)]
        public new virtual string ProfileSource { get; set; }

        [BackingType(typeof(PropertyString))]
        [Required]
        [Display(GroupName = "Connect for Marketing Automation", Order = 40)]
        public virtual string FromName { get; set; }

        [Display(GroupName = "Connect for Marketing Automation", Order = 50)]
        [Required]
        [BackingType(typeof(PropertyString))]
        public virtual string FromAddress { get; set; }

        [Display(GroupName = "Connect for Marketing Automation", Order = 60)]
        [BackingType(typeof(PropertyString))]
        [Required]
        public virtual string ReplyTo { get; set; }

        [Display(GroupName = "Connect for Marketing Automation", Order = 30)]
        [Required]
        [BackingType(typeof(PropertyString))]
        public virtual string Subject { get; set; }

        [Display(GroupName = SystemTabNames.Content, Order = 80)]
        public virtual XhtmlString HTMLBody { get; set; }

        [Display(GroupName = SystemTabNames.Content, Order = 90)]
        [UIHint("textarea")]
        [BackingType(typeof(PropertyLongString))]
        public virtual string TextBody { get; set; }

        [Display(GroupName = SystemTabNames.Content, Order = 70)]
        [Required]
        [UIHint("EngageMessageEncoding")]
        public virtual string MessageEncoding { get; set; }

        [Display(GroupName = SystemTabNames.Content, Order = 72)]
        public virtual bool CRMEnabled { get; set; }

        public override void SetDefaultValues(ContentType contentType)
        {
            // The base defaults are applied first, so the assignments below override any
            // overlapping values.
            base.SetDefaultValues(contentType);
            var silverpopSettings = WorkingContext.Current.ActiveProvider.Settings as SilverpopSettings;
            // If the provider's settings are not SilverpopSettings, the method returns with only
            // the base defaults, and editors must fill the Required fields themselves.
            if (silverpopSettings == null)
            {
                return;
            }

            ProfileSource = String.Empty;
            Subject = "Connect for Marketing Automation";
            MessageEncoding = ((int)Enums.MailingEncoding.Unicode).ToString();
            FromName = silverpopSettings.FromName;
            FromAddress = silverpopSettings.FromAddress;
            ReplyTo = silverpopSettings.ReplyToAddress;
        }
    }
}
