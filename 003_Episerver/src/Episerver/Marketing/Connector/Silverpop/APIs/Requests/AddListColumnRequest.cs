/*
 * Describes the XML body that adds a column to a list, giving its name, type and default value.
 */
using Episerver.Marketing.Connector.Silverpop.Enums;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("AddListColumn")]
    public class AddListColumnRequest : RequestBase
    {
        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        [XmlElement("COLUMN_NAME")]
        public string ColumnName { get; set; }

        [XmlIgnore]
        public ColumnType ColumnType { get; set; }

        /// <summary>
        /// ColumnType itself is kept out of the XML; this writes its numeric enum value as
        /// COLUMN_TYPE, and any integer read back is cast without checking it is a defined value.
        /// </summary>
        [XmlElement("COLUMN_TYPE")]
        public int ColumnTypeInt
        {
            get
            {
                return (int)ColumnType;
            }
            set
            {
                ColumnType = (ColumnType)value;
            }
        }
        [XmlElement("DEFAULT")]
        public string Default { get; set; }
    }
}
