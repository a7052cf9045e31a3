/*
 * Holds the elements shared by the RESULT replies: the success text, organization ID, a fault, a
 * COLUMNS list and CONTACT_LISTS IDs, which each response type inherits.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public abstract class ResponseBase
    {
        [XmlElement(ElementName = "SUCCESS")]
        public string Success { get; set; }

        [XmlElement(ElementName = "ORGANIZATION_ID")]
        public string OrganizationID { get; set; }

        /// <summary>
        /// Has no setter, so XmlSerializer ignores it. Success counts when the text is "success" or
        /// "true" in any case, e.g. SUCCESS or True; anything else, such as false, means failure.
        /// Success must be present, since ToLower on null throws.
        /// </summary>
        public bool WasSuccessful
        {
            get
            {
                return (Success.ToLower() == "success" ||
                    string.Equals(Success, bool.TrueString, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        /// <summary>
        /// No attribute, so it binds to an element named Fault.
        /// </summary>
        public SilverpopAPIFault Fault { get; set; }

        [XmlArray("COLUMNS", Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("COLUMN", typeof(Column), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> Columns { get; set; }

        /// <summary>
        /// With no name given, the wrapper element takes the property name CONTACT_LISTS.
        /// </summary>
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("CONTACT_LIST_ID", typeof(int), Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public int[] CONTACT_LISTS { get; set; }
    }
}
