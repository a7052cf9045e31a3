/*
 * Reads a RESULT reply whose repeated MAILING_TEMPLATE elements each become one
 * EngageMailingTemplate.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    // CheckStyle: ignore for next 39 lines
    [XmlRoot("RESULT")]
    public class GetMailingTemplatesResponse : ResponseBase
    {
        [XmlElement("MAILING_TEMPLATE")]
        public List<EngageMailingTemplate> MailingTemplates;

        public class EngageMailingTemplate
        {
            /// <summary>
            /// Property names must match element names; MAILING_ID and FLAGGED_FOR_BACKUP are
            /// typed, so a value that is not a valid integer or XML boolean makes deserialization
            /// fail.
            /// </summary>
            public int MAILING_ID { get; set; }
            public string MAILING_NAME { get; set; }
            public string SUBJECT { get; set; }
            public string LAST_MODIFIED { get; set; }
            public string VISIBILITY { get; set; }
            public string USER_ID { get; set; }
            public bool FLAGGED_FOR_BACKUP { get; set; }
        }
    }
}
