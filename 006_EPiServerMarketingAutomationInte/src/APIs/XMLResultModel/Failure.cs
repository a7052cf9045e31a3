using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// A relational table row Engage could not insert or update, and why.
    /// </summary>
    public class Failure
    {
        [XmlAttribute("failure_type")]
        public string FailureType { get; set; }

        [XmlAttribute("description")]
        public string Description { get; set; }
    }
}
