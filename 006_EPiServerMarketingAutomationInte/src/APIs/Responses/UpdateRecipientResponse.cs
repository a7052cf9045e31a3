/*
 * Reads the RESULT of a recipient update, adding the RecipientId element as a long to the
 * ResponseBase fields.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class UpdateRecipientResponse : ResponseBase
    {
        public long RecipientId { get; set; }
    }
}
