using System;
using System.Linq;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.UI.Forms;
using EPiServer.ServiceLocation;
using EPiServer.UI.Edit;
using EPiServer.XForms;
using EPiServer.XForms.Util;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.MarketingAutomationIntegration
{
    /// <summary>
    /// The initialization module of Marketing Automation Integration: sets up the active provider, the cache service and the XForms hooks.
    /// </summary>
    [ModuleDependency(typeof(EPiServer.Web.InitializationModule))]
    [InitializableModule]
    public class InitializationModule : IConfigurableModule
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        /// <summary>
        /// Makes the registered provider the active one, lets it register its services, and registers the cache service.
        /// </summary>
        public void ConfigureContainer(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<ICacheService>(s => new CacheService(ModuleHelper.MODULENAME));

            var providerType = context.Services.LastOrDefault(s => s.ServiceType == typeof(IProvider))?.ImplementationType;
            if (providerType == null)
            {
                _logger.Error("There is no Marketing Automation provider package installed.");
                return;
            }
            var provider = (IProvider)Activator.CreateInstance(providerType);
            provider.Init(context);
            context.Services.AddSingleton(provider);
        }

        /// <summary>
        /// Sets the working context of the active provider and hooks the provider into the XForms posts and the XForms select page.
        /// </summary>
        public void Initialize(InitializationEngine context)
        {
            IProvider provider;
            if (!ServiceLocator.Current.TryGetExistingInstance(out provider))
            {
                return;
            }
            WorkingContext.Current = ServiceLocator.Current.GetInstance<IWorkingContext>();

            XForm.AfterSubmitPostedData -= XForm_AfterSubmitPostedData;
            XForm.AfterSubmitPostedData += XForm_AfterSubmitPostedData;
            XFormSelectPage.PageSetup -= XFormSelectPage_PageSetup;
            XFormSelectPage.PageSetup += XFormSelectPage_PageSetup;
        }

        public void Uninitialize(InitializationEngine context)
        {
            XForm.AfterSubmitPostedData -= XForm_AfterSubmitPostedData;
            XFormSelectPage.PageSetup -= XFormSelectPage_PageSetup;
        }

        private static void XForm_AfterSubmitPostedData(object sender, XFormDataEventArgs e)
        {
            WorkingContext.Current.ActiveProvider.ProcessXFormData(sender, e);
        }

        private static void XFormSelectPage_PageSetup(object sender, EventArgs e)
        {
            XFormSelectIntercept.Setup((XFormSelectPage)sender);
        }
    }
}
