using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Xml;
using EPiServer.Core;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;
using EPiServer.ServiceLocation;
using EPiServer.XForms.Util;
using Microsoft.Extensions.Configuration;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Implementation
{
    /// <summary>
    /// The Silverpop (Engage) provider: its services call the Engage XML API of the pod its settings name
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IProvider))]
    public class SilverpopProvider : ProviderBase
    {
        /// <summary>
        /// The site setting holding the address pattern of a pod's API; {0} is the pod number
        /// </summary>
        public const string PodUrlSetting = "SilverpopPodUrl";

        /// <summary>
        /// The address pattern of Engage's pods
        /// </summary>
        public const string DefaultPodUrl = "https://api{0}.silverpop.com";

        private const string TrackingScript = "<meta name=\"com.silverpop.brandeddomains\" content=\"www.pages0{0}.net\" />\n" +
            "<script src=\"https://www.sc.pages0{0}.net/lp/static/js/iMAWebCookie.js?h=www.pages0{0}.net\" type=\"text/javascript\"></script>";

        private const string _cacheKeySilverpopSettings = "MAI_Silverpop_Settings";
        private static readonly ILogger _logger = LogManager.GetLogger();
        private Injected<ServiceAccessor<ICacheService>> _cacheService;
        private Injected<IConfiguration> _configuration;

        /// <summary>
        /// When a mailing template was last sent to Engage, which takes one a minute at most
        /// </summary>
        public static DateTime LastTimePublishMailingTemplate { get; set; }

        public override string Name
        {
            get { return LocalizationService.Current.GetString("/episerver/silverpop/providername"); }
        }

        public override void Init(ServiceConfigurationContext serviceConfigurationContext)
        {
            _logger.Debug("Config DI for Silverpop services.");

            serviceConfigurationContext.StructureMap().Configure(sp =>
            {
                sp.For<IListService>().Use<ListService>();
                sp.For<IProfileService>().Use<ProfileService>();
                sp.For<IProgramService>().Use<ProgramService>();
                sp.For<IScoringService>().Use<ScoringService>();
                sp.For<IAuthenticationService>().Use<AuthenticationService>();
                sp.For<IProviderServices>().Use<SilverpopProviderServices>();
            });
        }

        public override IProviderSettings Settings
        {
            get
            {
                var settings = _cacheService.Service().Get<SilverpopSettings>(_cacheKeySilverpopSettings);
                if (settings == null)
                {
                    // Only the first stored settings are used. Secrets are decrypted before
                    // caching, so the cache holds plain values. When none are stored, nothing is
                    // cached and every read goes to the store.
                    settings = DynamicDataStoreFactory.Instance.GetStore(typeof(SilverpopSettings)).LoadAll<SilverpopSettings>().FirstOrDefault();
                    if (settings != null)
                    {
                        settings.ClientId = Unprotect(settings.ClientId);
                        settings.ClientSecret = Unprotect(settings.ClientSecret);
                        settings.OAuthRefreshToken = Unprotect(settings.OAuthRefreshToken);
                        _cacheService.Service().Insert(_cacheKeySilverpopSettings, settings);
                    }
                }
                return settings;
            }
        }

        /// <summary>
        /// Saves the settings with the OAuth application's credentials encrypted
        /// </summary>
        public override IProviderSettings SaveSettings(IProviderSettings settings)
        {
            var silverpopSettings = settings as SilverpopSettings;
            if (silverpopSettings == null)
                throw new NullReferenceException(string.Format("Settings cannot be null for {0} Provider", Name));

            // The cache is dirtied so the next read reloads and decrypts the saved values. The
            // object passed in is left holding the encrypted values.
            _cacheService.Service().Dirty(_cacheKeySilverpopSettings);
            silverpopSettings.ClientId = SecurityHelper.Protect(Name, silverpopSettings.ClientId);
            silverpopSettings.ClientSecret = SecurityHelper.Protect(Name, silverpopSettings.ClientSecret);
            silverpopSettings.OAuthRefreshToken = SecurityHelper.Protect(Name, silverpopSettings.OAuthRefreshToken);
            return base.SaveSettings(silverpopSettings);
        }

        private string Unprotect(string value)
        {
            // Values that are not encrypted pass through unchanged, so settings stored in plain
            // text still load.
            return SecurityHelper.IsEncrypted(value) ? SecurityHelper.Unprotect(Name, value) : value;
        }

        public override bool IsReady()
        {
            var settings = Settings as SilverpopSettings;
            // Ready only when the pod number and all three OAuth values are non-blank.
            return settings != null
                && new[] { settings.EngagePodNumber, settings.ClientId, settings.ClientSecret, settings.OAuthRefreshToken }.All(value => !string.IsNullOrWhiteSpace(value));
        }

        /// <summary>
        /// Gets the API address of the pod the settings name, from the site's pod URL pattern (setting "SilverpopPodUrl"), by default Engage's
        /// </summary>
        public string GetWorkingAPIDomain()
        {
            var settings = Settings as SilverpopSettings;
            return string.Format(_configuration.Service[PodUrlSetting] ?? DefaultPodUrl, settings == null ? null : settings.EngagePodNumber).TrimEnd('/');
        }

        public override string GetDashboardUrl()
        {
            var settings = Settings as SilverpopSettings;
            return string.Format("https://engage{0}.silverpop.com/", settings == null ? null : settings.EngagePodNumber);
        }

        /// <summary>
        /// Gets the web tracking script the settings choose: the pod's, a custom one, or none
        /// </summary>
        public override string GetWebTrackingCode()
        {
            var settings = Settings as SilverpopSettings;
            if (settings == null || settings.SelectedScriptOption == ScriptOption.NoScripts)
                return string.Empty;

            return settings.SelectedScriptOption == ScriptOption.CustomScripts ? settings.CustomTrackingScript : string.Format(TrackingScript, settings.EngagePodNumber);
        }

        /// <summary>
        /// Saves a form post of a form set to a database ("[database]/[contact list]") as a recipient of the database, and adds it to the contact list
        /// </summary>
        public override void ProcessXFormData(object sender, XFormDataEventArgs e)
        {
            var maSetting = GetMarketingAutomationDataFromXForm(e.FormData);
            if (string.IsNullOrEmpty(maSetting))
            {
                _logger.Debug("Current XForm post does not belong to Silverpop, do nothing");
                return;
            }

            // For example, the prefix followed by "12/34" gives [12, 34]: database 12, contact
            // list 34. int.Parse throws on a part that is not a number.
            var listIds = maSetting.Substring(MarketingAutomationIntegration.Constants.FormMAListPrefix.Length).Split('/').Select(int.Parse).ToList();
            // Element names map "__" to "_" and "_" to a space, e.g. "First_Name" to "First Name"
            // and "opt__in" to "opt_in". Two names mapping to the same key make ToDictionary
            // throw.
            var profileAttributes = ((XmlNode)e.FormData.Data).SelectSingleNode("//instance").ChildNodes.Cast<XmlNode>()
                .ToDictionary(node => node.Name.Replace("__", "~").Replace("_", " ").Replace("~", "_"), node => node.InnerText);
            // The recipient is always saved to the database, the first id.
            var recipientId = (long)SaveObject(profileAttributes, string.Empty, listIds[0]);

            // If its not a No list (listId = 1) add the recipient to the contact list
            if (listIds.Count > 1 && listIds[1] > 1)
            {
                Services.ProfileService.AddProfileToList(listIds[1], recipientId);
            }
        }

        /// <summary>
        /// Saves the attributes as a recipient of the database or contact list, known by the current visitor's key
        /// </summary>
        /// <returns>The recipient's id</returns>
        public override object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 1, string formName = "")
        {
            return ((ProfileService)Services.ProfileService).SyncProfile(listId, profileAttributes);
        }

        /// <summary>
        /// Sets the tracking cookie to the visitor key
        /// </summary>
        public override void UpsertTrackingCookie(string cookieValue, string objectType = "")
        {
            // The cookie lasts a year and has path "/", so every page of the site sees it.
            HttpContext.Current.Response.Cookies.Set(new HttpCookie(CookieHelper.COOKIE_TRACKING_NAME, cookieValue) { Expires = DateTime.Now.AddYears(1), Path = "/" });
        }

        /// <summary>
        /// Sends the mailing pages whose sending failed again, one a minute as Engage takes them
        /// </summary>
        public override string SynchronizeMailingTemplates()
        {
            var store = DynamicDataStoreFactory.Instance.GetStore(typeof(MailingSynchronizationModel));
            var repository = ServiceLocator.Current.GetInstance<IContentRepository>();
            var models = store.LoadAll<MailingSynchronizationModel>().ToList();
            var sent = 0;
            foreach (var model in models)
            {
                try
                {
                    // A page is deleted from the store only when sending succeeds. Failures and
                    // exceptions keep it for the next run, and an exception is logged without
                    // stopping the loop.
                    if (SilverpopHelper.SendMailingTemplate(repository.Get<SilverpopMailingPageBase>(new ContentReference(model.ContentId), CultureInfo.GetCultureInfo(model.LanguageName)), false))
                    {
                        store.Delete(model);
                        sent++;
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(string.Format("Error while sending the mailing page {0} to Silverpop.", model.ContentId), ex);
                }
            }
            // The total counts every stored page, including those that failed.
            return string.Format("{0} of {1} mailing pages sent to Silverpop.", sent, models.Count);
        }
    }
}
