/*
 * Mailing operations bound to one set of connector credentials, which are fixed at construction.
 * Every method forwards to a credential-taking SilverpopService call, so token caching, the
 * session-expired retry and the fault exceptions all come from there. The full template list is
 * the private templates followed by the shared ones, fetched with two calls each time.
 * GetMailingTemplate fetches that whole list again for every lookup. Opt-in works by re-saving the
 * recipient through SilverpopService.SaveObject with no columns, which sends an opted-in
 * add-or-update request.
 */
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Silverpop.APIs.Requests;
using Episerver.Marketing.Connector.Silverpop.APIs.Responses;
using Episerver.Marketing.Connector.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Mailing = Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel.Mailing;

namespace Episerver.Marketing.Connector.Silverpop.Services
{
    /// <summary>
    /// The mailings of one Silverpop connector instance, through the <see cref="SilverpopService"/> calls.
    /// </summary>
    public class MailingService : IMailingService
    {
        /// <summary>
        /// The concrete SilverpopService is held because the credential-taking overloads used here
        /// are its internal members, not part of ISilverpopService.
        /// </summary>
        private readonly SilverpopService _silverpopService;
        /// <summary>
        /// Passed on unchanged to every call; SilverpopService derives the pod address and the
        /// access token cache key from them.
        /// </summary>
        private readonly ConnectorCredentials _credentials;

        public MailingService(SilverpopService silverpopService, ConnectorCredentials credentials)
        {
            _silverpopService = silverpopService;
            _credentials = credentials;
        }

        /// <inheritdoc />
        public IEnumerable<MailingTemplate> GetMailingTemplates() =>
            GetMailingTemplates(Visibility.Private).Concat(GetMailingTemplates(Visibility.Shared)).ToList();

        /// <summary>
        /// Gets a specific mailing template, or null when Engage has none with the id.
        /// </summary>
        public MailingTemplate GetMailingTemplate(int mailingId) => GetMailingTemplates().FirstOrDefault(template => template.MailingId == mailingId);

        /// <inheritdoc />
        public IEnumerable<MailingTemplate> GetMailingTemplates(Visibility Visibility) =>
            _silverpopService.GetMailingTemplates(_credentials, Visibility)
                .Select(template => new MailingTemplate { MailingId = template.MAILING_ID, Name = template.MAILING_NAME }).ToList();

        /// <inheritdoc />
        public PreviewMailingResponse PreviewMailing(int mailingId, string recipientEmail = "") =>
            _silverpopService.PreviewMailing(_credentials, mailingId, recipientEmail);

        /// <summary>
        /// Saves the mailing template (a new one when the id is 0) and returns its Engage mailing id.
        /// </summary>
        public int SaveMailingTemplate(int mailingTemplateId, string mailingTemplateName, int listId, string subject, string fromName, string fromAddress,
            string replyTo, Visibility visibility, MailingEncoding mailingEncoding, TrackingLevel trackingLevel, bool isCrmTemplate,
            string bodyHtml, string bodyText, string bodyAol, IEnumerable<ClickThrough> clickThroughs)
        {
            // The document serves only to create CDATA sections; those nodes are never added to
            // it. Wrapping names, addresses and bodies in CDATA keeps HTML and other markup
            // unescaped in the request XML, whereas Subject is sent as a plain string.
            var document = new XmlDocument();
            // The enum arguments are sent as their int values. A null clickThroughs becomes an
            // empty list, and each click-through keeps its name, URL and type.
            var request = new SaveMailingWithCrmFlagRequest
            {
                Header = new Mailing.MailingHeaderWithCrmFlag
                {
                    MailingID = mailingTemplateId,
                    MailingName = document.CreateCDataSection(mailingTemplateName),
                    Subject = subject,
                    FromName = document.CreateCDataSection(fromName),
                    FromAddress = document.CreateCDataSection(fromAddress),
                    ReplyTo = document.CreateCDataSection(replyTo),
                    Visibility = (int)visibility,
                    Encoding = (int)mailingEncoding,
                    TrackingLevel = (int)trackingLevel,
                    ListID = listId,
                    IsCrmTemplate = isCrmTemplate
                },
                MessageBodies = new Mailing.MessageBodies
                {
                    HTMLBody = document.CreateCDataSection(bodyHtml),
                    TextBody = document.CreateCDataSection(bodyText),
                    AOLBody = document.CreateCDataSection(bodyAol)
                },
                ClickThroughs = (clickThroughs ?? Enumerable.Empty<ClickThrough>()).Select(clickThrough => new SaveMailingRequestBase.ClickThrough
                {
                    ClickThroughName = document.CreateCDataSection(clickThrough.Name),
                    ClickThroughURL = document.CreateCDataSection(clickThrough.Url),
                    ClickThroughType = (int)clickThrough.Type
                }).ToList()
            };
            // SaveMailing parses the MailingID of Engage's answer as an int, so the returned id is
            // the one Engage assigned or kept.
            return _silverpopService.SaveMailing(_credentials, request);
        }

        /// <inheritdoc />
        public ListRecipientMailingsResponse ListRecipientMailings(int listID, long recipientID) =>
            _silverpopService.ListRecipientMailings(_credentials, listID, recipientID);

        /// <inheritdoc />
        public void OptOutProfile(long listId, string entityId) => _silverpopService.OptOutRecipient(_credentials, listId, entityId);

        /// <summary>
        /// Adds the contact to the database again as opted in.
        /// </summary>
        public void OptInProfile(long datastoreId, string entityId) =>
            _silverpopService.SaveObject(_credentials, datastoreId, long.Parse(entityId), new Dictionary<string, string>(), null);
    }
}
