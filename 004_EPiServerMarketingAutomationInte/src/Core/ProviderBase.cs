using System.Collections.Generic;
using EPiServer.Data.Dynamic;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using EPiServer.XForms;
using EPiServer.XForms.Util;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    /// <summary>
    /// The base of the Marketing Automation providers: settings in the Dynamic Data Store, services from the container.
    /// </summary>
    public abstract class ProviderBase : IProvider
    {
        public abstract string Name { get; }

        /// <summary>
        /// Gets the provider's services, as the provider registered them in <see cref="Init"/>.
        /// </summary>
        public virtual IProviderServices Services
        {
            get { return ServiceLocator.Current.GetInstance<IProviderServices>(); }
        }

        public abstract IProviderSettings Settings { get; }

        public abstract bool IsReady();

        public abstract string GetDashboardUrl();

        public abstract string GetWebTrackingCode();

        public abstract void ProcessXFormData(object sender, XFormDataEventArgs e);

        public abstract void Init(ServiceConfigurationContext serviceConfigurationContext);

        public abstract object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 1, string formName = "");

        public abstract void UpsertTrackingCookie(string cookieValue, string objectType = "");

        /// <summary>
        /// Gets the path of the provider's settings control: Views/[provider]/Admin/Settings.ascx in the provider's module.
        /// </summary>
        public virtual string GetSettingsControlPath()
        {
            return Paths.ToResource(GetType(), string.Format("Views/{0}/Admin/Settings.ascx", GetType().Name.Replace("Provider", string.Empty)));
        }

        /// <summary>
        /// Sends the mailing templates that are not yet in the marketing automation system. A provider without mailing templates has none to send.
        /// </summary>
        public virtual string SynchronizeMailingTemplates()
        {
            return string.Format("{0} has no mailing templates to synchronize.", Name);
        }

        /// <summary>
        /// Stores the settings in the Dynamic Data Store of their type.
        /// </summary>
        public virtual IProviderSettings SaveSettings(IProviderSettings settings)
        {
            var stores = DynamicDataStoreFactory.Instance;
            var store = stores.GetStore(settings.GetType()) ?? stores.CreateStore(settings.GetType());
            store.Save(settings);
            return settings;
        }

        /// <summary>
        /// Gets the marketing automation list setting of the posted form ("[prefix][database]/[list]"), or an empty string for a form without one.
        /// </summary>
        protected string GetMarketingAutomationDataFromXForm(XFormData formData)
        {
            var customUrl = formData == null ? null : formData.CustomUrl;
            return customUrl != null && customUrl.StartsWith(Constants.FormMAListPrefix) ? customUrl : string.Empty;
        }
    }
}
