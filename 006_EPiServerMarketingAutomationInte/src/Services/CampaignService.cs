/*
 * Registers CampaignService, which declares no members of its own, as the ICampaignService
 * implementation for the service locator.
 */
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    [ServiceConfiguration(ServiceType = typeof(ICampaignService))]
    public class CampaignService : ICampaignService
    {
    }
}
