/*
 * Reads the RESULT reply to adding a recipient, whose RecipientId element holds its ID.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class AddRecipientResponse : ResponseBase
    {
        public long RecipientId { get; set; }
    }
}
