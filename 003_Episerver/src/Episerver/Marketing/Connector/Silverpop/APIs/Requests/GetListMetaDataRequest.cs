using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Request to get the meta data of a List in Engage
    /// </summary>
    [XmlRoot("GetListMetaData")]
    public class GetListMetaDataRequest : RequestBase
    {
        /// <summary>The ID of the List</summary>
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }
    }
}
