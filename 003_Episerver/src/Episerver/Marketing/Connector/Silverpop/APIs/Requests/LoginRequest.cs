using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Login (authentication) Request
    /// </summary>
    [XmlRoot("Login")]
    public class LoginRequest : RequestBase
    {
        /// <summary>The Engage Username</summary>
        [XmlElement("USERNAME")]
        public string Username { get; set; }

        /// <summary>The Engage Password</summary>
        [XmlElement("PASSWORD")]
        public string Password { get; set; }
    }
}
