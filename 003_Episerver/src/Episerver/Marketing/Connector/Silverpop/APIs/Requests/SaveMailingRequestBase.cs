/*
 * Holds the parts that both SaveMailing request variants share: message bodies, forward-to-friend
 * settings and a ClickThroughs list. A click-through keeps its name and URL as plain strings but
 * exposes them as XmlCDataSection. XmlSerializer therefore writes them inside CDATA, so ampersands
 * or markup in a URL are not escaped.
 */
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    abstract public class SaveMailingRequestBase : RequestBase
    {
        public class ClickThrough
        {
            private string _clickThroughName;

            private string _clickThroughURL;

            /// <summary>
            /// Each read builds a new CDATA node from a throwaway XmlDocument. The setter keeps
            /// only the node's text, so deserializing turns the value back into a string.
            /// </summary>
            public XmlCDataSection ClickThroughName { get { return new XmlDocument().CreateCDataSection(_clickThroughName); } set { _clickThroughName = value.Value; } }

            public XmlCDataSection ClickThroughURL { get { return new XmlDocument().CreateCDataSection(_clickThroughURL); } set { _clickThroughURL = value.Value; } }

            public int ClickThroughType { get; set; }
        }


        private List<ClickThrough> clickThroughs;

        public XMLResultModel.Mailing.MessageBodies MessageBodies { get; set; }

        public XMLResultModel.Mailing.ForwardToFriend ForwardToFriend { get; set; }

        [XmlArray("ClickThroughs", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("ClickThrough", typeof(ClickThrough), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<ClickThrough> ClickThroughs
        {
            // Created on first read, so callers can Add without setting it up, and the getter
            // never returns null, even after null is assigned.
            get { return clickThroughs ?? (clickThroughs = new List<ClickThrough>()); }
            set { clickThroughs = value; }
        }
    }



}
