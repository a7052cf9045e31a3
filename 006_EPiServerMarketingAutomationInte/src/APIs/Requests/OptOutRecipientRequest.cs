/*
 * Maps an OptOutRecipient request body; both numeric ids are always written, so an unset recipient
 * id goes out as 0, while a null EMAIL is left out.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("OptOutRecipient")]
    public class OptOutRecipientRequest : RequestBase
    {
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        [XmlElement("EMAIL")]
        public string Email { get; set; }

        [XmlElement("RECIPIENT_ID")]
        public long RecipientId { get; set; }
    }
}
