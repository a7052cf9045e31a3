/*
 * A list or database with ID, name, parent name and feature support, as returned by IListService.
 */
namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface IDataList
    {
        int Id { get; set; }
        string Name { get; set; }
        string ParentName { get; set; }
        FeatureSupport FeatureSupport { get; set; }
    }
}
