/*
 * Reads the RESULT of creating a table, exposing the TABLE_ID element alongside the ResponseBase
 * fields.
 */
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class CreateTableResponse : ResponseBase
    {
        [XmlElement("TABLE_ID")]
        public int TableId;
    }
}
