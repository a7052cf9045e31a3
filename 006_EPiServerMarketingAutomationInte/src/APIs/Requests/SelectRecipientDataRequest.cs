/*
 * Maps a SelectRecipientData request on top of RecipientBaseRequest, adding a contact-list flag,
 * an encoded recipient id and two values stored as columns.
 */
using System.Xml.Serialization;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("SelectRecipientData")]
    public class SelectRecipientDataRequest : RecipientBaseRequest
    {
        [XmlElement(ElementName = "RETURN_CONTACT_LISTS")]
        public bool ReturnContactLists { get; set; }

        [XmlElement(ElementName = "ENCODED_RECIPIENT_ID")]
        public string EncodedRecipientID { get; set; }

        /// <summary>
        /// Keeps RETURN_CONTACT_LISTS out of the XML unless it is true, so a default request sends
        /// no flag.
        /// </summary>
        public bool ShouldSerializeReturnContactLists() { return ReturnContactLists; }

        /// <summary>
        /// Email is written as an EMAIL element, yet its value is read from and stored into the
        /// column store through the base helpers.
        /// </summary>
        [XmlElement(ElementName = "EMAIL")]
        public string Email
        {
            get { return GetColumnValue(); }
            set { SetColumnValue(value); }
        }

        /// <summary>
        /// SYNC_ID lives only in the column store; XmlIgnore keeps it from getting a separate
        /// element.
        /// </summary>
        [XmlIgnore]
        public string SYNC_ID   
        {
            get { return GetColumnValue(); }
            set { SetColumnValue(value); }
        }
    }
}
