/*
 * Reads the RESULT of a contact score lookup: a MODELS wrapper of MODEL entries, each with an ID,
 * a NAME and a SCORE_COMPONENTS list of KEY and VALUE pairs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class GetContactScoresResponse : ResponseBase
    {
        [XmlArray("MODELS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("MODEL", typeof(EngageModel), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<EngageModel> Models;

        public class EngageModel
        {
            /// <summary>
            /// Properties without attributes map to elements of the same name, so ID and NAME must
            /// match the response tags exactly.
            /// </summary>
            public int ID { get; set; }
            public String NAME { get; set; }

            [XmlArray("SCORE_COMPONENTS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            [XmlArrayItem("SCORE_COMPONENT", typeof(EngageScoreComponent), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
            public List<EngageScoreComponent> ScoreComponents;

            /// <summary>
            /// KEY and VALUE are kept as raw strings; no numeric parsing is done here.
            /// </summary>
            public class EngageScoreComponent
            {
                public String KEY { get; set; }
                public String VALUE { get; set; }
            }
        }

    }
}
