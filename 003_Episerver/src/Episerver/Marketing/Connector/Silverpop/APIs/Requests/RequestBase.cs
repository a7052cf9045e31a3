/*
 * Base for every request. It holds a list of name/value columns that are written as repeated
 * COLUMN elements, and it wraps the serialized request in Envelope and Body. Derived properties
 * can store their values in that list through SetColumnValue and GetColumnValue, which use the
 * calling property's name as the column name.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// A base request for all Engage requests providing default implementation of ToXML serialization
    /// </summary>
    abstract public class RequestBase
    {
        private List<Column> _columns;

        [XmlElement("COLUMN")]
        public List<Column> Columns
        {
            // Created on first read, so the helper methods never see a null list.
            get { return _columns ?? (_columns = new List<Column>()); }
            set { _columns = value; }
        }

        /// <summary>
        /// Serializes the Request class to XML
        /// </summary>
        /// <returns>String serialized object to XML</returns>
        public virtual string ToXML()
        {
            // GetType() is passed instead of RequestBase, so the derived class's XmlRoot and
            // members shape the XML.
            var xmlRaw = SerializationHelper.XML.Serialize(GetType(), this);
            return "<Envelope><Body>" + xmlRaw + "</Body></Envelope>";
        }

        /// <summary>
        /// Called from a property setter, the property name becomes the column name; for example,
        /// Email stores a Column named Email. An existing column with that exact, case-sensitive
        /// name is updated; otherwise a new one is appended.
        /// </summary>
        protected void SetColumnValue(string value, [CallerMemberName] string propertyName = null)
        {
            var foundColumn = Columns.FirstOrDefault(col => col.Name == propertyName);
            if (foundColumn == null)
            {
                Columns.Add(new Column(propertyName, value));
            }
            else
            {
                foundColumn.Value = value;
            }
        }

        /// <summary>
        /// Returns null when no column with that name has been set.
        /// </summary>
        protected string GetColumnValue([CallerMemberName] string propertyName = null)
        {
            var foundColumn = Columns.FirstOrDefault(col => col.Name == propertyName);
            return foundColumn == null ? null : foundColumn.Value;
        }

    }

}
