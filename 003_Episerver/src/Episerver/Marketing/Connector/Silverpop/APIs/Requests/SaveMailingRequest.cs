/*
 * Models the SaveMailing request that pairs the standard mailing header with the bodies,
 * forwarding and click-throughs from SaveMailingRequestBase.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("SaveMailing")]
    public class SaveMailingRequest : SaveMailingRequestBase
    {
        public XMLResultModel.Mailing.Header Header { get; set; }
    }
}
