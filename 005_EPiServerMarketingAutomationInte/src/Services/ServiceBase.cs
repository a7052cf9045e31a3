/*
 * Gives derived service classes a REST client and a SOAP client. Each comes from the constructor
 * or setter, or is built from WorkingContext.Current on first read and then reused.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    public class ServiceBase
    {
        public ServiceBase() { }

        /// <summary>
        /// A null argument here leaves that client to be built lazily on its first read.
        /// </summary>
        public ServiceBase(RESTService restService, SOAPService soapService)
        {
            _restService = restService;
            _soapService = soapService;
        }

        private RESTService _restService;
        public RESTService RESTService
        {
            get
            {
                // A client is only created when first needed.
                if (_restService == null)
                {
                    _restService = new RESTService(WorkingContext.Current);
                }

                return _restService;
            }
            set
            {
                // Setting null makes the next read build a fresh client from the context current
                // at that time.
                _restService = value;
            }
        }

        private SOAPService _soapService;
        public SOAPService SOAPService
        {
            get
            {
                if (_soapService == null)
                {
                    _soapService = new SOAPService(WorkingContext.Current);
                }

                return _soapService;
            }
            set
            {
                _soapService = value;
            }
        }
    }
}
