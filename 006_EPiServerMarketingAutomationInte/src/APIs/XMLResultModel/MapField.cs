using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// Maps a list column to a relational table column when joining a table to a list.
    /// </summary>
    public class MapField
    {
        [XmlElement("LIST_FIELD")]
        public string ListField { get; set; }

        [XmlElement("TABLE_FIELD")]
        public string TableField { get; set; }
    }
}
