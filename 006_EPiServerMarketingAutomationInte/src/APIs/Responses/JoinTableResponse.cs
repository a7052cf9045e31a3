/*
 * Reads the RESULT of a table join, exposing the JOB_ID value alongside the ResponseBase fields.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class JoinTableResponse : ResponseBase
    {
        [XmlElement("JOB_ID")]
        public int JobId;
    }
}
