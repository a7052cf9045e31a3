using Episerver.Marketing.Connector.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Request to get a list of Lists in Engage
    /// </summary>
    [XmlRoot("GetLists")]
    public class GetListsRequest : RequestBase
    {
        #region Engage XML Serialized Properties
        /// <summary>The XML serialized integer value of the Visibility enum value</summary>
        [XmlElement("VISIBILITY")]
        public int VisibilityInt { get { return (int)this.Visibility; } set { this.Visibility = (Visibility)value; } }

        /// <summary>The XML serialized integer value of the ListType enum value</summary>
        [XmlElement("LIST_TYPE")]
        public int ListTypeInt { get { return (int)this.ListType; } set { this.ListType = (ListType)value; } }
        #endregion


        /// <summary>The visibility of the Lists</summary>
        [XmlIgnore]
        public Visibility Visibility { get; set; }

        /// <summary>The types of Lists to return</summary>
        [XmlIgnore]
        public ListType ListType { get; set; } 


        /// <summary>The ID of the folder that the Lists are in</summary>
        [XmlElement("FOLDER_ID")]
        public int FolderID { get; set; }

        /// <summary>Optional: Whether or not to include all Lists</summary>
        [XmlElement("INCLUDE_ALL_LISTS")]
        public bool IncludeAllLists{ get; set; } 

        /// <summary>Optional: Whether or not to include Tags</summary>
        [XmlElement("INCLUDE_TAGS")]
        public bool IncludeTags { get; set; } 
    }
}
