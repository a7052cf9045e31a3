using Episerver.Marketing.Connector.Silverpop.APIs.Responses;
using Episerver.Marketing.Connector.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Silverpop.Services
{
    public interface IMailingService
    {

        /// <summary>
        /// This method calls Silverpop API to get all mailing templates
        /// </summary>
        IEnumerable<MailingTemplate> GetMailingTemplates();

        /// <summary>
        /// Gets a specific mailing template.
        /// </summary>
        /// <param name="mailingId">The mailing identifier.</param>
        MailingTemplate GetMailingTemplate(int mailingId);

        /// <summary>
        /// This method calls API to get mailing templates according to the visibility perameter
        /// </summary>
        /// <param name="Visibility">is of type Visibility(Public = 0, Private = 1)</param>
        IEnumerable<MailingTemplate> GetMailingTemplates(Visibility Visibility);

        /// <summary>
        /// This method returns a preview URL for a mailing.
        /// </summary>
        /// <param name="mailingId">The id of the mailing</param>
        /// <param name="recipientEmail">Name of the recipient receiving the message</param>
        PreviewMailingResponse PreviewMailing(int mailingId, string recipientEmail = "");

        /// <summary>
        /// This method saves a mailing template
        /// </summary>
        /// <param name="mailingTemplateId">The Id from Silverpop for mailing template.</param>
        /// <param name="mailingTemplateName">The name of the mailing template.</param>
        /// <param name="listId">The Silverpop Database Id where the contacts at for this mailing.</param>
        /// <param name="subject">The subject for this mailing.</param>
        /// <param name="fromName">From Name displayed on email client mailbox.</param>
        /// <param name="fromAddress">From address displayed on email client mailbox.</param>
        /// <param name="replyTo">Reply to address for the recipients of this mailing.</param>
        /// <param name="visibility">The visibility of this mailing template on Silverpop.</param>
        /// <param name="mailingEncoding">The encoding type for this mailing.</param>
        /// <param name="trackingLevel">The tracking level for this mailing.</param>
        /// <param name="isCrmTemplate">If true makes the message inbox friendly to avoid the spam folder.</param>
        /// <param name="bodyHtml">Html representation of message.</param>
        /// <param name="bodyText">Text version of message.</param>
        /// <param name="bodyAol">Aol format of body.</param>
        /// <param name="clickThroughs">Clickthroughs that were added to the page in CMS Edit mode.</param>
        int SaveMailingTemplate(
            int mailingTemplateId,
            string mailingTemplateName,
            int listId,
            string subject,
            string fromName,
            string fromAddress,
            string replyTo,
            Visibility visibility,
            MailingEncoding mailingEncoding,
            TrackingLevel trackingLevel,
            bool isCrmTemplate,
            string bodyHtml,
            string bodyText,
            string bodyAol,
            System.Collections.Generic.IEnumerable<ClickThrough> clickThroughs);

        /// <summary>
        /// This method will return a list of the mailings sent to the recipient.
        /// </summary>
        /// <param name="listID">Database where the recipient resides.</param>
        /// <param name="recipientID">The recipients ID.</param>
        ListRecipientMailingsResponse ListRecipientMailings(int listID, long recipientID);

        /// <summary>
        /// This method opts out a contact from receiving future mailings (recipient email marked as 'Opt Out').
        /// </summary>
        /// <param name="listId">The list</param>
        /// <param name="entityId">The entity</param>
        void OptOutProfile(long listId, string entityId);

        /// <summary>
        /// This method adds a new contact to the database (recipient email marked as 'Opt In') and includes them in the subscription to receive future emails.
        /// </summary>
        /// <param name="datastoreId">The data store id.</param>
        /// <param name="entityId">The entity id.</param>
        void OptInProfile(long datastoreId, string entityId);
    }
}
