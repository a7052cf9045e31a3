using System.Xml.Linq;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Helpers
{
    public static class ObjectHelper
    {
        /// <summary>
        /// Indents the XML for reading
        /// </summary>
        public static string FormatXml(string xml)
        {
            return XDocument.Parse(xml).ToString();
        }
    }
}
