/*
 * Reads the RESULT of a recipient mailing listing, where each Mailing element holds one mailing's
 * name, id, send timestamp and per-event totals.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class ListRecipientMailingsResponse : ResponseBase
    {
        /// <summary>
        /// XmlElement on an array maps repeated Mailing elements straight under RESULT, with no
        /// wrapper element around them.
        /// </summary>
        [XmlElement("Mailing")]
        public Mailing[] Mailings { get; set; }

        public class Mailing
        {
            public string MailingName { get; set; }
            public int MailingId { get; set; }
            /// <summary>
            /// SentTS stays a string; no timestamp parsing is done here.
            /// </summary>
            public string SentTS { get; set; }
            public int TotalOpens { get; set; }
            public int TotalClickstreams { get; set; }
            public int TotalClicks { get; set; }
            public int TotalConversions { get; set; }
            public int TotalAttachments { get; set; }
            public int TotalForwards { get; set; }
            public int TotalMediaPlays { get; set; }
            public int TotalBounces { get; set; }
            public int TotalOptOuts { get; set; }
        }
    }
}
