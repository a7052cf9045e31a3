/*
 * Maps a ListRecipientMailings request body: the list id and the recipient id, both always written
 * as LIST_ID and RECIPIENT_ID elements.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("ListRecipientMailings")]
    public class ListRecipientMailingsRequest : RequestBase
    {

        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        [XmlElement("RECIPIENT_ID")]
        public long RecipientID { get; set; }
    }
}
