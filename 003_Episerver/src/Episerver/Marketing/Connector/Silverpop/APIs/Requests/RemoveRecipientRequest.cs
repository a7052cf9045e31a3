/*
 * Models the RemoveRecipient request body, with LIST_ID written as its own element.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("RemoveRecipient")]
    public class RemoveRecipientRequest : RequestBase
    {
        /// <summary>
        /// Engage list id
        /// </summary>
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        /// <summary>
        /// Email is not written as its own element; its value goes through GetColumnValue and
        /// SetColumnValue.
        /// </summary>
        [XmlIgnore]
        public string Email
        {
            get { return this.GetColumnValue(); }
            set { this.SetColumnValue(value); }
        }
    }


}
