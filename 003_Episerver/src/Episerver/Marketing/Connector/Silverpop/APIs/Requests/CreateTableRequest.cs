/*
 * Models the CreateTable request body, which XmlSerializer writes as a CreateTable element holding
 * TABLE_NAME and a COLUMNS list with one COLUMN per Column.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("CreateTable")]
    public class CreateTableRequest : RequestBase
    {
        [XmlElement("TABLE_NAME")]
        public string TableName { get; set; }

        /// <summary>
        /// Unqualified form writes COLUMNS and COLUMN without a namespace prefix.
        /// </summary>
        [XmlArray("COLUMNS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("COLUMN", typeof(Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> TableColumns { get; set; }
    }
}
