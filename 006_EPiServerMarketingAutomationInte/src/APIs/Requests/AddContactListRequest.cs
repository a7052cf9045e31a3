/*
 * Request model that XmlSerializer turns into a CreateContactList element. It carries the
 * visibility, database ID, list name and parent folder path for a new contact list.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The CreateContactList API call allows users to create new contact lists. 
    /// </summary>
    [XmlRoot("CreateContactList")]
    public class AddContactListRequest : RequestBase
    {
        #region Properties

        /// <summary>
        /// XmlSerializer writes Visibility through this wrapper as its integer value, and reading
        /// casts the number back to the enum; Visibility itself is ignored.
        /// </summary>
        [XmlElement("VISIBILITY")]
        public int VisibilityInt
        {
            get { return (int)Visibility; }
            set { Visibility = (Visibility)value; }
        }
        [XmlIgnore]
        public Visibility Visibility { get; set; }

        [XmlElement("DATABASE_ID")]
        public int DatabaseID { get; set; }

        [XmlElement("CONTACT_LIST_NAME")]
        public string ContactListName { get; set; }

        [XmlElement("PARENT_FOLDER_PATH")]
        public string ParentFolderPath { get; set; }


        #endregion
    }
}
