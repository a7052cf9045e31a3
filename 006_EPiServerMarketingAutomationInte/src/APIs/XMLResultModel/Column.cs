using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// A named column of an Engage list, recipient or table row (the COLUMN and SYNC_FIELD elements).
    /// </summary>
    public class Column
    {
        public Column()
        {
        }

        public Column(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>The column name</summary>
        [XmlElement("NAME")]
        public string Name { get; set; }

        /// <summary>The column value</summary>
        [XmlElement("VALUE")]
        public string Value { get; set; }
    }
}
