/*
 * Reads the RESULT reply to creating a table, with the new ID from TABLE_ID.
 */
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public class CreateTableResponse : ResponseBase
    {
        [XmlElement("TABLE_ID")]
        public int TableId;
    }
}
