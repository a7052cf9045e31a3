/*
 * Request for PurgeTable, where the cutoff date reaches the XML only as the preformatted
 * DeleteBeforeString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("PurgeTable")]
    public class PurgeTableRequest : RequestBase
    {
        [XmlElement("TABLE_NAME")]
        public string TableName { get; set; }

        /// <summary>
        /// Omitted when 0, whereas TableVisibility is always written.
        /// </summary>
        [XmlElement("TABLE_ID")]
        [DefaultValue(0)]
        public int TableId { get; set; }

        [XmlElement("TABLE_VISIBILITY")]
        public int TableVisibility { get; set; }

        private DateTime _deleteBefore;

        [XmlIgnore]
        public DateTime DeleteBefore
        {
            get
            {
                return _deleteBefore;
            }
            set
            {
                _deleteBefore = value;
                // Keeps the serialized string in MM/dd/yyyy HH:mm:ss invariant format; assigning
                // DeleteBeforeString directly does not change DeleteBefore.
                DeleteBeforeString = _deleteBefore.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        [XmlElement("DELETE_BEFORE")]
        public string DeleteBeforeString { get; set; }

        [XmlElement("EMAIL")]
        [DefaultValue("")]
        public string Email { get; set; }
    }
}
