/*
 * Reads the RESULT of adding a contact list, exposing the new CONTACT_LIST_ID on top of the shared
 * ResponseBase fields.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class AddContactListResponse : ResponseBase
    {
        [XmlElement("CONTACT_LIST_ID")]
        public int ContactListID;
    }
}
