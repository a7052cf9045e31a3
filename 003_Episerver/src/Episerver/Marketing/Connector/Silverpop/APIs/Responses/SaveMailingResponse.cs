/*
 * Reads the RESULT reply to saving a mailing, with its ID from MailingID.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class SaveMailingResponse : ResponseBase
    {
        public string MailingID { get; set; }
    }
}
