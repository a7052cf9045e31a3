using EPiServer.MarketingAutomationIntegration.Helpers;
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System.Xml;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    /// <summary>
    /// Params can be set by public setters appropriately
    /// Second ctor can be used to create default instance with value initialized
    /// </summary>
    public class GenericResponse
    {
        public XmlDocument RawXml { get; set; }
        public bool WasSuccessful { get; set; }
        public SilverpopAPIFault Fault { get; set; }
        public string RecipientId { get; set; }
        public string OrganizationId { get; set; }
        public string Email { get; set; }

        public GenericResponse()
        {

        }

        public GenericResponse(XmlDocument doc)
        {
            RawXml = doc;
            if (doc.GetElementsByTagName("SUCCESS").Item(0)?.InnerText == "SUCCESS")
            {
                WasSuccessful = true;
            }
            else
            {
                WasSuccessful = doc.GetElementsByTagName("SUCCESS").Count > 0 ? bool.Parse(doc.GetElementsByTagName("SUCCESS").Item(0).InnerText) : false;//Safe parsing
            }
            
            RecipientId = GetOrDefaultString("RecipientId"); // if not found it will return string.Empty, as there will be no tag found.
            OrganizationId = GetOrDefaultString("ORGANIZATION_ID");
            Email = GetOrDefaultString("Email");
            if (!WasSuccessful)
            {
                var faultNodes = doc.GetElementsByTagName("Fault");
                if(faultNodes != null && faultNodes.Count > 0)
                {
                    Fault = SerializationHelper.XML.Deserialize<SilverpopAPIFault>(faultNodes[0].OuterXml);
                }
            }
        }

        public string GetOrDefaultString(string tagName)
        {
            return RawXml.GetElementsByTagName(tagName).Count > 0 ? RawXml.GetElementsByTagName(tagName).Item(0).InnerText : string.Empty;
        }
    }
}
