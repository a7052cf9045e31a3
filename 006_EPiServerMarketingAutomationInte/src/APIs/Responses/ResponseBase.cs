/*
 * Holds the fields shared by the typed RESULT responses: success text, organization id, an
 * optional Fault, a COLUMNS list and an array of contact list ids. WasSuccessful turns the success
 * text into a bool for callers.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses
{
    [XmlRoot("RESULT")]
    public abstract class ResponseBase
    {

        [XmlElement(ElementName = "SUCCESS")]
        public string Success { get; set; }

        [XmlElement(ElementName = "ORGANIZATION_ID")]
        public string OrganizationID { get; set; }

        public SilverpopAPIFault Fault { get; set; }

        [XmlArray("COLUMNS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("COLUMN", typeof(Column), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Column> Columns { get; set; }

        /// <summary>
        /// With no name given, XmlArray uses the member name, so the wrapper is CONTACT_LISTS with
        /// CONTACT_LIST_ID items.
        /// </summary>
        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("CONTACT_LIST_ID", typeof(int), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public int[] CONTACT_LISTS { get; set; }

        public bool WasSuccessful
        {
            get
            {
                // Text reading success or true in any case counts as successful, so TRUE gives
                // true and false gives false; Success must not be null, since ToLower is called on
                // it.
                return Success.ToLower() == "success" ? true : Success.ToUpper() == bool.TrueString.ToUpper();
            }
            
        }
    }
}
