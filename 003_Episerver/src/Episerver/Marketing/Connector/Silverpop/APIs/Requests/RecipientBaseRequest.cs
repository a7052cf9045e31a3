using System.ComponentModel;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    abstract public class RecipientBaseRequest : RequestBase
    {
        /// <summary>
        /// Engage recipient id
        /// </summary>
        [XmlElement("RECIPIENT_ID")]
        [DefaultValue(0L)]
        public long RecipientID { get; set; }

        /// <summary>
        /// Engage list id
        /// </summary>
        [XmlElement("LIST_ID")]
        [DefaultValue(0)]
        public int ListID { get; set; }

        /// <summary>
        /// Engage behavioral targeting visitor key
        /// </summary>
        [XmlElement("VISITOR_KEY")]
        public string VisitorKey { get; set; }

        public static string EngageColumnsWithUnderScores = "Engage_Campaign_ID, Engage_Campaign_Status, SYNC_ID";
    }
}
