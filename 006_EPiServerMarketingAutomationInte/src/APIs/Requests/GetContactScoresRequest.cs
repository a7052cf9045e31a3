/*
 * Request model for GetContactScores. XmlSerializer calls the ShouldSerialize methods to leave out
 * a contact ID of 0, an empty visitor key and a model ID of 0.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The GetContactScores API call retrieves the score(s) for a contact.
    /// </summary>
    [XmlRoot("GetContactScores")]
    public class GetContactScoresRequest : RequestBase
    {
        #region Properties
        [XmlElement("CONTACT_ID")]
        public long RecipientId { get; set; }

        [XmlElement("VISITOR_KEY")]
        public string VisitorKey { get; set; }
        [XmlElement("MODEL_ID")]
        public int ModelId { get; set; }

        public bool ShouldSerializeRecipientId()
        {
            return RecipientId != 0;
        }
        /// <summary>
        /// A null VisitorKey passes this check, but XmlSerializer omits null string elements
        /// anyway.
        /// </summary>
        public bool ShouldSerializeVisitorKey()
        {
            return VisitorKey != "";
        }
        public bool ShouldSerializeModelId()
        {
            return ModelId != 0;
        }
        #endregion
    }
}
