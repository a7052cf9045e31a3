using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("ListRecipientMailings")]
    public class ListRecipientMailingsRequest : RequestBase
    {
        /// <summary>
        /// The Engage list id
        /// </summary>
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        /// <summary>
        /// The Engage recipient id
        /// </summary>
        [XmlElement("RECIPIENT_ID")]
        public long RecipientID { get; set; }
    }
}
