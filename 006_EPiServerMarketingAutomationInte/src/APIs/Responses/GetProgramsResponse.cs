/*
 * Reads the RESULT listing programs, a PROGRAMS wrapper with one PROGRAM element per program, on
 * top of the ResponseBase fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class GetProgramsResponse : ResponseBase
    {
        [XmlArray("PROGRAMS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("PROGRAM", typeof(EngageProgram), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageProgram> Programs;

        public class EngageProgram
        {
            /// <summary>
            /// Only ID is typed; LIST_ID, the dates, time zone and tags are kept as the text the
            /// response holds, and each property maps to an element with exactly its name, so the
            /// upper-case spelling is required.
            /// </summary>
            public int ID { get; set; }
            public string NAME { get; set; }
            public string LIST_ID { get; set; }
            public string NOTES { get; set; }
            public string STATE { get; set; }
            public string TIME_ZONE { get; set; }
            public string LAST_MODIFIED { get; set; }
            public string START_DATE { get; set; }
            public string END_DATE { get; set; }
            public string LAST_CONTACT_DATE { get; set; }
            public string TAGS { get; set; }
        }
    }
}
