/*
 * Request for InsertUpdateRecipients that sends recipient records to one list, with SyncDate
 * reaching the XML only through a fixed-format string.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    [XmlRoot("InsertUpdateRecipients")] 
    public class InsertUpdateRecipientRequest : RequestBase
    {
        [XmlElement("USERNAME")]
        public string Username { get; set; }

        [XmlElement("LIST_ID")]
        public int ListID { get; set; }

        [XmlElement("TRANSACTION_ID")]
        public int TransactionID { get; set; }

        [XmlIgnore]
        public DateTime SyncDate { get; set; }

        /// <summary>
        /// Written as MM/dd/yyyy HH:mm:ss with the invariant culture, using a 24-hour clock; when
        /// reading, the setter parses the text back into SyncDate with the same culture.
        /// </summary>
        [XmlElement("SYNC_DATE")]
        public string SyncDateXMLHelper
        {
            get { return SyncDate.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture); }
            set { SyncDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }


        private List<RecipientResult> _recipients;

        [XmlArray("RECIPIENTS")]
        public List<RecipientResult> Recipients
        {
            // Created on first read, so callers can add recipients without assigning a list first.
            get { return _recipients ?? (_recipients = new List<RecipientResult>()); }
            set { _recipients = value; }
        }
    }
}
