/*
 * Reads a RESULT reply listing the programs tied to a contact, each PROGRAM inside a PROGRAMS
 * wrapper.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    // CheckStyle: ignore for next 38 lines
    [XmlRoot("RESULT")]
    public class GetProgramsByContactResponse : ResponseBase
    {
        [XmlArray("PROGRAMS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("PROGRAM", typeof(EngageProgramByContact), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageProgramByContact> Programs;

        /// <summary>
        /// Only ID is typed; state, membership and the entry and exit dates stay strings exactly as
        /// sent.
        /// </summary>
        public class EngageProgramByContact
        {
            public int ID { get; set; }
            public string STATE { get; set; }
            public string CONTACT_IN_PROGRAM { get; set; }
            public string ENTERED_DATE { get; set; }
            public string EXITED_DATE { get; set; }
        }
    }
}
