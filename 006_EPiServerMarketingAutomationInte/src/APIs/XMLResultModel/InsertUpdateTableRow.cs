using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// One row of a relational table to insert or update: its columns.
    /// </summary>
    public class InsertUpdateTableRow
    {
        [XmlElement("COLUMN")]
        public List<Column> Columns { get; set; }
    }
}
