/*
 * Reads a RESULT reply describing one list: its ID, name, type, visibility and its key columns.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class GetListMetaDataResponse : ResponseBase
    {
        [XmlElement(ElementName = "ID")]
        public int Id { get; set; }

        [XmlElement(ElementName = "NAME")]
        public string Name { get; set; }

        [XmlElement(ElementName = "TYPE")]
        public string ListType { get; set; }

        [XmlElement(ElementName = "VISIBILITY")]
        public int Visibility { get; set; }

        /// <summary>
        /// Each COLUMN inside KEY_COLUMNS becomes a Column, filled separately from the base class's
        /// COLUMNS list though both use the same item type.
        /// </summary>
        [XmlArray("KEY_COLUMNS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("COLUMN", typeof(Column), Form = XmlSchemaForm.Unqualified)]
        public List<Column> KeyColumns { get; set; }
    }
}
