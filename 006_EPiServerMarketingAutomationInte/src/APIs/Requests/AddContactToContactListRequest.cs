using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The API call AddContactToContactList allows the user to add an existing contact to an existing list.
    /// </summary>
    [XmlRoot("AddContactToContactList")]
    public class AddContactToContactListRequest : RequestBase
    {
        #region Properties
        /// <summary>
        /// Required. The ListID of the list that you are trying to add the contact to.
        /// </summary>
        [XmlElement("CONTACT_LIST_ID")]
        public int ListID { get; set; }
        /// <summary>
        /// Required. The RecipientID of the recipient that is being added.
        /// </summary> 
        [XmlElement("CONTACT_ID")]
        public long RecipientID { get; set; }
        /// <summary>
        /// Required. The Email of the recipient that is being added.
        /// </summary>
        [XmlIgnore]
        public string Email { get { return this.GetColumnValue(); } set { this.SetColumnValue(value); } }

        public bool ShouldSerializeRecipientID()
        {
            return RecipientID > 0;
        }

        #endregion
    }
}
