using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the OptOutRecipient request
    /// </summary>
    [XmlRoot("OptOutRecipient")]
    public class OptOutRecipientRequest : RequestBase
    {
        /// <summary>
        /// The ID of the Engage list
        /// </summary>
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        /// <summary>
        /// The email of the Recipient
        /// </summary>
        [XmlElement("EMAIL")]
        public string Email { get; set; }

        /// <summary>
        /// The Engage ID of the Recipient
        /// </summary>
        [XmlElement("RECIPIENT_ID")]
        public long RecipientId { get; set; }
    }

}
