using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Xml.Serialization;

namespace Episerver.Marketing.Connector.Silverpop.APIs.Requests
{
    /// <summary>
    /// Describes the Request object for getting scoring models
    /// </summary>
    [XmlRoot("GetScoringModels")]
    public class GetScoringModelsRequest : RequestBase
    {
    }
}
