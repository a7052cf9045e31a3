/*
 * Connects the Silverpop integration to CMS startup, content publishing and each HTTP request.
 * Once initialization completes, it registers a virtual path provider for the Silverpop page views
 * and shows or hides the Silverpop mailing page types depending on whether the active provider is
 * Silverpop. When a mailing page is published, it sends the template to Silverpop. A failed send
 * is recorded in the dynamic data store, keyed by content ID and language, and that record is
 * deleted after a later send succeeds. On each request, an sp_guid query value becomes a tracking
 * cookie.
 */
using EPiServer.Core;
using EPiServer.Data.Dynamic;
using EPiServer.DataAbstraction;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.Hosting;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;
using StructureMap;

namespace EPiServer.MarketingAutomationIntegration.Silverpop
{
	/// <summary>
	/// Both listed modules are initialized before this one, so content events and the marketing
	/// automation working context exist when the handlers run.
	/// </summary>
	[ModuleDependency(typeof(EPiServer.Web.InitializationModule), typeof(EPiServer.MarketingAutomationIntegration.InitializationModule))]
	public class InitializationModule : IConfigurableModule, IInitializableHttpModule
	{
		private static readonly ILogger _logger = LogManager.GetLogger();

		public void ConfigureContainer(ServiceConfigurationContext context)
		{
		}

		public void Preload(string[] parameters) { }

		public void Initialize(InitializationEngine context)
		{
			_logger.Information("Initialize Silverpop");
			// Registering the path provider and toggling page types wait for InitComplete, after
			// every module has initialized.
			context.InitComplete += InitializationEngine_InitComplete;
			

			var contentEvents = ServiceLocator.Current.GetInstance<IContentEvents>();
			contentEvents.PublishingContent += Instance_PublishingContent;
			contentEvents.PublishedContent += Instance_PublishedPage;
		}

		public void Uninitialize(InitializationEngine context)
		{
			_logger.Information("Uninitialize Silverpop");
			context.InitComplete -= InitializationEngine_InitComplete;

			var contentEvents = ServiceLocator.Current.GetInstance<IContentEvents>();
			contentEvents.PublishingContent -= Instance_PublishingContent;
			contentEvents.PublishedContent -= Instance_PublishedPage;
		}

		private void Instance_PublishingContent(object sender, ContentEventArgs e)
		{
			var page = e.Content as Silverpop.UI.PageTypes.SilverpopMailingPageBase;
			// A page that is already Published yet still marked modified is, according to the log
			// text, a pasted copy; clearing its template ID stops it from carrying the source
			// page's template.
			if (page != null && page.IsModified && page.Status == VersionStatus.Published)
			{
				page.MailingTemplateID = 0;
				_logger.Debug("when copyNpaste page, the copied page has been published already but IsModified is true. Reset createdPage.MailingTemplateID to {0}", page.MailingTemplateID);
			}
		}
		
		/// <summary>
		/// Convert the Connect AMS Mailing Page to a Silverpop Mailing Template
		/// </summary>
		public void Instance_PublishedPage(object sender, ContentEventArgs e)
		{
			if(!(e.Content is EPiServer.MarketingAutomationIntegration.Core.IMailingTemplatePageType))
			{
				_logger.Debug("The published page is not IMailingTemplatePageType, do nothing");
				return;
			}

			// Content that is not localizable uses an empty language, so its store key is just
			// (ContentId, "").
			var languageName = string.Empty;
			if (e.Content is ILocalizable)
			{
				languageName = ((ILocalizable)e.Content).Language.Name;
			}
			var store = DynamicDataStoreFactory.Instance.GetStore(typeof(Domain.MailingSynchronizationModel));
			// A record exists only while an earlier send for this content and language has not
			// succeeded, which is why a missing record means the page is being created for the
			// first time.
			var model = store.Find<Domain.MailingSynchronizationModel>(new Dictionary<string, object>
			{
				{"ContentId", e.ContentLink.ID},
				{"LanguageName", languageName}
			}).FirstOrDefault();
			
			var page = e.Content as Silverpop.UI.PageTypes.SilverpopMailingPageBase;
			// if model == null, this is the 1st time publish, we just sync the new mailing to silverpop.
			bool isJustCreated = model == null;
			bool isUpdateOK = false;
			// A thrown exception is treated like a failed send, so isUpdateOK stays false and the
			// record below is kept.
			try
			{
				isUpdateOK = Helpers.SilverpopHelper.SendMailingTemplate(page, isJustCreated);
			}
			catch (Exception ex)
			{
				_logger.Debug("Error while publish a mailing template.", ex);
			}

			// On failure, the record is created or its LastModified is refreshed in UTC so the
			// content stays marked as unsynced; on success, any leftover record is removed.
			if (!isUpdateOK)
			{
				// this could happen when bulk-publish or publish 10 times in a minute
				if (model == null)
				{
					model = new Domain.MailingSynchronizationModel{ContentId = e.ContentLink.ID, LanguageName = languageName};
				}
				model.LastModified = DateTime.UtcNow;
				store.Save(model);
			}
			else 
			{
				if(model != null)
				{
					// delete the model if we synced the MailingTemplate to Silverpop
					store.Delete(model);
				}
			}
		}

		public void InitializeHttpEvents(HttpApplication application)
		{
			application.BeginRequest += application_BeginRequest;
		}

		void InitializationEngine_InitComplete(object sender, System.EventArgs e)
		{
			var args = new NameValueCollection();
			// Files under Views\Silverpop\Pages are served at this virtual path without access
			// checks.
			args.Add("virtualPath", "~/EPiServer.ConnectForMarketingAutomation/Views/Silverpop/Pages");
			args.Add("physicalPath", ModuleHelper.ToPhysicalVPPResource("Views\\Silverpop\\Pages"));
			//Means no access permission check on these resources
			args.Add("bypassAccessCheck", "true");
			_logger.Debug("Register new bypassAccessCheck:true VirtualPathProvider for Silverpop. virtualPath:{0}. physicalPath:{1}", args.Get("virtualPath"), args.Get("physicalPath"));
		
			System.Web.Hosting.HostingEnvironment.RegisterVirtualPathProvider(new VirtualPathNonUnifiedProvider("PublicSilverpopShareViewsVpp", args));

			_logger.Debug("Make Silverpop mailing page type avaialbe only when active provider is Silverpop");
			this.UpdatePageTypeAvailable(Core.WorkingContext.Current.ActiveProvider is Implementation.SilverpopProvider);
			
		}

		void application_BeginRequest(object sender, EventArgs e)
		{
			var context = ((HttpApplication)sender).Context;
			if (!string.IsNullOrEmpty(context.Request.QueryString["sp_guid"]))
			{
				var spGuid = Guid.Empty;
				// A non-empty value that is not a valid GUID is ignored and no cookie is written.
				if (Guid.TryParse(context.Request.QueryString["sp_guid"], out spGuid))
				{
					var currentVisitorKey = Helpers.CookieHelper.GetCurrentVisitorKey();
					_logger.Debug("we have a GUID passed in, so we need to set the cookie. currentVisitorKey:{0}", currentVisitorKey);

					var authority = context.Request.Url.Host;
					// Only DNS names with at least two dots are widened: "a.b.c" gives IndexOf 1
					// and LastIndexOf 3, so the domain becomes ".b.c". "b.c" has a single dot and
					// stays as it is, and IP hosts fail the Dns check.
					if(context.Request.Url.HostNameType == UriHostNameType.Dns && authority.IndexOf(".") != authority.LastIndexOf(".") && !authority.StartsWith("."))
					{
						_logger.Debug("make the cookie generic across all computers in this domain. authority:{0}", authority);
						authority = authority.Substring(authority.IndexOf("."));
					}

					var newCookie = new HttpCookie(Helpers.CookieHelper.COOKIE_TRACKING_NAME, spGuid.ToString())
					{
						Domain = authority,
						Expires = DateTime.Now.AddYears(1),
						HttpOnly = false,
						Secure = false,
						Path = "/"
					};
					// The cookie is written when none exists or its value differs; a matching
					// value leaves both request and response untouched.
					if (currentVisitorKey == null)
					{
						_logger.Debug("add the cookie to the request's cookies (its headers are read-only outside IIS's integrated pipeline)");
						// Setting it on the request as well lets code later in this same request
						// read the new visitor key.
						context.Request.Cookies.Set(newCookie);
						context.Response.AppendCookie(newCookie);
					}
					else
					{
						if (currentVisitorKey != spGuid.ToString())
						{
							_logger.Debug("amend the existing cookie in the header so that the later requests will pull the correct cookie value");
							context.Request.Cookies.Set(newCookie);
							context.Response.AppendCookie(newCookie);
						}
					}
				}
			}
		}

		private void UpdatePageTypeAvailable(bool isAvailable)
		{
			var repo = ServiceLocator.Current.GetInstance<IContentTypeRepository>();
			// Every loaded assembly is scanned. An assembly whose types cannot all load is skipped
			// as a whole and only logged.
			foreach (var asb in AppDomain.CurrentDomain.GetAssemblies())
			{
				try
				{
					foreach (var item in asb.GetTypes())
					{
						// IsAssignableFrom also matches SilverpopMailingPageBase itself, not just
						// its subclasses.
						if (typeof (UI.PageTypes.SilverpopMailingPageBase).IsAssignableFrom(item))
						{
							var pt = repo.Load(item);
							if (pt != null)
							{
								// Loaded content types are read-only, so a writable clone is
								// edited and saved instead.
								pt = pt.CreateWritableClone() as ContentType;
								pt.IsAvailable = isAvailable;
								repo.Save(pt);
							}
						}
					}
				}
				catch (ReflectionTypeLoadException ex)
				{
					_logger.Debug("Silverpop UpdatePageTypeAvailable: ", ex);
				}
			}
		}
	}
}
