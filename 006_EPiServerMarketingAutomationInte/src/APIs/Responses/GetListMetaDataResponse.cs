/*
 * Reads the RESULT of a list metadata lookup: id, name, type text, visibility and the key columns,
 * on top of the ResponseBase fields.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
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
        /// KEY_COLUMNS is a wrapper whose COLUMN children fill this list; the inherited COLUMNS
        /// list is a separate element filled on its own.
        /// </summary>
        [XmlArray("KEY_COLUMNS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("COLUMN", typeof(Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<Column> KeyColumns { get; set; }
    }
}
