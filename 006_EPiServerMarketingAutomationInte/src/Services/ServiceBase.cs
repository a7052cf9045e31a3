using System.Linq;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using System.Web;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.Implementation;
using EPiServer.MarketingAutomationIntegration.Silverpop.Properties;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// Base for Silverpop API services: it reads the active provider's settings and sends XML API
    /// calls with one session retry.
    /// </summary>
    public class ServiceBase
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        private Injected<ServiceAccessor<IAuthenticationService>> _authenticationService;

        private SOAPService _soapService;

        /// <summary>
        /// Working API url to send request
        /// </summary>
        public string APIUrl
        {
            get
            {
                // Requires the active provider to be a SilverpopProvider; otherwise the as-cast
                // yields null and this throws.
                return (WorkingContext.Current.ActiveProvider as SilverpopProvider).GetWorkingAPIDomain() + "/XMLAPI";
            }
        }

        protected SilverpopSettings Settings
        {
            get
            {
                return WorkingContext.Current.ActiveProvider.Settings as SilverpopSettings;
            }
        }

        protected SilverpopProvider SilverpopProvider
        {
            get
            {
                return WorkingContext.Current.ActiveProvider as SilverpopProvider;
            }
        }
        
        /// <summary>
        /// The cache service is resolved from the service locator on every access.
        /// </summary>
        protected ICacheService CacheService
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ICacheService>();
            }
        }

        protected SOAPService SOAPService
        {
            get
            {
                // A missing SOAPService is not stored, so each access creates a new one.
                return _soapService ?? new SOAPService();
            }
        }

        public ServiceBase(SOAPService soapService)
        {
            _soapService = soapService;
        }


        /// <summary>
        /// Call to Silverpop API
        /// </summary>
        /// <typeparam name="T">Actual type of response object from API</typeparam>
        /// <param name="request">Request object which need to send to API</param>
        /// <returns>Response result to caller</returns>
        /// <exception cref="SilverpopException">Throw if the the response xml has fault exception</exception>
        public T CallAPIMethod<T>(RequestBase request) where T : ResponseBase, new()
        {
            _logger.Debug("Making the {0} to Silverpop API", request.GetType().Name);            
            var url = (WorkingContext.Current.ActiveProvider as SilverpopProvider).GetWorkingAPIDomain() + "/XMLAPI";
            var requestXML = request.ToXML();
            // retrieve the session id from the cache
            string accessToken = _authenticationService.Service().GetOAuthToken(false);

            var response = SOAPService.SendToUrl(url, requestXML, accessToken);

            // Only a session-expired fault triggers a retry. It happens once, with a
            // force-refreshed token; other faults are returned without retrying.
            if (!response.WasSuccessful && response.Fault.FaultDetailError == APIError.Session_has_expired_or_is_invalid)
            {
                _logger.Debug("Sending request to API url is not succeeded or expired. API Url: {0}, RequestXML: {1}. Try to renew the accessToken", url, requestXML);
                // get new session id from Silverpop
                accessToken = _authenticationService.Service().GetOAuthToken(true);

                // call soap again with new session id
                response = SOAPService.SendToUrl(url, requestXML, accessToken);
            }

            if (response.WasSuccessful)
            {
                return SilverpopHelper.DeserializeResponse<T>(response.RawXml);
            }

            // When this setting is on, faults throw instead of being returned.
            if (Properties.Settings.Default.DEBUG_THROW_EXCEPTION_ON_ENGAGE_FAULT)
            { 
                // if we are debugging, then we should throw an exception so that it trips the debugger
                string error = response.Fault.FaultDetailErrorID + " : " + response.Fault.FaultString + "\r\nRequest:\r\n" + ObjectHelper.FormatXml(requestXML);
                throw new SilverpopException(error, response.Fault.FaultDetailError);
            }

            // otherwise, set the fault and let the message trickle back up to the caller
            return new T
                             {
                                 Fault = response.Fault,
                                 Success = response.WasSuccessful.ToString()
                             };
        }
    }
}
