/*
 * Adds a mailing Header to the SaveMailing request shape inherited from SaveMailingRequestBase,
 * serialized under the SaveMailing root.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel.Mailing;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("SaveMailing")]
    public class SaveMailingRequest : SaveMailingRequestBase
    {
        public Header Header { get; set; }
    }
}
