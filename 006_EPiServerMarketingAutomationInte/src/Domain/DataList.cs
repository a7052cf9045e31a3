using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Domain
{
    /// <summary>
    /// An Engage database or contact list
    /// </summary>
    public class DataList : IDataList
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ParentName { get; set; }

        public FeatureSupport FeatureSupport { get; set; }
    }
}
