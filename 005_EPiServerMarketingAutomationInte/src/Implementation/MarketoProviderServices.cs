/*
 * Bundles the five Marketo service implementations behind IProviderServices, so a provider can
 * reach them all through one object. The container builds it through the constructor from the
 * registrations made in MarketoProvider.Init. The private setters keep the set fixed once it is
 * constructed.
 */
using System.Diagnostics.CodeAnalysis;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Implementation
{
    [ServiceConfigurationAttribute(ServiceType = typeof(IProviderServices))]
    public class MarketoProviderServices : IProviderServices
    {
        public IListService ListService { get; private set; }
        public IProfileService ProfileService { get; private set; }
        public IProgramService ProgramService { get; private set; }
        public IScoringService ScoringService { get; private set; }
        public IAuthenticationService AuthenticationService { get; private set; }

        public MarketoProviderServices(IListService listService, IProfileService profileService, IProgramService programService, IScoringService scoringService,
            IAuthenticationService authenticationService)
        {
            ListService = listService;
            ProfileService = profileService;
            ProgramService = programService;
            ScoringService = scoringService;
            AuthenticationService = authenticationService;
        }
    }
}
