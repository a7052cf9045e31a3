/*
 * Maps a RemoveRecipient request: LIST_ID is a plain element, while Email is kept through the base
 * class column helpers instead of as its own element.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("RemoveRecipient")]
    public class RemoveRecipientRequest : RequestBase
    {
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        [XmlIgnore]
        public string Email
        {
            get { return GetColumnValue(); }
            set { SetColumnValue(value); }
        }
    }
}
