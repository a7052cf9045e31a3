/*
 * Reads the RESULT reply carrying the ID of a newly created contact list.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class AddContactListResponse : ResponseBase
    {
        [XmlElement("CONTACT_LIST_ID")]
        public int ContactListID;
    }
}
