/*
 * Gathers the marketing-automation services behind one interface, so callers reach the campaign,
 * list, profile, program, scoring and authentication services through a single provider object.
 */
using EPiServer.Core;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.XForms;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    public interface IProviderService
    {
        ICampaignService CampaignService { get; }
        IListService ListService { get; }
        IProfileService ProfileService { get; }
        IProgramService ProgramService { get; }
        IScoringService ScoringService { get; }
        IAuthenticationService AuthenticationService { get; }
    }
}
