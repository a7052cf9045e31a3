/*
 * Reads the RESULT listing programs for one contact, each PROGRAM entry giving an id, a state,
 * membership text and entered and exited dates.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class GetProgramsByContactResponse : ResponseBase
    {
        [XmlArray("PROGRAMS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("PROGRAM", typeof(EngageProgramByContact), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageProgramByContact> Programs;

        public class EngageProgramByContact
        {
            /// <summary>
            /// Dates and state stay as raw strings for callers to parse, and each property binds to
            /// an element with exactly its name.
            /// </summary>
            public int ID { get; set; }
            public string STATE { get; set; }
            public string CONTACT_IN_PROGRAM { get; set; }
            public string ENTERED_DATE { get; set; }
            public string EXITED_DATE { get; set; }
        }

    }
}
