/*
 * Shapes a JoinTable request for XmlSerializer: the table and the list can each be named by name
 * or by id, with a visibility value for each, plus an EMAIL, a REMOVE flag and field mappings.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("JoinTable")]
    public class JoinTableRequest : RequestBase
    {

        /// <summary>
        /// DefaultValue makes XmlSerializer skip the element when the value equals it, so an empty
        /// name, a zero id or a false REMOVE is left out; the two visibility fields have no default
        /// and are always written.
        /// </summary>
        [XmlElement("TABLE_NAME"), DefaultValue("")]
        public string TableName { get; set; }

        [XmlElement("TABLE_ID"), DefaultValue(0)]
        public int TableId { get; set; }

        [XmlElement("TABLE_VISIBILITY")]
        public int TableVisibility { get; set; }

        [XmlElement("LIST_NAME"), DefaultValue("")]
        public string ListName { get; set; }

        [XmlElement("LIST_ID"), DefaultValue(0)]
        public int ListId { get; set; }

        [XmlElement("LIST_VISIBILITY")]
        public int ListVisibility { get; set; }

        [XmlElement("REMOVE"), DefaultValue(false)]
        public bool Remove { get; set; }

        [XmlElement("EMAIL"), DefaultValue("")]
        public string Email { get; set; }

        /// <summary>
        /// Each MapField becomes its own MAP_FIELD element directly under the root, with no wrapper
        /// element.
        /// </summary>
        [XmlElement("MAP_FIELD")]
        public List<MapField> MapFields { get; set; }
    }
}
