/*
 * Reads the RESULT of a mailing preview: the HTML, AOL and text bodies plus a spam score, each
 * kept as the raw element text.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class PreviewMailingResponse : ResponseBase
    {
        [XmlElement(ElementName = "HTMLBody")]
        public string HtmlBody { get; set; }

        [XmlElement(ElementName = "AOLBody")]
        public string AolBody { get; set; }

        [XmlElement(ElementName = "TextBody")]
        public string TextBody { get; set; }

        /// <summary>
        /// The score is kept as text, not parsed into a number.
        /// </summary>
        [XmlElement(ElementName = "SPAMScore")]
        public string SpamScore { get; set; }
    }
}
