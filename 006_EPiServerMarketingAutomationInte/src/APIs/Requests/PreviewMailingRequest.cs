/*
 * Maps a PreviewMailing request with a mailing id and an optional recipient address.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("PreviewMailing")]
    public class PreviewMailingRequest : RequestBase
    {
        [XmlElement("MailingId")]
        public int MailingId { get; set; }

        [XmlElement("RecipientEmail")]
        public string RecipientEmail { get; set; }

        /// <summary>
        /// XmlSerializer calls this before writing RecipientEmail, so a null or empty address
        /// produces no RecipientEmail element at all.
        /// </summary>
        public bool ShouldSerializeRecipientEmail()
        {
            return (RecipientEmail != null && RecipientEmail != string.Empty);
        }
    }
}
