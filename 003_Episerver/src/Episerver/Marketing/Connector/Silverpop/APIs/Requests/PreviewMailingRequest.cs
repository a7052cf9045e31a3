using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("PreviewMailing")]
    public class PreviewMailingRequest : RequestBase
    {
        [XmlElement("MailingId")]
        public int MailingId { get; set; }

        [XmlElement("RecipientEmail")]
        public string RecipientEmail { get; set; }

        /// <summary>
        /// Defines if serialization should happen when calling xml parser
        /// </summary>
        /// <returns>true if the field should be serialized.</returns>
        public bool ShouldSerializeRecipientEmail()
        {
            return RecipientEmail != null && RecipientEmail != string.Empty;
        }
    }

}
