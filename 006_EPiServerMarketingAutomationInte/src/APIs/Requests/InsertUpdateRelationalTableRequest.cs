/*
 * Describes the body of an InsertUpdateRelationalTable call for XmlSerializer: a numeric table id
 * and a list of rows, written under the InsertUpdateRelationalTable root element.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("InsertUpdateRelationalTable")]
    public class InsertUpdateRelationalTableRequest : RequestBase
    {
        [XmlElement("TABLE_ID")]
        public int TableId { get; set; }

        /// <summary>
        /// Rows are written inside one ROWS wrapper element, with a ROW child per entry and no
        /// namespace on either.
        /// </summary>
        [XmlArray("ROWS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("ROW", typeof (InsertUpdateTableRow), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<InsertUpdateTableRow> Rows { get; set; }
    }
}
