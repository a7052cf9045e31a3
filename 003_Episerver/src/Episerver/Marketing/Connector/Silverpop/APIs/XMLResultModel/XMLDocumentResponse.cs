using Episerver.Marketing.Connector.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml;

namespace Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// Reads the typed response out of the XML document the Engage XML API answered.
    /// </summary>
    public static class XMLDocumentResponse
    {
        /// <summary>
        /// Deserializes the RESULT element of the document.
        /// </summary>
        public static T DeserializeResponse<T>(XmlDocument resDoc) where T : ResponseBase, new()
        {
            var resultNode = resDoc.GetElementsByTagName("RESULT")[0];
            return SerializationHelper.XML.Deserialize<T>(resultNode.OuterXml);
        }
    }
}
