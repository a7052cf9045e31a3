/*
 * Wraps a raw XML response without typed deserialization: the constructor keeps the document,
 * decides success from the SUCCESS element, pulls a few values by tag name and, when not
 * successful, deserializes the first Fault element into Fault. GetOrDefaultString does the tag
 * lookups and needs RawXml set, so it works only after the XmlDocument constructor or an
 * assignment to RawXml.
 */
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Xml;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    public class GenericResponse
    {
        public XmlDocument RawXml { get; set; }

        public bool WasSuccessful { get; set; }

        public SilverpopAPIFault Fault { get; set; }

        public string RecipientId { get; set; }

        public string OrganizationId { get; set; }

        public string Email { get; set; }

        public GenericResponse() { }

        public GenericResponse(XmlDocument doc)
        {
            RawXml = doc;
            // Success holds when the first SUCCESS element reads exactly SUCCESS; otherwise its
            // text goes through bool.Parse, which accepts true or false in any case and throws
            // FormatException on other text, and with no SUCCESS element the result is false.
            WasSuccessful = doc.GetElementsByTagName("SUCCESS").Count > 0 && doc.GetElementsByTagName("SUCCESS").Item(0).InnerText == "SUCCESS"
                ? true
                : doc.GetElementsByTagName("SUCCESS").Count > 0 ? bool.Parse(doc.GetElementsByTagName("SUCCESS").Item(0).InnerText) : false;

            // Lookups are case-sensitive and take the first matching element anywhere in the
            // document, returning an empty string when none exists, so these tag spellings must
            // match the response exactly.
            RecipientId = GetOrDefaultString("RecipientId");
            OrganizationId = GetOrDefaultString("ORGANIZATION_ID");
            Email = GetOrDefaultString("Email");
            if (!WasSuccessful)
            {
                var fault = doc.GetElementsByTagName("Fault");
                if (fault != null && fault.Count > 0)
                {
                    Fault = SerializationHelper.XML.Deserialize<SilverpopAPIFault>(fault[0].OuterXml);
                }
            }
        }

        public string GetOrDefaultString(string tagName)
        {
            return RawXml.GetElementsByTagName(tagName).Count > 0 ? RawXml.GetElementsByTagName(tagName).Item(0).InnerText : string.Empty;
        }
    }
}
