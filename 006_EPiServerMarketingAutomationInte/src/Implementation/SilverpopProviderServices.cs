/*
 * Bundles the Silverpop provider's list, profile, program, scoring and authentication services
 * into one IProviderServices object, so callers reach every service through a single reference.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Services;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Implementation
{
    public class SilverpopProviderServices : IProviderServices
    {
        public IListService ListService { get; private set; }
        public IProfileService ProfileService { get; private set; }
        public IProgramService ProgramService { get; private set; }
        public IScoringService ScoringService { get; private set; }
        public IAuthenticationService AuthenticationService { get; private set; }

        /// <summary>
        /// Each service is taken ready-made and stored as given. The setters are private, so once
        /// the object is built its set of services cannot be swapped.
        /// </summary>
        public SilverpopProviderServices(IListService listService, IProfileService profileService, IProgramService programService, IScoringService scoringService,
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
