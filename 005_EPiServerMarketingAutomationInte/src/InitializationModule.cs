using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.Logging;
using EPiServer.Web;
using System.Web;

namespace EPiServer.MarketingAutomationIntegration.Marketo
{
    /// <summary>
    /// This is the initialization module for the Marketing Automation Integration Submodule.
    /// </summary>
    [ModuleDependency(typeof(EPiServer.Web.InitializationModule))]
    [InitializableModule]
    public class InitializationModule : IInitializableHttpModule
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        /// <summary>
        /// Initializes this sub-module.
        /// </summary>
        /// <param name="context">The context.</param>
        public void Initialize(InitializationEngine context)
        {
            
            _logger.Debug("Marketo Submodule Initialize");
        }
        public void Preload(string[] parameters)
        {

        }

        public void Uninitialize(InitializationEngine context)
        {
        }

        public void InitializeHttpEvents(HttpApplication application)
        {
        }
    }
}
