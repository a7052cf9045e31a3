using EPiServer;
using EPiServer.Core;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.Hosting;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Silverpop.UI;
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Web.Hosting;

namespace Episerver.Marketing.Connector.Silverpop
{
	/// <summary>
	/// The framework initialization and MarketingConnectorInitialization must finish before this
	/// module runs, so the content events and shared connector services exist when Initialize
	/// subscribes.
	/// </summary>
	[ModuleDependency(typeof(InitializationModule), typeof(MarketingConnectorInitialization))]
	public class SilverpopInitializationModule : IConfigurableModule
	{
        private ICacheHelper _cacheHelper;
		private IServiceProvider _locator { get; set; }
		private IServiceProvider Locator
		{
			get
			{
				// With the public parameterless constructor no provider is injected, so every
				// lookup falls back to the global ServiceLocator.Current.
				return _locator ?? ServiceLocator.Current;
			}
			set
			{
				_locator = value;
			}
		}

		private ILoggingHelper _logger = new MarketingConnectorLoggingHelper();

        /// <summary>
        /// Initializes a new instance of the <see cref="SilverpopInitializationModule"/> class.
        /// </summary>
        public SilverpopInitializationModule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SilverpopInitializationModule"/> class.
        /// </summary>
        /// <param name="locator">The locator.</param>
        internal SilverpopInitializationModule(IServiceProvider locator)
        {
            Locator = locator;
            _logger = locator.GetInstance<ILoggingHelper>();
            _cacheHelper = Locator.GetInstance<ICacheHelper>();
        }

		public void ConfigureContainer(ServiceConfigurationContext context)
		{ }

		public void Preload(string[] parameters)
		{ }

		public void Initialize(InitializationEngine context)
		{
			// Register our connector
			_logger.Information("Initialize Silverpop", null);

			// Registering the virtual path provider waits until every module has initialized.
			context.InitComplete += InitializationEngine_InitComplete;

			var events = Locator.GetInstance<IContentEvents>();
			events.PublishingContent += Instance_PublishingContent;
			events.PublishedContent += Instance_PublishedPage;
			events.CreatedContent += Instance_CreatedContent;

			// This runs again in InitComplete, after all modules have loaded.
			UpdatePageTypeAvailable(true);

			// The event handlers use _cacheHelper without a null check, so it must be resolved
			// here when the parameterless constructor left it unset.
			if (_cacheHelper == null)
			{
				_cacheHelper = Locator.GetInstance<ICacheHelper>();
			}
		}

		public void Uninitialize(InitializationEngine context)
		{
			// Clean up our resources
			_logger.Information("Uninitialize Silverpop", null);

			context.InitComplete -= InitializationEngine_InitComplete;

			// Removes exactly the handlers added in Initialize, so a later re-initialize does not
			// subscribe them twice.
			var events = Locator.GetInstance<IContentEvents>();
			events.PublishingContent -= Instance_PublishingContent;
			events.PublishedContent -= Instance_PublishedPage;
			events.CreatedContent -= Instance_CreatedContent;
		}

        private void Instance_CreatedContent(object sender, ContentEventArgs e)
        {
            var mailingPage = e.Content as SilverpopMailingPageBase;
            if (mailingPage != null)
            {
                // Save the mailing page type when created. Used when publishing. 
                _cacheHelper.SetCacheValue(mailingPage.ContentLink.ID.ToString(), mailingPage);
            }
        }

        private void Instance_PublishingContent(object sender, ContentEventArgs e)
        {
            _logger.Debug("Silverpop Instance_PublishingContent", null);

            var mailingPage = e.Content as SilverpopMailingPageBase;

            if (mailingPage != null)
            {
                // If the page was created in this session, reset the mailing template id and forget the cached page
                var cachedMailingPage = _cacheHelper.GetCachedValue(mailingPage.ContentLink.ID.ToString()) as SilverpopMailingPageBase;

                // Only a page cached by Instance_CreatedContent has its MailingTemplateID reset to
                // 0, and only on its first publish. Removing the entry means later publishes keep
                // the ID.
                if(cachedMailingPage != null && mailingPage.ContentLink.ID == cachedMailingPage.ContentLink.ID)
                {
                    mailingPage.MailingTemplateID = 0;
                    _cacheHelper.Remove(mailingPage.ContentLink.ID.ToString());
                }
            }
        }

		public void Instance_PublishedPage(object sender, ContentEventArgs e)
        {
			// Route to the mailing manager and send the template on publish.
			_logger.Debug("Silverpop Instance_PublishedPage", null);

			//Check if its of type IMailingTemplatePageType
			if (!(e.Content is IMailingTemplatePageType))
            {
				_logger.Debug("The published page is not IMailingTemplatePageType, do nothing", null);
				return;
			}
            
			string language = string.Empty;

			var localizablePage = e.Content as ILocalizable;
			if (localizablePage != null)
            {
				language = localizablePage.Language.Name;
            }

            var mailingTemplatePage = e.Content as SilverpopMailingPageBase;
			
			try
			{
				// Send the mailing template of this page.
				if (!SilverpopHelper.SendMailingTemplate(mailingTemplatePage, true))
				{
					throw new Exception("Error publishing email template.");
				}
			}
			catch (Exception exc)
			{
				_logger.Error("Error publishing email template.", exc);
				// The failure is logged and then rethrown, so it propagates to the code that
				// raised PublishedContent.
				throw;
			}
		}

		/// <summary>
		/// Completes the silverpop connector initialization.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void InitializationEngine_InitComplete(object sender, EventArgs e)
		{
			_logger.Information("Init Complete.", null);

			var vpAttributes = new NameValueCollection();
			vpAttributes.Add("virtualPath", "~/Episerver.Marketing.Connector.Silverpop/Views/Silverpop/Pages");
			vpAttributes.Add("physicalPath", ModuleHelper.ToPhysicalVPPResource("Views\\Silverpop\\Pages"));
			vpAttributes.Add("bypassAccessCheck", "true");
			HostingEnvironment.RegisterVirtualPathProvider(new VirtualPathNonUnifiedProvider("PublicSilverpopShareViewsVpp", vpAttributes));

			UpdatePageTypeAvailable(true);
		}

		internal void UpdatePageTypeAvailable(bool isAvailable)
		{
			// Retrieve the Content types
			var contentTypeRepo = Locator.GetInstance<EPiServer.DataAbstraction.IContentTypeRepository>();

			// Need to include the assemblies that we reference
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// An assembly whose types cannot all be loaded is skipped as a whole, and the loop
				// moves on to the next assembly.
				try
				{
					// Include the types of SilverpopMailingPageBase
					foreach (Type type in assembly.GetTypes())
					{
						//Check if the page IsAssignableFrom SilverpopMailingPageBase
						if (typeof(SilverpopMailingPageBase).IsAssignableFrom(type))
						{
							// Load returns null for types that are not registered content types,
							// and those are left alone.
							var mailingPageType = contentTypeRepo.Load(type);

							if (mailingPageType != null)
							{
								//Make the new page type visible in edit mode
								mailingPageType = mailingPageType.CreateWritableClone() as EPiServer.DataAbstraction.ContentType;
								mailingPageType.IsAvailable = isAvailable;

								contentTypeRepo.Save(mailingPageType);
							}
						}
					}
				}
				catch (ReflectionTypeLoadException typeLoadException)
				{
                    _logger.Debug("Silverpop UpdatePageTypeAvailable: ", typeLoadException);
					continue;
				}
			}
		}
	}
}
