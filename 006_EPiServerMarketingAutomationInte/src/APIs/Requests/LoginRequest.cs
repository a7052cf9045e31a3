/*
 * Maps a Login request body carrying USERNAME and PASSWORD as plain elements under the Login root.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("Login")]
    public class LoginRequest : RequestBase
    {
        [XmlElement("USERNAME")]
        public string Username { get; set; }

        [XmlElement("PASSWORD")]
        public string Password { get; set; }
    }
}
