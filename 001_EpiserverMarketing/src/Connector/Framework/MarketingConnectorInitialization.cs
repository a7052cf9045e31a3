using EPiServer.Data.Dynamic;
using EPiServer.Data.Dynamic.Internal;
using EPiServer.DataAbstraction;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using Episerver.Marketing.Common.Cookies;
using Episerver.Marketing.Connector.Framework.Cookies;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Framework.Services;
using Episerver.Marketing.Connector.Framework.Services.Encryption;
using Episerver.Marketing.Connector.VisitorGroups.Internal;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using EPiServer.Shell.Modules;
using EPiServer.Web;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;

namespace Episerver.Marketing.Connector.Framework
{
    /// <summary>
    /// The EPiServer entry module that loads marketing connector framework into the system.
    /// </summary>
    [InitializableModule]
    [ModuleDependency(typeof(InitializationModule), typeof(ShellInitialization), typeof(Common.Initialize))]
    public class MarketingConnectorInitialization : IConfigurableModule
    {
        internal IMarketingConnectorManager _mcManager;
        private IServiceProvider _serviceLocator;
        private ILoggingHelper _logger;
        private IDataStoreService _dataStoreService;
        private IDynamicDataStoreHelper _ddsHelper;

        /// <summary>
        /// Called by the EPiServer framework configurable module to register 
        /// container services.
        /// </summary>
        /// <param name="context">Service configuration context</param>
        public void ConfigureContainer(ServiceConfigurationContext context)
        {           
            context.Services.AddSingleton<IVGRepository, VGRepository>();
            context.Services.AddSingleton<ICookieReader, EncryptedCookieReader>();
            context.Services.AddSingleton<ICookieWriter, EncryptedCookieWriter>();
            context.Services.AddSingleton<ICacheHelper, CacheHelper>();
            context.Services.AddSingleton<Common.Helpers.ICookieHelper, Common.Helpers.CookieHelper>();
            context.Services.AddSingleton<IEncryptionProviderFactory, EncryptionProviderFactory>();
            context.Services.AddSingleton<IDynamicDataStoreHelper, DynamicDataStoreHelper>();
            context.Services.AddSingleton<IEncryptionService, EncryptionService>();
            context.Services.AddSingleton<IDynamicDataStoreHelper, DynamicDataStoreHelper>();
            context.Services.AddSingleton<ILoggingHelper, MarketingConnectorLoggingHelper>();
            context.Services.AddSingleton<IReflectionHelper, ReflectionHelper>();
            context.Services.AddSingleton<DynamicDataStoreFactory, EPiServerDynamicDataStoreFactory>();
            context.Services.AddSingleton<IDataStoreService, DynamicDataStoreService>();
            context.Services.AddSingleton<IMarketingConnectorManager, MarketingConnectorManager>();

            context.Services.Configure<ProtectedModuleOptions>(
                options =>
                {
                    if (!options.Items.Any(x => x.Name.Equals("Episerver.Marketing.Connector")))
                    {
                        var moduleDetails = new ModuleDetails { Name = "Episerver.Marketing.Connector" };
                        options.Items.Add(moduleDetails);
                    }
                }
            );
        }

        /// <summary>
        /// Initializes the Marketing Connector Framework, initializing the connector loader and
        /// the active connector.
        /// </summary>
        /// <param name="context">EPiServer framework initialization context</param>
        public void Initialize(InitializationEngine context)
        {
            if (_serviceLocator == null)
            {
                _serviceLocator = context.Locate.Advanced;
            }

            if (_logger == null)
            {
                _logger = _serviceLocator.GetInstance<ILoggingHelper>();
            }

            if (_mcManager == null)
            {
                _mcManager = _serviceLocator.GetInstance<IMarketingConnectorManager>();
            }

            if (_dataStoreService == null)
            {
                _dataStoreService = _serviceLocator.GetInstance<IDataStoreService>();
            }

            if (_ddsHelper == null)
            {
                _ddsHelper = _serviceLocator.GetInstance<IDynamicDataStoreHelper>();
            }

            _mcManager.CacheActiveConnectorData();
            UpdateGlobalSettingsStore();
            _mcManager.GetGlobalSettings();

            DeleteLegacyScheduledJobs();
        }

        /// <summary>
        /// Called by the EPiServer framework.
        /// </summary>
        /// <param name="parameters">not used</param>
        public void Preload(string[] parameters)
        { }

        /// <summary>
        /// Called by the EPiServer framework.
        /// </summary>
        /// <param name="context">not used</param>
        public void Uninitialize(InitializationEngine context)
        { 

        }

        /// <summary>
        /// Delete the legacy scheduled jobs if they exist.
        /// </summary>
        private void DeleteLegacyScheduledJobs()
        {
            try
            {
                var scheduledJobRepo = _serviceLocator.GetInstance<IScheduledJobRepository>();

                //get fetch legacy job
                ScheduledJob scheduledJob = scheduledJobRepo.Get("Execute",
                    "EPiServer.MarketingAutomationIntegration.FetchDataFromMAIConnector",
                    "EPiServer.MarketingAutomationIntegration");

                //if found - remove it
                if (scheduledJob != null)
                {
                    scheduledJobRepo.Delete(scheduledJob.ID);
                }

                //get sync multimail templates legacy job
                scheduledJob = scheduledJobRepo.Get("Execute",
                    "EPiServer.MarketingAutomationIntegration.Views.Admin.MailingTemplateSynchronizeJob",
                    "EPiServer.MarketingAutomationIntegration");

                //if found - remove it
                if (scheduledJob != null)
                {
                    scheduledJobRepo.Delete(scheduledJob.ID);
                }
            }
            catch (Exception ex)
            {
                _logger.Warning("Failed to delete legacy scheduled job(s)", ex);
            }
        }

        /// <summary>
        /// Update the global settings store. This will create new Marketing_Automation_Settings and remove the old
        /// Marketing_Automation_Global_Settings. Also, update the new store to include a value for
        /// HideSubmissionError, FormSubmissionFailureMessage, and LastUpdated.
        /// </summary>
        private void UpdateGlobalSettingsStore()
        {
            try
            {
                var globalSettings = _dataStoreService.GetAllData<GlobalSettings>("Marketing_Automation_Global_Settings")
                    .FirstOrDefault();

                if (globalSettings != null)
                {
                    var updatedSettings = new GlobalSettings
                    {
                        EnableFormAutoFill = globalSettings.EnableFormAutoFill,
                        HideSubmissionError = true, // old settings will not have value for this; default it to true for new store
                        FormSubmissionFailureMessage = "", // old settings will not have value for this; default it to empty for new store
                        LastUpdated = DateTime.UtcNow
                    };

                    // stores new settings that includes values for FormSubmissionFailureMessage, HideSubmissionError, and LastUpdated
                    _dataStoreService.StoreData("Marketing_Automation_Settings", updatedSettings);

                    // removes old settings
                    _dataStoreService.DeleteData<GlobalSettings>("Marketing_Automation_Global_Settings", _ddsHelper.GetExternalId(globalSettings));
                }
            }
            catch (Exception ex)
            {
                _logger.Warning("Failed to update global settings store.", ex);
            }
        }
    }
}
