/*
 * Reads the RESULT listing scoring models, nested three levels deep: MODELS holds MODEL entries,
 * each model holds SCORE_COMPONENT_TYPES with SCORE_COMPONENT_TYPE entries, and each of those
 * holds a VALUES list of VALUE strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class GetScoringModelsResponse : ResponseBase
    {
        [XmlArray("MODELS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("MODEL", typeof(EngageModel), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageModel> Models;

        public class EngageModel
        {
            public int ID { get; set; }
            public string NAME { get; set; }
            public string DESCRIPTION { get; set; }
            public string CREATED { get; set; }
            public string LAST_MODIFIED { get; set; }

            /// <summary>
            /// The list is named ScoreComponents but binds to SCORE_COMPONENT_TYPES, unlike the
            /// score list in the contact scores response, which binds to SCORE_COMPONENTS.
            /// </summary>
            [XmlArray("SCORE_COMPONENT_TYPES", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            [XmlArrayItem("SCORE_COMPONENT_TYPE", typeof(EngageScoreComponent), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
            public List<EngageScoreComponent> ScoreComponents;

            public class EngageScoreComponent
            {
                public string KEY { get; set; }
                public string DESCRIPTION { get; set; }

                /// <summary>
                /// Each VALUE element becomes one string, in document order.
                /// </summary>
                [XmlArray("VALUES", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
                [XmlArrayItem("VALUE", typeof(string), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
                public List<string> Values;
            }
        }
    }
}
