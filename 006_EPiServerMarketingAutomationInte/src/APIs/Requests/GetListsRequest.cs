using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The GetLists API call allows users to retrieve all lists that are associated with a database.  Lists types are contact, email mailing, email program saved recipient lists.  
    /// </summary>
    [XmlRoot("GetLists")]
    public class GetListsRequest : RequestBase
    {
        #region Properties

        /// <summary>
        /// VISIBILITY and LIST_TYPE travel as integers. XmlSerializer writes these wrappers and
        /// ignores the enum properties, which exist for typed access only.
        /// </summary>
        [XmlElement("VISIBILITY")]
        public int VisibilityInt
        {
            get { return (int)Visibility; }
            set { Visibility = (Visibility)value; }
        }

        [XmlElement("LIST_TYPE")]
        public int ListTypeInt
        {
            get { return (int)ListType; }
            set { ListType = (ListType)value; }
        }
        [XmlIgnore]
        public Visibility Visibility { get; set; }
        [XmlIgnore]
        public ListType ListType { get; set; }

        [XmlElement("FOLDER_ID")]
        public int FolderID { get; set; }

        /// <summary>
        /// Bool elements have no ShouldSerialize method, so they are always sent as "true" or
        /// "false", even when false.
        /// </summary>
        [XmlElement("INCLUDE_ALL_LISTS")]
        public bool IncludeAllLists { get; set; }

        [XmlElement("INCLUDE_TAGS")]
        public bool IncludeTags { get; set; }

        #endregion
    }
}
