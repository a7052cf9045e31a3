namespace EPiServer.MarketingAutomationIntegration.Services
{
    /// <summary>
    /// Contains functionality relating to campaigns of the provider.
    /// </summary>
    public interface ICampaignService
    {
    }
}
