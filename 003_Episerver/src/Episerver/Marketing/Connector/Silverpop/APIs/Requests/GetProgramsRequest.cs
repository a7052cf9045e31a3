/*
 * Request for the GetPrograms call; the serializer always writes the three flags and asks the two
 * ShouldSerialize methods whether to include the optional elements.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using System;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("GetPrograms")]
    public class GetProgramsRequest : RequestBase
    {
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

        /// <summary>
        /// The range is written only when it exists and both dates differ from default(DateTime); a
        /// range with just one date set is left out entirely.
        /// </summary>
        public bool ShouldSerializeCreatedDateRange()
        {
            if (CreatedDateRange != null && CreatedDateRange.BeginDate != default(DateTime) && CreatedDateRange.EndDate != default(DateTime))
                return true;

            return false;
        }

        /// <summary>
        /// Zero means no list filter, so LIST_ID is then omitted.
        /// </summary>
        public bool ShouldSerializeListId()
        {
            return ListId != 0;
        }
    }

}
