/*
 * Extends the mailing header with an optional IsCrmTemplate flag, null when the element is absent.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel.Mailing
{
    public class MailingHeaderWithCrmFlag : Header
    {
        [XmlElement("IsCrmTemplate")]
        public bool? IsCrmTemplate { get; set; }
    }
}
