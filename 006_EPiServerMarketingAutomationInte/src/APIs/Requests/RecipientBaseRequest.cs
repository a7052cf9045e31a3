/*
 * Holds the recipient identifiers shared by recipient requests, and the DefaultValue attributes
 * let XmlSerializer omit RECIPIENT_ID and LIST_ID when they are zero.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    public abstract class RecipientBaseRequest : RequestBase
    {
        /// <summary>
        /// Column names found in this string keep their underscores when AddRecipientRequest
        /// renames columns.
        /// </summary>
        public static string EngageColumnsWithUnderScores = "Engage_Campaign_ID, Engage_Campaign_Status, SYNC_ID";

        #region Properties
        [XmlElement("RECIPIENT_ID")]
        [DefaultValue(0L)]
        public long RecipientID { get; set; }

        [XmlElement("LIST_ID")]
        [DefaultValue(0)]
        public int ListID { get; set; }

        [XmlElement("VISITOR_KEY")]
        public string VisitorKey { get; set; }
        #endregion
    }
}
