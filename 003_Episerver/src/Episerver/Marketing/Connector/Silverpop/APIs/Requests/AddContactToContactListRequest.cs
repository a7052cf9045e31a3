/*
 * Describes the XML body that puts a contact on a contact list, naming the list and either a
 * contact ID or an email kept through the base class's column accessors.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("AddContactToContactList")]
    public class AddContactToContactListRequest : RequestBase
    {
        [XmlElement("CONTACT_LIST_ID")]
        public int ListID { get; set; }

        [XmlElement("CONTACT_ID")]
        public long RecipientID { get; set; }

        [XmlIgnore]
        public string Email
        {
            get
            {
                return GetColumnValue();
            }
            set
            {
                SetColumnValue(value);
            }
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention, so CONTACT_ID is written only when
        /// RecipientID is above 0.
        /// </summary>
        public bool ShouldSerializeRecipientID() { return RecipientID > 0; }
    }
}
