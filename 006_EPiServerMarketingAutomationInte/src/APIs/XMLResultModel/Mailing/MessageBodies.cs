/*
 * Carries a mailing's HTML, AOL and plain-text bodies for XML serialization. Each body is stored
 * as a string and handed out as a new CDATA node on every read, so the HTML is written raw inside
 * CDATA instead of entity-escaped. Setting a body keeps only the given node's text, not the node
 * itself.
 */
using System.Xml;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel.Mailing
{
    [XmlType(TypeName = "MessageBodies")]
    public class MessageBodies
    {
        private string _htmlBody;
        private string _AOLBody;
        private string _textBody;

        public XmlCDataSection HTMLBody
        {
            get { return new XmlDocument().CreateCDataSection(this._htmlBody); }
            set { _htmlBody = value.Value; }
        }
        public XmlCDataSection AOLBody
        {
            get { return new XmlDocument().CreateCDataSection(this._AOLBody); }
            set { _AOLBody = value.Value; }
        }
        public XmlCDataSection TextBody
        {
            get { return new XmlDocument().CreateCDataSection(this._textBody); }
            set { _textBody = value.Value; }
        }
    }
}
