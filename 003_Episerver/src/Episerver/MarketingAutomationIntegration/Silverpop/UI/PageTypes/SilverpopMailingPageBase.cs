/*
 * Defines a CMS page type that holds the fields of a Silverpop mailing: profile source, sender
 * details, subject, HTML and text bodies, encoding, a CRM flag and the connector instance. Its
 * MailingTemplateID satisfies IMailingTemplatePageType, so code that works through that interface
 * can read or set the template id on any such page. New pages start with a Unicode encoding and a
 * placeholder subject, both set in SetDefaultValues.
 */
using System.ComponentModel.DataAnnotations;

using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using EPiServer.Web;
using EPiServer.ServiceLocation;

using Episerver.Marketing.Connector.Silverpop.UI;



namespace EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes
{
    public class SilverpopMailingPageBase : PageData, IMailingTemplatePageType
    {
        /// <summary>
        /// Serves both as the editor tab name for the required mailing fields and as the default
        /// subject of new pages.
        /// </summary>
        public const string MAIPageTypeTabs = "Connect for Marketing Automation";

        #region Silverpop Mailing Page Properties

        /// <summary>
        /// Hidden from editors; it stores the id of the Silverpop mailing template linked to this
        /// page, as IMailingTemplatePageType requires.
        /// </summary>
        [ScaffoldColumn(false)]
        [Display(GroupName = "Information", Order = 100)]
        [BackingType(typeof(PropertyNumber))]
        public virtual int MailingTemplateID { get; set; }

        [Required]
        [UIHint("MAProfileSource")]
        [Display(GroupName = MAIPageTypeTabs, Order = 10)]
        public virtual string ProfileSource { get; set; }

        [Required]
        [BackingType(typeof(PropertyString))]
        [Display(GroupName = MAIPageTypeTabs, Order = 40)]
        public virtual string FromName { get; set; }

        [Required]
        [BackingType(typeof(PropertyString))]
        [Display(GroupName = MAIPageTypeTabs, Order = 50)]
        public virtual string FromAddress { get; set; }

        [Required]
        [BackingType(typeof(PropertyString))]
        [Display(GroupName = MAIPageTypeTabs, Order = 60)]
        public virtual string ReplyTo { get; set; }

        [Required]
        [BackingType(typeof(PropertyString))]
        [Display(GroupName = MAIPageTypeTabs, Order = 30)] 
        public virtual string Subject { get; set; }

        [Display(GroupName = "Information", Order = 80)]
        public virtual XhtmlString HTMLBody { get; set; }

        [UIHint("textarea")]
        [BackingType(typeof(PropertyLongString))]
        [Display(GroupName = "Information", Order = 90)]
        public virtual string TextBody { get; set; }

        [Required]
        [UIHint("EngageMessageEncoding")]
        [Display(GroupName = "Information", Order = 70)]
        public virtual string MessageEncoding { get; set; }

        [Display(GroupName = "Information", Order = 72)]
        public virtual bool CRMEnabled { get; set; }

        [UIHint("ConnectorInstanceName")]
        [Display(GroupName = "Information", Order = 70)]
        public virtual string ConnectorInstanceName { get; set; }

        #endregion

        public override void SetDefaultValues(ContentType contentType)
        {
            base.SetDefaultValues(contentType);
            // The encoding is stored as the enum's integer value in text form, not as its name, so
            // readers must parse it back to MailingEncoding.
            this.MessageEncoding = ((int)Episerver.Marketing.Connector.Silverpop.Enums.MailingEncoding.Unicode).ToString();
            // Subject is Required, so filling it in means a new page already has a value before an
            // editor writes the real subject.
            this.Subject = SilverpopMailingPageBase.MAIPageTypeTabs;
        }
    }
}
