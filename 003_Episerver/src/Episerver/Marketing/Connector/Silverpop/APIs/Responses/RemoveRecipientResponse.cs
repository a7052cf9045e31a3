/*
 * Reads the RESULT reply to removing a recipient, using only the shared fields.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class RemoveRecipientResponse : ResponseBase
    {

    }
}
