/*
 * Holds the provider that the integration treats as active and exposes it through a static Current
 * that is built lazily. Current builds a context only once the service locator already holds an
 * IProvider instance. Until then it returns null and tries again on the next read.
 */
using EPiServer.Logging;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    [ServiceConfiguration(typeof(IWorkingContext), Lifecycle = ServiceInstanceScope.Singleton)]
    public class WorkingContext : IWorkingContext
    {
        private static IWorkingContext _workingContext;
        private IProvider _activeProvider;
        private static readonly ILogger _logger = LogManager.GetLogger();

        public IProvider ActiveProvider
        {
            get { return _activeProvider; }
        }

        public static IWorkingContext Current
        {
            get
            {
                if (_workingContext == null)
                {
                    IProvider provider;
                    // TryGetExistingInstance does not create a provider, so when none exists yet
                    // nothing is cached.
                    if (ServiceLocator.Current.TryGetExistingInstance<IProvider>(out provider))
                    {
                        _workingContext = new WorkingContext(provider);
                    }
                }
                return _workingContext;
            }
            // Assigning null clears the cache, so the next read looks the provider up again.
            set { _workingContext = value; }
        }

        public WorkingContext(IProvider provider)
        {
            // provider.Name is read before the field is set, so a null provider throws here.
            _logger.Information("Instantiate the WorkingContext, with {0} as ActiveProvider.", provider.Name);
            this._activeProvider = provider;
        }
    }
}
