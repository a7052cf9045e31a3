/*
 * Plain data holder for a list, with its id, name, parent name and feature support, exposed
 * through IDataList.
 */
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Domain
{
    public class DataList : IDataList
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ParentName { get; set; }

        public FeatureSupport FeatureSupport { get; set; }
    }
}
