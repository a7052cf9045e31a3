/*
 * Uses the same SaveMailing root as SaveMailingRequest, but its Header is the header model that
 * carries the CRM flag.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("SaveMailing")]
    public class SaveMailingWithCrmFlagRequest : SaveMailingRequestBase
    {
        public XMLResultModel.Mailing.MailingHeaderWithCrmFlag Header { get; set; }
    }
}
