/*
 * Admin user control for the Silverpop provider's settings. OnPreRender fills the fields from the
 * provider's saved SilverpopSettings, on the first request only. Save_Click copies the trimmed
 * fields back and saves them through the provider. It then tries an OAuth login and reports
 * whether the connection works. Both handlers reach the provider through CurrentProvider, which is
 * null unless the active provider is the Silverpop one.
 */
using System;
using System.Web.UI.WebControls;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Silverpop.Implementation;
using EPiServer.MarketingAutomationIntegration.Silverpop.Services;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Views.Silverpop.Admin
{
    /// <summary>
    /// The Silverpop provider's settings: the Engage pod and OAuth application, the tracking script and the mailing pages' defaults
    /// </summary>
    public partial class Settings : UserControlBase
    {
        #region logger

        private static readonly ILogger _logger = LogManager.GetLogger();

        #endregion

        #region Result

        protected SilverpopProvider CurrentProvider
        {
            get
            {
                return WorkingContext.Current.ActiveProvider as SilverpopProvider;
            }
        }

        #endregion Result

        #region Event handlers

        /// <summary>
        /// Shows the saved settings on the first request
        /// </summary>
        /// <param name="e">The e<see cref="System.EventArgs"/></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Returning on postback keeps what the user typed rather than reloading the saved
            // values; without a Silverpop provider the fields stay empty.
            if (CurrentProvider == null || IsPostBack)
            {
                return;
            }

            // Without saved settings, the defaults of a new SilverpopSettings are shown.
            var settings = CurrentProvider.Settings as SilverpopSettings ?? new SilverpopSettings();
            foreach (ScriptOption option in Enum.GetValues(typeof(ScriptOption)))
            {
                // Each item's value is the enum name and its text is translated from a key built
                // from the lower-cased name, so Save_Click can parse the value back.
                rblScriptOption.Items.Add(new ListItem(Translate("/episerver/silverpop/admin/" + option.ToString().ToLower()), option.ToString()));
            }
            // This must follow the loop, because the selected value has to match an item that has
            // already been added.
            rblScriptOption.SelectedValue = settings.SelectedScriptOption.ToString();
            txtPodNumber.Text = settings.EngagePodNumber;
            txtClientId.Text = settings.ClientId;
            txtClientSecret.Text = settings.ClientSecret;
            txtRefreshToken.Text = settings.OAuthRefreshToken;
            txtCustomTracking.Text = settings.CustomTrackingScript;
            txtFromName.Text = settings.FromName;
            txtFromAddress.Text = settings.FromAddress;
            txtReplyToAddress.Text = settings.ReplyToAddress;
        }

        /// <summary>
        /// Saves the settings (the provider encrypts the credentials), then gets an OAuth token with them and shows the result
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected void Save_Click(object sender, EventArgs e)
        {
            var settings = CurrentProvider.Settings as SilverpopSettings ?? new SilverpopSettings();
            settings.EngagePodNumber = txtPodNumber.Text.Trim();
            settings.ClientId = txtClientId.Text.Trim();
            settings.ClientSecret = txtClientSecret.Text.Trim();
            settings.OAuthRefreshToken = txtRefreshToken.Text.Trim();
            // Parses the enum name that OnPreRender stored as the item value.
            settings.SelectedScriptOption = (ScriptOption)Enum.Parse(typeof(ScriptOption), rblScriptOption.SelectedValue);
            settings.CustomTrackingScript = txtCustomTracking.Text.Trim();
            settings.FromName = txtFromName.Text.Trim();
            settings.FromAddress = txtFromAddress.Text.Trim();
            settings.ReplyToAddress = txtReplyToAddress.Text.Trim();

            _logger.Debug("Save Silverpop settings ({0}) from UI to DDS", settings.Id);
            // Saving comes before the login, and the login result only changes the message, so the
            // settings stay stored even when the login fails.
            CurrentProvider.SaveSettings(settings);

            // OAuthLogin is called on the concrete AuthenticationService, so the cast holds only
            // while the provider's service is of that type.
            var result = ((AuthenticationService)CurrentProvider.Services.AuthenticationService).OAuthLogin();
            pStatusMessage.Visible = true;
            // An empty token content is taken as failure, and the response's error message is
            // appended to the translated text.
            if (string.IsNullOrEmpty(result.Content))
            {
                _logger.Debug("Silverpop OAuth login failed: {0}", result.ErrorMessage);
                pStatusMessage.InnerText = Translate("/episerver/silverpop/admin/connectionerror") + " " + result.ErrorMessage;
                pStatusMessage.Attributes["class"] = "EP-systemMessage EP-systemMessage-Warning";
            }
            else
            {
                pStatusMessage.InnerText = Translate("/episerver/silverpop/admin/settingssaved");
                pStatusMessage.Attributes["class"] = "EP-systemMessage";
            }
        }

        #endregion
    }
}
