using Episerver.Marketing.Connector.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Request to get a list of Mailing Templates in your Engage Database
    /// </summary>
    [XmlRoot("GetMailingTemplates")]
    public class GetMailingTemplatesRequest : RequestBase
    {
        #region Engage XML Serialized Properties
        /// <summary>Integer value of the enum</summary>
        [XmlElement("VISIBILITY")]
        public int VisibilityInt { get { return (int)Visibility; } set { Visibility = (Visibility)value; } }
        #endregion

        /// <summary>Visibility enum either public or private</summary>
        [XmlIgnore]
        public Visibility Visibility { get; set; }

        /// <summary>Last modified start date</summary>
        [XmlElement("LAST_MODIFIED_START_DATE")]
        public DateTime LastModifiedStartDate { get; set; }

        /// <summary>Last modified end date</summary>
        [XmlElement("LAST_MODIFIED_END_DATE")]
        public DateTime LastModifiedEndDate { get; set; }

        public bool ShouldSerializeLastModifiedStartDate()
        {
            return LastModifiedStartDate != default(DateTime);
        }

        public bool ShouldSerializeLastModifiedEndDate()
        {
            return LastModifiedEndDate != default(DateTime);
        }
    }



}
