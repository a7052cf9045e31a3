/*
 * Describes the XML body that adds a contact, by CONTACT_ID, to the program given by PROGRAM_ID.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("AddContactToProgram")]
    public class AddContactToProgramRequest : RequestBase
    {
        [XmlElement("PROGRAM_ID")]
        public long ProgramID { get; set; }

        [XmlElement("CONTACT_ID")]
        public long RecipientID { get; set; }
    }
}
