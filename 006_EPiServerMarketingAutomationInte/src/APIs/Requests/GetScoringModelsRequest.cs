using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The GetScoringModels API call retrieves information about the scoring models associated with your account.
    /// </summary>
    [XmlRoot("GetScoringModels")]
    public class GetScoringModelsRequest : RequestBase
    {
    }
}
