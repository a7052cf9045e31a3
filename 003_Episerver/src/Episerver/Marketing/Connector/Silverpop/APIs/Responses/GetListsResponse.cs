/*
 * Reads a RESULT reply whose LIST elements sit directly under RESULT, with no wrapper, and each
 * become one EngageList.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{

    [XmlRoot("RESULT")]
    public class GetListsResponse : ResponseBase
    {
        /// <summary>
        /// XmlElement on a list maps each repeated LIST element in place rather than expecting an
        /// enclosing element.
        /// </summary>
        [XmlElement("LIST")]
        public List<EngageList> Lists;



        /// <summary>
        /// Property names match the reply's element names exactly; apart from ID all are kept as
        /// strings, so sizes, dates and flags need parsing by the caller.
        /// </summary>
        public class EngageList
        {
            public int ID { get; set; }
            public string NAME { get; set; }
            public string TYPE { get; set; }
            public string SIZE { get; set; }
            public string NUM_OPT_OUTS { get; set; }
            public string LAST_MODIFIED { get; set; }
            public string NUM_UNDELIVERABLE { get; set; }
            public string VISIBILITY { get; set; }
            public string PARENT_NAME { get; set; }
            public string USER_ID { get; set; }
            public string PARENT_FOLDER_ID { get; set; }
            public string IS_FOLDER { get; set; }
            public string FLAGGED_FOR_BACKUP { get; set; }
            public string SUPPRESSION_LIST_ID { get; set; }
        }
    }
}
