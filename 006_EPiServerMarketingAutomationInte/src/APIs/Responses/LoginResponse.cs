/*
 * Reads the RESULT of a login, holding the session id and its encoding, bound to elements named
 * exactly SESSIONID and SESSION_ENCODING.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class LoginResponse : ResponseBase
    {
        public string SESSIONID { get; set; }
        public string SESSION_ENCODING { get; set; }
    }
}
