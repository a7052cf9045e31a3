/*
 * Admin configuration page for the global marketing settings. On every load it reads the first
 * stored GlobalSettings record. On the first request it copies that record, or built-in defaults,
 * into the form. The save handler either inserts a new record or updates the loaded one, then
 * refreshes the cache and raises a settings-changed event. Services are resolved lazily through
 * properties that fill their backing fields on first use.
 */
using EPiServer.Logging;
using EPiServer.PlugIn;
using EPiServer.Shell.WebForms;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Events;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Framework.Services;
using System;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;

namespace Episerver.Marketing.Connector.Framework.Views.Admin
{
    /// <summary>
    /// Marketing Automation global settings UI.
    /// </summary>
    [GuiPlugIn(Area = PlugInArea.AdminConfigMenu,
        LanguagePath = "/episerver/marketing/connectors/admin",
        UrlFromModuleFolder = "Views/Admin/Settings.aspx")]
    public class Settings : WebFormsBase
    {
        /// <summary>
        /// Reloaded in OnLoad on every request, postbacks included, so uxSave_OnClick finds either
        /// the stored record or null when no record exists yet.
        /// </summary>
        private GlobalSettings globalSettings;

        /// <summary>
        /// Marketing connector cache helper
        /// </summary>
        private ICacheHelper _cacheHelper;

        ///<summary>
        /// Local reference to plugin utilities.
        ///</summary>
        private IDataStoreService _dataStoreService;

        /// <summary>
        /// Backing field for the lazily resolved event service; it stays null until
        /// MarketingConnectorEvents is first read.
        /// </summary>
        private MarketingConnectorEvents _marketingConnectorEvents;

        /// <summary>
        /// Backing field for the manager, which supplies both the store name and the cache key.
        /// </summary>
        private MarketingConnectorManager _mcManager;

        private ILogger _log;

        /// <summary>
        /// Protected, so a derived page can assign a helper before first use; the property only
        /// creates a DynamicDataStoreHelper while this is null.
        /// </summary>
        protected IDynamicDataStoreHelper _dynamicStoreHelper;

        protected Label lblEnableFormsAutofill;
        protected CheckBox chkEnableFormsAutofill;
        protected Label lblHideSubmissionError;
        protected CheckBox chkHideSubmissionError;
        protected HtmlGenericControl divFailureMessage;
        protected Label lblFormSubmissionFailureMessage;
        protected TextBox uxFormSubmissionFailureMessage;
        protected HtmlGenericControl statusMessage;
        protected Button uxSave;

        /// <summary>
        /// Each of these properties resolves its dependency on first access and reuses the stored
        /// instance for the rest of the page's life.
        /// </summary>
        private ILogger Log => _log ?? (_log = LogManager.GetLogger());

        private IDataStoreService DataStoreService => _dataStoreService ?? (_dataStoreService = ServiceLocator.Current.GetInstance<IDataStoreService>());

        private MarketingConnectorManager MCManager => _mcManager ?? (_mcManager = ServiceLocator.Current.GetInstance<MarketingConnectorManager>());

        /// <summary>
        /// Unlike the other properties, this one constructs the helper directly rather than asking
        /// the service locator for it.
        /// </summary>
        private IDynamicDataStoreHelper DynamicDataStoreHelper => _dynamicStoreHelper ?? (_dynamicStoreHelper = new DynamicDataStoreHelper());

        private ICacheHelper CacheHelper => _cacheHelper ?? (_cacheHelper = ServiceLocator.Current.GetInstance<ICacheHelper>());

        private MarketingConnectorEvents MarketingConnectorEvents => _marketingConnectorEvents ?? (_marketingConnectorEvents = ServiceLocator.Current.GetInstance<MarketingConnectorEvents>());

        /// <summary>
        /// Loads the settings on the Page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // get the global settings from the database
            this.globalSettings = DataStoreService.GetAllData<GlobalSettings>(MCManager.GlobalSettingsStoreName).FirstOrDefault();

            // Controls are filled only on the first request; on a postback they hold the submitted
            // values, and overwriting them here would lose the user's edits before the save
            // handler runs.
            if (!this.Page.IsPostBack)
            {
                try
                {
                    Log.Information("Fetch global settings started.");

                    if (this.globalSettings != null)
                    {
                        chkEnableFormsAutofill.Checked = this.globalSettings.EnableFormAutoFill;
                        chkHideSubmissionError.Checked = this.globalSettings.HideSubmissionError;
                        uxFormSubmissionFailureMessage.Text = globalSettings.FormSubmissionFailureMessage;

                        // The failure-message box is shown only when submission errors are not
                        // hidden, so hiding errors also hides the custom message input.
                        if (!chkHideSubmissionError.Checked)
                        {
                            divFailureMessage.Attributes["style"] = "display:block";
                        }
                        else 
                        {
                            divFailureMessage.Attributes["style"] = "display:none";
                        }
                    }
                    else
                    {
                        // With no stored record, both options default to checked and the message
                        // box is hidden; nothing is persisted until the user saves.
                        chkEnableFormsAutofill.Checked = true;
                        chkHideSubmissionError.Checked = true;

                        divFailureMessage.Attributes["style"] = "display:none";
                    }
                }
                catch(Exception exc)
                {
                    // On failure the error is logged and its message shown in the status
                    // paragraph, and the controls keep whatever state they had reached.
                    Log.Error("Error fetching MA global settings: {0}", exc);
                    DisplayMessage(exc.Message);
                }
            }

            // localize page
            lblEnableFormsAutofill.Text = Translate("/episerver/marketing/connectors/admin/globalsettings/lblEnableFormsAutofill");
            // Labels are translated on every request, postbacks included, because they are not
            // filled from stored data.
            lblHideSubmissionError.Text = Translate("/episerver/marketing/connectors/admin/globalsettings/lblHideSubmissionError");
            lblFormSubmissionFailureMessage.Text = Translate("/episerver/marketing/connectors/admin/globalsettings/lblFormSubmissionFailureMessage");
        }

        /// <summary>
        /// Save the settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void uxSave_OnClick(Object sender, EventArgs e)
        {
            try
            {
                // Null means no record existed when the page loaded, so a new one is inserted and
                // then read back, and the cache and event receive the copy returned by the store.
                if (this.globalSettings == null)
                {
                    this.globalSettings = new GlobalSettings
                    {
                        EnableFormAutoFill = chkEnableFormsAutofill.Checked,
                        HideSubmissionError = chkHideSubmissionError.Checked,
                        FormSubmissionFailureMessage = uxFormSubmissionFailureMessage.Text,
                        LastUpdated = DateTime.UtcNow
                    };

                    DataStoreService.StoreData(MCManager.GlobalSettingsStoreName, this.globalSettings);

                    // Get the newly created global settings
                    this.globalSettings = DataStoreService.GetAllData<GlobalSettings>(MCManager.GlobalSettingsStoreName).FirstOrDefault();   
                }
                else
                {
                    this.globalSettings.EnableFormAutoFill = chkEnableFormsAutofill.Checked;
                    this.globalSettings.HideSubmissionError = chkHideSubmissionError.Checked;
                    this.globalSettings.FormSubmissionFailureMessage = uxFormSubmissionFailureMessage.Text;
                    this.globalSettings.LastUpdated = DateTime.UtcNow;

                    // Updates the existing record in place, located by the external id that the
                    // helper derives from the loaded object.
                    DataStoreService.UpdateData<GlobalSettings>(
                        MCManager.GlobalSettingsStoreName,
                        DynamicDataStoreHelper.GetExternalId(this.globalSettings),
                        this.globalSettings);
                }

                // Cache refresh and event are reached only after storage succeeds; if storing
                // throws, both are skipped and the error text is shown instead.
                CacheHelper.SetCacheValue(MCManager.GlobalSettingCacheKey, this.globalSettings);
                MarketingConnectorEvents.RaiseMarketingConnectorEvent("GlobalSettingsChangedEvent", new GlobalSettingsEventArgs { Settings = this.globalSettings });
                
                DisplayMessage(Translate("/episerver/marketing/connectors/admin/globalsettings/savesuccessful"));
            }
            catch (Exception exc)
            {
                Log.Error("Error saving marketing connector global settings: {0}", exc);
                DisplayMessage(exc.Message);
            }

        }

        /// <summary>
        /// Displays an error message
        /// </summary>
        /// <param name="message">The error message to show</param>
        private void DisplayMessage(string message)
        {
            // Shared by the success and error paths; the status paragraph is made visible for this
            // response.
            this.statusMessage.InnerHtml = message;
            this.statusMessage.Visible = true;
        }
    }
}
