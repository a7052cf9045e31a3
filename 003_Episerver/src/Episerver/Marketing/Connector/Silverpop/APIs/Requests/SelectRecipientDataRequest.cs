using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;


namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the SelectRecipientData Request for Engage
    /// </summary>
    [XmlRoot("SelectRecipientData")]
    public class SelectRecipientDataRequest : RecipientBaseRequest
    {
        /// <summary>
        /// Flag specifying whether or not to include the lists the Recipient belongs to
        /// </summary>
        [XmlElement(ElementName = "RETURN_CONTACT_LISTS")]
        public bool ReturnContactLists { get; set; }

        /// <summary>
        /// encoded recipient id string to include in url for access to special internal api
        /// </summary>
        [XmlElement(ElementName = "ENCODED_RECIPIENT_ID")]
        public string EncodedRecipientID {get; set; }

        public bool ShouldSerializeReturnContactLists()
        {
            return ReturnContactLists;
        }

        
        [XmlElement(ElementName = "EMAIL")]
        public string Email
        {
            get { return this.GetColumnValue(); }
            set { this.SetColumnValue(value); }
        }

        [XmlIgnore]
        public string SYNC_ID
        {
            get { return this.GetColumnValue(); }
            set { this.SetColumnValue(value); }
        }

    }


}
