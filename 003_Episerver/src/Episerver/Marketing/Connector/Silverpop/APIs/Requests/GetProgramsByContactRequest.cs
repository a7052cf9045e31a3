/*
 * Models the GetProgramsByContact request body. XmlSerializer calls the ShouldSerialize methods to
 * leave out the dates, contact id and visitor key when they are unset, so only the filters a
 * caller supplies reach the XML. LIST_ID and both include flags are always written.
 */
using EPiServer.MarketingAutomationIntegration.Helpers;
using System;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("GetProgramsByContact")]
    public class GetProgramsByContactRequest : RequestBase
    {
        [XmlElement("LIST_ID")]
        public long ListID { get; set; }

        [XmlElement("INCLUDE_ACTIVE")]
        public bool IncludeActive { get; set; }

        [XmlElement("INCLUDE_INACTIVE")]
        public bool IncludeInactive { get; set; }

        [XmlElement("CONTACT_ID")]
        public long ContactId { get; set; }

        [XmlElement("VISITOR_KEY")]
        public string VisitorKey { get; set; }

        [XmlElement("START_DATE")]
        public DateTime StartDate { get; set; }

        [XmlElement("END_DATE")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// A date left at default(DateTime) counts as not given, so START_DATE is omitted rather
        /// than sent as DateTime.MinValue.
        /// </summary>
        public bool ShouldSerializeStartDate() 
        {
            return StartDate != default(DateTime); 
        }

        public bool ShouldSerializeEndDate() 
        {
            return EndDate != default(DateTime);
        }

        public bool ShouldSerializeContactId() 
        {
            return ContactId != 0;
        }

        /// <summary>
        /// An empty string is still written as an empty VISITOR_KEY; only null drops it.
        /// </summary>
        public bool ShouldSerializeVisitorKey()
        {
            return VisitorKey != null;
        }

    }

}
