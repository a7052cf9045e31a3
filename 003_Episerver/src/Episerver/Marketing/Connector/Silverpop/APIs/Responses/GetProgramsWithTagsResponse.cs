/*
 * Deserializes a RESULT reply that lists programs like GetProgramsResponse, but reads each
 * program's TAGS as separate TAG elements instead of one string.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    // CheckStyle: ignore for next 39 lines
    [XmlRoot("RESULT")]
    public class GetProgramsWithTagsResponse : ResponseBase
    {
        /// <summary>
        /// Each PROGRAM element under the PROGRAMS wrapper becomes one EngageProgram.
        /// </summary>
        [XmlArray("PROGRAMS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("PROGRAM", typeof(EngageProgram), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageProgram> Programs;

        public class EngageProgram
        {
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
            /// <summary>
            /// Example: TAGS containing two TAG elements yields a list of two Tag objects, in
            /// document order.
            /// </summary>
            [XmlArray("TAGS", Form = XmlSchemaForm.Unqualified)]
            [XmlArrayItem("TAG", typeof(Tag), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
            public List<Tag> Tags { get; set; }

            public class Tag
            {
                /// <summary>
                /// XmlText binds the TAG element's inner text directly to this property, so
                /// &lt;TAG&gt;news&lt;/TAG&gt; gives TAG = news.
                /// </summary>
                [XmlText]
                public string TAG { get; set; }
            }
        }
    }
}
