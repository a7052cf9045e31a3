using System.Xml;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs
{
    /// <summary>
    /// Sends the XML envelopes of the Engage XML API
    /// </summary>
    public class SOAPService
    {
        /// <summary>
        /// Posts the XML to the url with the access token, and reads Engage's answer
        /// </summary>
        /// <exception cref="SilverpopException">Engage gave no answer</exception>
        public GenericResponse SendToUrl(string url, string xml, string accessToken)
        {
            var result = SilverpopHelper.MakeHttpWebRequest(url, xml, accessToken, null);
            if (string.IsNullOrEmpty(result.Content))
            {
                throw new SilverpopException("No answer from " + url + ": " + result.ErrorMessage, APIError.NoErrorDetfault);
            }
            var document = new XmlDocument();
            document.LoadXml(result.Content);
            return new GenericResponse(document);
        }
    }
}
