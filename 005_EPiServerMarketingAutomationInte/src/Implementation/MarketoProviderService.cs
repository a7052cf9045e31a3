using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Marketo.Services;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Implementation
{
    /// <summary>
    /// Represents an IProviderService implementation for Marketo environments.
    /// </summary>
    [ServiceConfiguration(typeof(IProviderService))]
    public class MarketoProviderService : IProviderService
    {
        /// <summary>
        /// Gets the campaign service.
        /// </summary>
        /// <value>The campaign service.</value>
        public ICampaignService CampaignService { get; private set; }
        /// <summary>
        /// Gets the list service.
        /// </summary>
        /// <value>The list service.</value>
        public IListService ListService { get; private set; }
        /// <summary>
        /// Gets the profile service.
        /// </summary>
        /// <value>The profile service.</value>
        public IProfileService ProfileService { get; private set; }
        /// <summary>
        /// Gets the program service.
        /// </summary>
        /// <value>The program service.</value>
        public IProgramService ProgramService { get; private set; }
        /// <summary>
        /// Gets the scoring service.
        /// </summary>
        /// <value>The scoring service.</value>
        public IScoringService ScoringService { get; private set; }
        /// <summary>
        /// Gets the authentication service.
        /// </summary>
        /// <value>The authentication service.</value>
        public IAuthenticationService AuthenticationService { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketoProviderService" /> class
        /// </summary>
        /// <param name="campaignService">The campaign service.</param>
        /// <param name="listService">The list service.</param>
        /// <param name="profileService">The profile service.</param>
        /// <param name="programService">The program service.</param>
        /// <param name="scoringService">The scoring service.</param>
        /// <param name="authenticationService">The authentication service.</param>
        public MarketoProviderService(ICampaignService campaignService, IListService listService, IProfileService profileService, IProgramService programService, IScoringService scoringService, IAuthenticationService authenticationService)
        {
            this.CampaignService = campaignService;
            this.ListService = listService;
            this.ProfileService = profileService;
            this.ProgramService = programService;
            this.ScoringService = scoringService;
            this.AuthenticationService = authenticationService;
        }
    }
}
