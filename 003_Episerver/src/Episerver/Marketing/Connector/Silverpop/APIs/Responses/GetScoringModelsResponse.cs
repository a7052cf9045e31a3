/*
 * Reads a RESULT reply listing scoring models with their description, timestamps and the component
 * types each model scores on. Three levels nest: MODELS holds MODEL items, each model's
 * SCORE_COMPONENT_TYPES holds SCORE_COMPONENT_TYPE items, and each of those has a VALUES list of
 * VALUE strings.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    // CheckStyle: ignore for next 46 lines
    [XmlRoot("RESULT")]
    public class GetScoringModelsResponse : ResponseBase
    {
        [XmlArray("MODELS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("MODEL", typeof(EngageModel), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageModel> Models;

        /// <summary>
        /// Shares its name with the nested EngageModel in GetContactScoresResponse, but the two are
        /// separate types with different elements, so each is reached through its outer class.
        /// </summary>
        public class EngageModel
        {
            public int ID { get; set; }
            public string NAME { get; set; }
            public string DESCRIPTION { get; set; }
            public string CREATED { get; set; }
            public string LAST_MODIFIED { get; set; }

            /// <summary>
            /// The field is named ScoreComponents, yet it binds to SCORE_COMPONENT_TYPES and
            /// SCORE_COMPONENT_TYPE elements.
            /// </summary>
            [XmlArray("SCORE_COMPONENT_TYPES", Form = XmlSchemaForm.Unqualified)]
            [XmlArrayItem("SCORE_COMPONENT_TYPE", typeof(EngageScoreComponent), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
            public List<EngageScoreComponent> ScoreComponents;

            public class EngageScoreComponent
            {
                public string KEY { get; set; }
                public string DESCRIPTION { get; set; }
                [XmlArray("VALUES", Form = XmlSchemaForm.Unqualified)]
                [XmlArrayItem("VALUE", typeof(string), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
                public List<string> Values;
            }
        }
    }
}
