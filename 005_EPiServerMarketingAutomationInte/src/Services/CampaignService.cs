using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    /// <summary>
    /// Contains functionality relating to campaigns.
    /// </summary>
    /// <seealso cref="EPiServer.MarketingAutomationIntegration.Services.ICampaignService" />
	[ServiceConfiguration(typeof(ICampaignService))]
    public class CampaignService : ServiceBase, ICampaignService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CampaignService"/> class.
        /// 
        /// This constructor performs no setup of the REST/SOAP services; both are passed to the base as null.
        /// </summary>
        public CampaignService() : base(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CampaignService"/> class.
        /// </summary>
        /// <param name="restService">The REST service.</param>
        /// <param name="soapService">The SOAP service.</param>
        public CampaignService(RESTService restService, SOAPService soapService) : base(restService, soapService)
        {
        }
    }
}
