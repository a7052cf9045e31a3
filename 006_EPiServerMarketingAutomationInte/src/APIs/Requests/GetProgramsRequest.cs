/*
 * Request model for GetPrograms. The active, inactive and tag flags are always sent. The
 * created-date range and list ID are sent only when filled in, as decided by the ShouldSerialize
 * methods.
 */
using System;
using System.Xml.Serialization;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("GetPrograms")]
    public class GetProgramsRequest : RequestBase
    {
        /// <summary>
        /// The range is sent only when it exists and both dates differ from default(DateTime); with
        /// only BeginDate set, the whole element is left out.
        /// </summary>
        public bool ShouldSerializeCreatedDateRange()
        {
            return CreatedDateRange != null
                && CreatedDateRange.BeginDate != default(DateTime)
                && CreatedDateRange.EndDate != default(DateTime);
        }
        public bool ShouldSerializeListId()
        {
            return ListId != 0;
        }
        #region Properties
        [XmlElement("INCLUDE_ACTIVE")]
        public bool IncludeActive { get; set; }

        [XmlElement("INCLUDE_INACTIVE")]
        public bool IncludeInactive { get; set; }

        [XmlElement("CREATED_DATE_RANGE")]
        public CreatedDateRange CreatedDateRange { get; set; }

        [XmlElement("INCLUDE_TAGS")]
        public bool IncludeTags { get; set; }

        [XmlElement("LIST_ID")]
        public int ListId { get; set; }

        #endregion
    }
}
