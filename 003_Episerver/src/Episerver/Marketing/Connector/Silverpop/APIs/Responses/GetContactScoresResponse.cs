/*
 * Reads a RESULT reply listing a contact's scoring models, each with its ID, name and score
 * components as key and value pairs.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    // CheckStyle: ignore for next 42 lines
    [XmlRoot("RESULT")]
    public class GetContactScoresResponse : ResponseBase
    {
        [XmlArray("MODELS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("MODEL", typeof(EngageModel), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageModel> Models;

        /// <summary>
        /// ID and NAME carry no attributes, so they bind to elements with exactly those names;
        /// MODEL items sit inside a MODELS wrapper.
        /// </summary>
        public class EngageModel
        {
            public int ID { get; set; }
            public string NAME { get; set; }
            [XmlArray("SCORE_COMPONENTS", Form = XmlSchemaForm.Unqualified)]
            [XmlArrayItem("SCORE_COMPONENT", typeof(EngageScoreComponent), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
            public List<EngageScoreComponent> ScoreComponents;

            /// <summary>
            /// Both KEY and VALUE are kept as text, so numeric scores must be parsed by the caller.
            /// </summary>
            public class EngageScoreComponent
            {
                public string KEY { get; set; }
                public string VALUE { get; set; }
            }
        }
    }
}
