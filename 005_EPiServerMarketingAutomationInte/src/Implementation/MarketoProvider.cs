/*
 * Acts as the Marketo integration provider: it registers the Marketo service implementations,
 * loads and saves connection settings, and pushes form submissions into Marketo as profiles.
 * Settings pass through a cache under one fixed key. Saving protects the six connection fields and
 * marks that cache entry dirty, and the next read reloads the record from the Dynamic Data Store
 * and unprotects it before caching. Form posts and SaveObject both pick out an optional email,
 * sync the profile through the profile service with the current tracking cookie, and add the
 * returned lead to a list when the list id is above 1. SaveObject can also trigger a campaign
 * through the REST service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Marketo.Domain;
using EPiServer.MarketingAutomationIntegration.Marketo.Services;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using EPiServer.XForms.Util;
using StructureMap;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Implementation
{
    [ServiceConfigurationAttribute(ServiceType = typeof(IProvider))]
    public class MarketoProvider : ProviderBase
    {
        /// <summary>
        /// Casts the shared profile service to the Marketo class to reach its tracking-cookie, sync
        /// and list methods; the cast yields null if a different implementation is registered.
        /// </summary>
        private EPiServer.MarketingAutomationIntegration.Marketo.Services.ProfileService profileService
        {
            get
            {
                return Services.ProfileService as EPiServer.MarketingAutomationIntegration.Marketo.Services.ProfileService;
            }
        }

        private static readonly ILogger _logger = LogManager.GetLogger();
        private RESTService _restService;
        /// <summary>
        /// Built from WorkingContext.Current on the first read and reused after that; the setter
        /// lets another instance be supplied instead.
        /// </summary>
        private RESTService RESTService
        {
            get
            {
                if (_restService == null)
                {
                    _restService = new RESTService(WorkingContext.Current);
                }
                return _restService;
            }
            set
            {
                _restService = value;
            }
        }

        private IProviderRepository _providerRepository;
        /// <summary>
        /// Created on first use with a plain new ProviderRepository rather than resolved from the
        /// container, then kept for the life of this provider instance.
        /// </summary>
        private IProviderRepository ProviderRepository
        {
            get
            {
                return _providerRepository ?? (_providerRepository = new ProviderRepository());
            }
        }

        /// <summary>
        /// Resolved through the service locator on each Service() call; the cache holds the
        /// unprotected settings object under _cacheKeyMarketoSettings.
        /// </summary>
        private Injected<ServiceAccessor<ICacheService>> _cacheService;
        private const string _cacheKeyMarketoSettings = "MAI_Marketo_Settings";

        /// <summary>
        /// Registers the Marketo classes as the implementations of the integration's service
        /// interfaces in the StructureMap container, so anything resolving those interfaces,
        /// including MarketoProviderServices, receives the Marketo versions.
        /// </summary>
        public override void Init(ServiceConfigurationContext serviceConfigurationContext)
        {
            _logger.Debug("Config DI for Marketo services.");

            serviceConfigurationContext.StructureMap().Configure(sp =>
            {
                sp.For<IListService>().Use<EPiServer.MarketingAutomationIntegration.Marketo.Services.ListService>();
                sp.For<IProfileService>().Use<EPiServer.MarketingAutomationIntegration.Marketo.Services.ProfileService>();
                sp.For<IProgramService>().Use<EPiServer.MarketingAutomationIntegration.Marketo.Services.ProgramService>();
                sp.For<IScoringService>().Use<EPiServer.MarketingAutomationIntegration.Marketo.Services.ScoringService>();
                sp.For<IAuthenticationService>().Use<EPiServer.MarketingAutomationIntegration.Marketo.Services.AuthenticationService>();
                sp.For<IProviderServices>().Use<MarketoProviderServices>();
                sp.For<IProviderRepository>().Use<ProviderRepository>();
            });
        }

        public override string Name
        {
            get
            {
                return LocalizationService.Current.GetString("/episerver/marketo/providername");
            }
        }

        /// <summary>
        /// Ready only when settings exist and all six connection values are non-blank. The web
        /// tracking code is required only while UseTrackingCode is on, so UseTrackingCode false
        /// with an empty code still counts as ready.
        /// </summary>
        public override bool IsReady()
        {
            var marketoSettings = Settings as MarketoSettings;

            return marketoSettings != null
                    && !string.IsNullOrWhiteSpace(marketoSettings.RESTClientId)
                    && !string.IsNullOrWhiteSpace(marketoSettings.RESTClientSecret)
                    && !string.IsNullOrWhiteSpace(marketoSettings.RESTEndpointUrl)
                    && !string.IsNullOrWhiteSpace(marketoSettings.SOAPEncryptionKey)
                    && !string.IsNullOrWhiteSpace(marketoSettings.SOAPEndpointUrl)
                    && !string.IsNullOrWhiteSpace(marketoSettings.SOAPUserId)
                    && (!marketoSettings.UseTrackingCode || !string.IsNullOrWhiteSpace(marketoSettings.WebTrackingCode));
        }

        public override string GetDashboardUrl()
        {
            return "https://login.marketo.com/";
        }

        /// <summary>
        /// Returns an empty string when no settings are stored or tracking is turned off; otherwise
        /// it returns the stored code, which may itself be null or empty.
        /// </summary>
        public override string GetWebTrackingCode()
        {
            var marketoSettings = Settings as MarketoSettings;

            if (marketoSettings == null || !marketoSettings.UseTrackingCode)
                return string.Empty;

            return marketoSettings.WebTrackingCode;
        }

        /// <summary>
        /// Reads through the cache. On a miss it loads the first stored MarketoSettings record,
        /// turns each protected field back into plain text, and caches that plain object. When the
        /// store is empty nothing is cached and null is returned, so every later read goes back to
        /// the store.
        /// </summary>
        public override IProviderSettings Settings
        {
            get
            {
                _logger.Information("Retrieving settings from DDS ...");

                MarketoSettings settings = _cacheService.Service().Get<MarketoSettings>(_cacheKeyMarketoSettings);
                if (settings == null)
                {
                    var store = DynamicDataStoreFactory.Instance.GetStore(typeof(MarketoSettings));

                    settings = store.LoadAll<MarketoSettings>().FirstOrDefault();
                    if (settings != null)
                    {
                        // Each field is checked on its own, so a record holding a mix of protected
                        // and plain values still comes back fully plain. Name is the same value
                        // that SaveSettings passes to Protect.
                        if (SecurityHelper.IsEncrypted(settings.RESTEndpointUrl))
                        {
                            settings.RESTEndpointUrl = SecurityHelper.Unprotect(Name, settings.RESTEndpointUrl);
                        }

                        if (SecurityHelper.IsEncrypted(settings.RESTClientId))
                        {
                            settings.RESTClientId = SecurityHelper.Unprotect(Name, settings.RESTClientId);
                        }

                        if (SecurityHelper.IsEncrypted(settings.RESTClientSecret))
                        {
                            settings.RESTClientSecret = SecurityHelper.Unprotect(Name, settings.RESTClientSecret);
                        }

                        if (SecurityHelper.IsEncrypted(settings.SOAPEndpointUrl))
                        {
                            settings.SOAPEndpointUrl = SecurityHelper.Unprotect(Name, settings.SOAPEndpointUrl);
                        }

                        if (SecurityHelper.IsEncrypted(settings.SOAPUserId))
                        {
                            settings.SOAPUserId = SecurityHelper.Unprotect(Name, settings.SOAPUserId);
                        }

                        if (SecurityHelper.IsEncrypted(settings.SOAPEncryptionKey))
                        {
                            settings.SOAPEncryptionKey = SecurityHelper.Unprotect(Name, settings.SOAPEncryptionKey);
                        }

                        // The cache keeps the unprotected values, so callers never receive
                        // protected text from it.
                        _cacheService.Service().Insert(_cacheKeyMarketoSettings, settings);
                    }
                }

                return settings;
            }
        }

        /// <summary>
        /// Protects the six connection fields in place on the given object before handing it to the
        /// base save, so after the call the caller's instance holds protected values. Anything that
        /// is not MarketoSettings, including null, throws.
        /// </summary>
        public override IProviderSettings SaveSettings(IProviderSettings settings)
        {
            _logger.Information("Marketo settings have been submitted.");

            var marketoSettings = settings as MarketoSettings;
            if (marketoSettings == null)
                throw new System.NullReferenceException(string.Format("Settings cannot be null for {0} Provider", Name));

            // Dirtying the cache first makes the next Settings read reload and unprotect the saved
            // record, instead of returning the earlier cached values.
            _cacheService.Service().Dirty(_cacheKeyMarketoSettings);
            marketoSettings.RESTEndpointUrl = SecurityHelper.Protect(Name, marketoSettings.RESTEndpointUrl);
            marketoSettings.RESTClientId = SecurityHelper.Protect(Name, marketoSettings.RESTClientId);
            marketoSettings.RESTClientSecret = SecurityHelper.Protect(Name, marketoSettings.RESTClientSecret);
            marketoSettings.SOAPEndpointUrl = SecurityHelper.Protect(Name, marketoSettings.SOAPEndpointUrl);
            marketoSettings.SOAPUserId = SecurityHelper.Protect(Name, marketoSettings.SOAPUserId);
            marketoSettings.SOAPEncryptionKey = SecurityHelper.Protect(Name, marketoSettings.SOAPEncryptionKey);

            _logger.Information("Marketo settings have been passed to base Save settings.");

            return base.SaveSettings(marketoSettings);
        }

        /// <summary>
        /// Handles an XForm post. It does nothing unless the form carries a list setting; otherwise
        /// it turns each instance field into a profile attribute, validates the email when one is
        /// filled in, syncs the profile and adds the lead to the list.
        /// </summary>
        public override void ProcessXFormData(object sender, XFormDataEventArgs e)
        {
            var formData = e.FormData;

            var maSetting = GetMarketingAutomationDataFromXForm(formData);

            // A setting with no slash, or with its first slash at the very start, is treated as
            // not meant for this provider.
            if (string.IsNullOrEmpty(maSetting) || maSetting.IndexOf('/') <= 0)
            {
                _logger.Debug("Current XForm post does not belong to Marketo, do nothing");
                return;
            }

            // Strips a fixed URL prefix and takes the part after the first slash as the list id,
            // so a remainder of x/7 gives 7. A non-numeric part makes int.Parse throw.
            var maListId = int.Parse(maSetting.Replace("http://www.episerver.com?MAList=", string.Empty).Split('/')[1]);

            var profileAttributes = new Dictionary<string, string>();

            foreach (XmlNode node in formData.Data.SelectSingleNode("//instance").ChildNodes)
            {
                // Double underscores become single underscores and single underscores become
                // spaces, with ~ as a placeholder: Last_Name gives Last Name and my__field gives
                // my_field. Two fields that map to the same name make Add throw.
                var modifiedXFormFieldName = node.Name.Replace("__", "~").Replace("_", " ").Replace("~", "_");

                profileAttributes.Add(modifiedXFormFieldName, node.InnerText);
            }

            // When no key matches email in any letter case, FirstOrDefault returns the default
            // pair, which the check below detects.
            var email = profileAttributes.FirstOrDefault(kv => kv.Key.Equals("email", System.StringComparison.InvariantCultureIgnoreCase));

            var emailValue = string.Empty;

            if (!email.Equals(default(KeyValuePair<string, string>)))
            {
                if (string.IsNullOrEmpty(email.Value.ToString()))
                {
                    profileAttributes.Remove(email.Key); // Email is an unnecessary attribute; therefore, we let it to be null
                }
                else
                {
                    if (!StringHelper.IsValidEmail(email.Value.ToString()))
                        throw new System.ArgumentException("Could not submit form, email of profile is invalid.", nameof(email));
                    
                    emailValue = email.Value;
                }                    
            }
            
            var leadId = SyncProfile(profileAttributes, emailValue);

            // If its not a No list (listId = 1) add email to list...
            if (maListId > 1)
            {
                AddProfileToList(maListId, leadId);
            }
        }

        /// <summary>
        /// Saves a profile from ready-made attributes. It handles email as the form path does,
        /// pulls out an optional campaign id, syncs the profile, adds the lead to listId when that
        /// is above 1, then asks the REST service to trigger the campaign. The given dictionary is
        /// changed, since an empty email and the campaign key are removed from it. The lead id is
        /// returned even when the campaign step fails.
        /// </summary>
        public override object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 1, string formName = "")
        {
            var profile = profileAttributes;

            var email = profile.FirstOrDefault(kv => kv.Key.Equals("email", System.StringComparison.InvariantCultureIgnoreCase));

            var emailValue = string.Empty;

            if (!email.Equals(default(KeyValuePair<string, string>)))
            {
                if (string.IsNullOrEmpty(email.Value))
                {
                    profile.Remove(email.Key); // Email is an unnecessary attribute; therefore, we let it to be null
                }
                else
                {
                    if (!StringHelper.IsValidEmail(email.Value))
                        throw new System.ArgumentException("Could not submit form, email of profile is invalid.", nameof(email));

                    emailValue = email.Value;
                }
            }

            // The campaign key is matched in any letter case and removed before the sync, so it is
            // never sent as a profile attribute.
            var campaignToTrigger = profile.FirstOrDefault(kv => kv.Key.Equals("Epi_MAI_Marketo_Campaign_Id", System.StringComparison.InvariantCultureIgnoreCase));

            var campaignId = 0;
            if (!campaignToTrigger.Equals(default(KeyValuePair<string, string>)))
            {
                // A value that does not parse leaves campaignId at 0, which skips the campaign
                // step.
                int.TryParse(campaignToTrigger.Value, out campaignId);

                profile.Remove(campaignToTrigger.Key);
            }

            var leadId = SyncProfile(profile, emailValue);

            // If its not a No list (listId = 1) add email to list...
            if (listId > 1)
            {
                AddProfileToList(listId, leadId);
            }

            if (campaignId > 0)
            {
                try
                {
                    // The new lead is passed as the only member of the lead list.
                    var responseResults = RESTService.RequestCampaign(campaignId, new List<int>() { leadId }, null);

                    // Success means the first returned result carries the requested campaign id; a
                    // null or empty response is logged as a failure.
                    if (responseResults != null && responseResults.Count() > 0 && responseResults.FirstOrDefault().Id == campaignId)
                    {
                        _logger.Debug("LeadId {0} is associated with campaignId {1} and the campaign is triggered", leadId, campaignId);                      
                    }
                    else
                    {
                        _logger.Error("LeadId {0} could not be associated with campaignId {1} and the campaign failed to trigger", leadId, campaignId);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception from the campaign request is logged here and not rethrown, so
                    // a campaign failure does not fail the profile save.
                    _logger.Error("LeadId {0} could not be associated with campaignId {1} and the campaign failed to trigger. Error from Marketo: {2}", leadId, campaignId, ex.Message);
                }
            }

            return leadId;
        }

        /// <summary>
        /// Ignores objectType and always writes the provider's one fixed tracking cookie name.
        /// </summary>
        public override void UpsertTrackingCookie(string cookieValue, string objectType = "")
        {
            ProviderRepository.UpsertTrackingCookie("_mktomai_trk", cookieValue);
        }

        /// <summary>
        /// Reads the current tracking cookie and passes it, with the attributes and the email, to
        /// the profile service, which returns the lead id. When no valid email was found, an empty
        /// string is passed.
        /// </summary>
        private int SyncProfile(Dictionary<string, string> profileAttributes, string emailValue = "")
        {
            var cookie = profileService.GetTrackingCookie();

            var leadId = profileService.SyncProfile(profileAttributes, 0, emailValue, cookie);

            _logger.Debug("LeadId {0} found for TrackingCookie {1}", leadId, cookie);

            return leadId;
        }

        /// <summary>
        /// leadId comes from SyncProfile, so this call must follow the profile sync.
        /// </summary>
        private void AddProfileToList(int listId, long leadId)
        {
            profileService.AddProfileToList(listId, leadId);

            _logger.Debug("Add the LeadId ({0}) to the selected List ({1})", leadId, listId);
        }
    }
}
