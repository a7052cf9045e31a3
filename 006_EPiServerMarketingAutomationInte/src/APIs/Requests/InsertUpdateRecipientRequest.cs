/*
 * Models the XML request whose root is InsertUpdateRecipients. It carries a username, list and
 * transaction ids, a sync date and a recipient collection. XmlSerializer ignores the DateTime and
 * writes and reads it through a string helper in a fixed format.
 */
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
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
        /// The text is month first with a 24-hour clock and invariant culture, so the host's
        /// regional settings never change what is written.
        /// </summary>
        [XmlElement("SYNC_DATE")]
        public string SyncDateXMLHelper
        {
            get { return SyncDate.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture); }
            // Parsing with invariant culture reads the same month-first layout back; text that
            // cannot be parsed throws and stops deserialization.
            set { SyncDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }

        private List<RecipientResult> _recipients;

        [XmlArray("RECIPIENTS")]
        public List<RecipientResult> Recipients
        {
            get
            {
                // The list is created on first read, so callers can add recipients without a null
                // check. Assigning null is replaced by a new empty list on the next read.
                if (_recipients == null) { _recipients = new List<RecipientResult>(); }
                return _recipients;
            }
            set { _recipients = value; }
        }
    }
}
