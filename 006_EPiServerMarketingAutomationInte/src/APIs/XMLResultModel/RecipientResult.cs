using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// One recipient of an InsertUpdateRecipients request: its columns.
    /// </summary>
    [XmlType("RECIPIENT")]
    public class RecipientResult
    {
        [XmlElement("COLUMN")]
        public List<Column> Columns { get; set; }
    }
}
