/*
 * Describes the GetMailingTemplates request, sending visibility as an integer and each
 * last-modified date bound only when it is set.
 */
using System;
using System.Xml.Serialization;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    [XmlRoot("GetMailingTemplates")]
    public class GetMailingTemplatesRequest : RequestBase
    {
        #region Properties
        /// <summary>
        /// The XML carries the Visibility enum as its integer value.
        /// </summary>
        [XmlElement("VISIBILITY")]
        public int VisibilityInt
        {
            get { return (int)Visibility; }
            set { Visibility = (Visibility)value; }
        }

        [XmlElement("LAST_MODIFIED_START_DATE")]
        public DateTime LastModifiedStartDate { get; set; }

        [XmlElement("LAST_MODIFIED_END_DATE")]
        public DateTime LastModifiedEndDate { get; set; }

        /// <summary>
        /// An unassigned DateTime equals default(DateTime), so each date element is left out of the
        /// XML until it is given a value.
        /// </summary>
        public bool ShouldSerializeLastModifiedStartDate()
        {
            return LastModifiedStartDate != default(DateTime);
        }
        public bool ShouldSerializeLastModifiedEndDate()
        {
            return LastModifiedEndDate != default(DateTime);
        }
        [XmlIgnore]
        public Visibility Visibility { get; set; }

        #endregion
    }
}
