/*
 * Reports whether the Marketo connections work by calling the REST and SOAP helpers inherited from
 * ServiceBase. REST counts as ready when a token comes back, and SOAP counts as ready when a
 * LeadRecord description comes back.
 */
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    [ServiceConfiguration(typeof(IAuthenticationService))]
    public class AuthenticationService : ServiceBase, IAuthenticationService
    {
        #region logger
        private static readonly ILogger _logger = LogManager.GetLogger();
        #endregion

        #region IAuthenticationService impl

        public string GetOAuthToken(bool ignoreCache)
        {
            _logger.Debug("Get OAuthToken, ignoreCache={0}", ignoreCache);
            return RESTService.GetOAuthToken(ignoreCache);
        }

        public bool RESTConnectionReady(ref string errorMessage)
        {
            // A null or empty token counts as not ready. errorMessage is passed by ref so the
            // helper can set it.
            return !string.IsNullOrEmpty(RESTService.TryGetOAuthToken(true, ref errorMessage));
        }

        public bool SOAPConnectionReady(ref string errorMessage)
        {
            return SOAPService.TryDescribeMObject("LeadRecord", ref errorMessage) != null;
        }
        #endregion IAuthenticationService impl
    }
}
