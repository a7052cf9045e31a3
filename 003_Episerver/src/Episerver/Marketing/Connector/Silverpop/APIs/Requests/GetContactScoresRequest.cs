using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Request to get the Contact Scores from Engage
    /// </summary>
    [XmlRoot("GetContactScores")]
    public class GetContactScoresRequest : RequestBase
    {
        /// <summary>
        /// The Recipient's ID
        /// </summary>
        [XmlElement("CONTACT_ID")]
        public long RecipientId { get; set; }

        /// <summary>
        /// The Visitor's Key/Name
        /// </summary>
        [XmlElement("VISITOR_KEY")]
        public string VisitorKey { get; set; }

        /// <summary>
        /// The Engage Scoring Model ID
        /// </summary>
        [XmlElement("MODEL_ID")]
        public int ModelId { get; set; }

        /// <summary>
        /// Determines of the ContactID should be serialized
        /// </summary>
        /// <returns><c>True</c> if the value is non-zero, otherwise <c>False</c></returns>
        public bool ShouldSerializeRecipientId()
        {
            // XmlSerializer calls ShouldSerialize{Property} before writing a member. Zero is
            // treated as unset, so CONTACT_ID is left out of the request.
            return RecipientId != 0;
        }

        /// <summary>
        /// Determines of the VisitorKey should be serialized
        /// </summary>
        /// <returns><c>True</c> if the value is not empty, otherwise <c>False</c></returns>
        public bool ShouldSerializeVisitorKey()
        {
            // Only the empty string is suppressed here. Any other value of VisitorKey goes on to
            // the serializer.
            return VisitorKey != string.Empty;
        }

        /// <summary>
        /// Determines of the ModelID should be serialized
        /// </summary>
        /// <returns><c>True</c> if the value is non-zero, otherwise <c>False</c></returns>
        public bool ShouldSerializeModelId() 
        {
            // A zero model ID is treated as unset, so MODEL_ID is omitted.
            return ModelId != 0;
        }

    }
}
