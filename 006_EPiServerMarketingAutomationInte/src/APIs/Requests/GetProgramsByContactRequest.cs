using System;
using System.Xml.Serialization;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The GetProgramsByContact API call retrieves a list of the programs that a contact is currently enrolled into and a list of all programs that a contact has previously been enrolled into.
    /// </summary>
    [XmlRoot("GetProgramsByContact")]
    public class GetProgramsByContactRequest : RequestBase
    {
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
        public bool ShouldSerializeVisitorKey()
        {
            return VisitorKey != null;
        }
        #region Properties
        /// <remarks>
        /// Required. The LIST_ID of the list to which the contact belongs.
        /// </remarks>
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
        #endregion
    }
}
