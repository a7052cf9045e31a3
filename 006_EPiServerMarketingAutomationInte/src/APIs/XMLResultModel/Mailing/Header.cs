/*
 * Holds the header of an Engage mailing for XML serialization. The four free-text fields are
 * stored as strings but exposed as XmlCDataSection, so XmlSerializer writes them inside CDATA and
 * markup or ampersands in a name or address are not entity-encoded. Each getter builds a fresh
 * CDATA node from the stored text on every read. Each setter keeps only the node's text.
 */
using System.Xml;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel.Mailing
{
    [XmlType(TypeName = "Header")]
    public class Header
    {
        /// <summary>
        /// These backing strings are the only state; the CDATA nodes exist only while being read or
        /// written.
        /// </summary>
        private string _mailingName;
        private string _fromName;
        private string _fromAddress;
        private string _replyTo;

        public XmlCDataSection MailingName
        {
            get { return new XmlDocument().CreateCDataSection(this._mailingName); }
            set { _mailingName = value.Value; }
        }
        public XmlCDataSection FromName
        {
            get { return new XmlDocument().CreateCDataSection(this._fromName); }
            set { _fromName = value.Value; }
        }
        public XmlCDataSection FromAddress
        {
            get { return new XmlDocument().CreateCDataSection(this._fromAddress); }
            set { _fromAddress = value.Value; }
        }
        public XmlCDataSection ReplyTo
        {
            get { return new XmlDocument().CreateCDataSection(this._replyTo); }
            set { _replyTo = value.Value; }
        }

        public int Visibility { get; set; }

        public string Subject { get; set; }
        public int TrackingLevel { get; set; }
        public int Encoding { get; set; }
        public long ListID { get; set; }
        public long MailingID { get; set; }
        public string FolderPath { get; set; }

        [XmlElement("IsCrmTemplate")]
        public bool? IsCrmTemplate { get; set; }

        /// <summary>
        /// XmlSerializer calls this by its ShouldSerialize naming rule. A MailingID of 0 leaves the
        /// element out of the XML, while 42 writes it.
        /// </summary>
        public bool ShouldSerializeMailingID() { return MailingID > 0; }
    }
}
