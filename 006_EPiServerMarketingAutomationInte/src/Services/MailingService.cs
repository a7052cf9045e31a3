/*
 * Reads and saves Engage mailing templates through the CallAPIMethod calls inherited from
 * ServiceBase. Listing makes two API calls, one for private and one for shared templates, and
 * joins the results. Looking up a single template lists them all and picks it by id. Saving builds
 * a SaveMailing request from a Header and MessageBodies whose free-text fields are wrapped as
 * CDATA, and turns a refused request into a SilverpopException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel.Mailing;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// The Engage mailing templates, which the mailing pages are sent as
    /// </summary>
    public class MailingService : ServiceBase
    {
        public MailingService() : base(null) { }

        /// <summary>
        /// Gets the private and the shared mailing templates
        /// </summary>
        public IEnumerable<MailingTemplate> GetMailingTemplates()
        {
            // Private templates come first, then shared ones. A null list from either call counts
            // as empty, so if one visibility has no templates the other's are still returned.
            // Duplicates are not removed.
            return new[] { Visibility.Private, Visibility.Shared }
                .SelectMany(visibility => CallAPIMethod<GetMailingTemplatesResponse>(new GetMailingTemplatesRequest { Visibility = visibility }).MailingTemplates
                    ?? new List<GetMailingTemplatesResponse.EngageMailingTemplate>())
                .Select(template => new MailingTemplate { MailingId = template.MAILING_ID, Name = template.MAILING_NAME }).ToList();
        }

        /// <summary>
        /// Gets a mailing template, or null when Engage has none with the id
        /// </summary>
        public MailingTemplate GetMailingTemplate(int mailingId)
        {
            // Every lookup fetches both lists again, which costs two API calls, and returns the
            // first template whose MailingId matches. If the same id appears in both lists, the
            // private one wins because private templates are listed first.
            return GetMailingTemplates().FirstOrDefault(template => template.MailingId == mailingId);
        }

        /// <summary>
        /// Saves the mailing template (a new one when the id is 0)
        /// </summary>
        /// <returns>The mailing template's id</returns>
        /// <exception cref="SilverpopException">Engage refused the mailing template</exception>
        public int SaveMailingTemplate(int mailingTemplateId, string mailingTemplateName, int listId, string subject, string fromName, string fromAddress, string replyTo,
            Visibility visibility, MailingEncoding mailingEncoding, TrackingLevel trackingLevel, bool isCrmTemplate, string bodyHtml, string bodyText, string bodyAol)
        {
            // This document only serves to create CDATA nodes. The Header and MessageBodies
            // setters keep just each node's text, so the document itself is not retained.
            var document = new XmlDocument();
            // With a mailingTemplateId of 0, Header.ShouldSerializeMailingID drops the MailingID
            // element, which is how a new template is requested. A positive id names the template
            // to overwrite.
            var request = new SaveMailingRequest
            {
                Header = new Header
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
                MessageBodies = new MessageBodies
                {
                    HTMLBody = document.CreateCDataSection(bodyHtml),
                    TextBody = document.CreateCDataSection(bodyText),
                    AOLBody = document.CreateCDataSection(bodyAol)
                }
            };
            // WasSuccessful is checked before the id is read, so a refused save never reaches the
            // parse below.
            var response = CallAPIMethod<SaveMailingResponse>(request);
            if (!response.WasSuccessful)
            {
                // Engage's fault string and detail error are carried to the caller inside the
                // exception.
                throw new SilverpopException(response.Fault.FaultString, response.Fault.FaultDetailError);
            }
            // Engage returns the id as text, so "12345" gives 12345. int.Parse throws if the value
            // is missing or is not a number.
            return int.Parse(response.MailingID);
        }
    }
}
