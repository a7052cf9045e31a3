using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The CreateTable API call allows for the creation of a non-Contact list table.
    /// </summary>
    [XmlRoot("CreateTable")]
    public class CreateTableRequest : RequestBase
    {
        #region Properties
        [XmlElement("TABLE_NAME")]
        public string TableName { get; set; }

        [XmlArray("COLUMNS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("COLUMN", typeof(Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> TableColumns { get; set; }
        #endregion
    }
}
