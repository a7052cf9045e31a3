/*
 * Admin user control for the Marketo provider settings. It works only while the active provider is
 * a MarketoProvider. On first load, pre-render copies the stored settings into the form. Saving
 * writes the trimmed form values back through the provider. It then tests the REST and SOAP
 * connections through the provider's authentication service and shows either the combined warnings
 * or a success message.
 */
using System;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.MarketingAutomationIntegration.Marketo.Services;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using System.Text;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin
{
    /// <summary>
    /// Defines the <see cref="Settings" />
    /// </summary>
    public partial class Settings : UserControlBase
    {
        #region logger

        private static readonly ILogger _logger = LogManager.GetLogger();

        #endregion

        #region dependencies

        private readonly AuthenticationService _authenticationService = new AuthenticationService();

        #endregion

        #region Result
        protected string ModuleHelpUrl
        {
            get
            {
                return "http://webhelp.vendor.example/addons/Marketo";
            }
        }
        protected MarketoProvider CurrentProvider
        {
            get
            {
                return WorkingContext.Current.ActiveProvider as MarketoProvider;
            }
        }


        #endregion Result

        #region Event handlers

        /// <summary>
        /// The OnPreRender
        /// </summary>
        /// <param name="e">The e<see cref="System.EventArgs"/></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // With no Marketo provider, no field is filled and the tracking-code block keeps its
            // markup style.
            if (CurrentProvider == null)
            {
                return;
            }

            var settings = CurrentProvider.Settings as MarketoSettings;

            // Fields are filled only on the first request. On postbacks the posted values stay, so
            // user edits are not overwritten by the stored ones.
            if (!IsPostBack)
            {
                cvTrackingCode.ErrorMessage = Translate("/episerver/marketo/admin/trackingcoderequirederrormessage");

                if (settings != null)
                {
                    txtEndpoint.Text = settings.RESTEndpointUrl;
                    txtClientId.Text = settings.RESTClientId;
                    txtClientSecret.Text = settings.RESTClientSecret;
                    txtTracking.Text = settings.WebTrackingCode;
                    txtUserId.Text = settings.SOAPUserId;
                    txtEncryptionKey.Text = settings.SOAPEncryptionKey;
                    txtEndpointUrl.Text = settings.SOAPEndpointUrl;
                    optUseTrackingCode.Checked = settings.UseTrackingCode;
                    // The two radio buttons are kept opposite, so exactly one tracking option is
                    // selected.
                    optNoTrackingCode.Checked = !optUseTrackingCode.Checked;
                }
            }

            // Visibility follows the saved UseTrackingCode value, not the radio buttons' current
            // state. The block is hidden when no settings are stored.
            divTrackingCode.Attributes["style"] = string.Format("display:{0}",
                settings != null && settings.UseTrackingCode ? "" : "none");
        }

        /// <summary>
        /// The ValidateTrackingCode
        /// </summary>
        /// <param name="source">The source<see cref="object"/></param>
        /// <param name="args">The args<see cref="ServerValidateEventArgs"/></param>
        protected void ValidateTrackingCode(object source, ServerValidateEventArgs args)
        {
            // When the no-tracking option is selected, args.IsValid is left at its default of
            // true, so an empty tracking code passes.
            if (optUseTrackingCode.Checked)
            {
                args.IsValid = !string.IsNullOrWhiteSpace(txtTracking.Text);
            }
        }

        /// <summary>
        /// The Save_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        protected void Save_Click(object sender, EventArgs e)
        {
            // With no stored MarketoSettings, a fresh object is filled and saved instead.
            var settings = CurrentProvider.Settings as MarketoSettings;
            if(settings == null)
            {
                settings = new MarketoSettings();
            }
            settings.RESTEndpointUrl = txtEndpoint.Text.Trim();
            settings.RESTClientId = txtClientId.Text.Trim();
            settings.RESTClientSecret = txtClientSecret.Text.Trim();
            settings.SOAPUserId = txtUserId.Text.Trim();
            settings.SOAPEncryptionKey = txtEncryptionKey.Text.Trim();
            settings.SOAPEndpointUrl = txtEndpointUrl.Text.Trim();
            settings.UseTrackingCode = optUseTrackingCode.Checked;

            // The tracking code is written only when tracking is on. Turning it off keeps the
            // previously stored code.
            if (settings.UseTrackingCode)
            {
                settings.WebTrackingCode = txtTracking.Text.Trim();
            }

            _logger.Debug("Save Marketo settings ({0}) from UI to DDS", settings.Id);

            // Settings are saved before the connection checks and the Page.IsValid check. They
            // persist even when a check fails.
            CurrentProvider.SaveSettings(settings);
            pStatusMessage.Style["display"] = "";
            pStatusMessage.Visible = true;

            var authService = CurrentProvider.Services.AuthenticationService as AuthenticationService;
            var endpointError = string.Empty;
            var serviceError = string.Empty;

            var msg = new StringBuilder();
            // Each check appends one line, which is empty on success. Because AppendLine ends
            // lines with Environment.NewLine, the Replace below turns every line break into a br
            // tag.
            msg.AppendLine(authService.RESTConnectionReady(ref endpointError) ? string.Empty : $"REST API error: {endpointError}");
            msg.AppendLine(authService.SOAPConnectionReady(ref serviceError) ? string.Empty : $"SOAP API error: {serviceError}");

            if (!Page.IsValid)
            {
                msg.AppendLine(Translate("/episerver/marketo/admin/trackingcoderequirederrormessage"));
            }

            // Trim drops only the blank lines at the ends. For example, a REST failure, a SOAP
            // success and an invalid page give "REST API error: x<br/><br/>" followed by the
            // tracking-code message.
            var validationMsg = msg.ToString().Trim().Replace(Environment.NewLine, "<br/>");
            // Any remaining text means at least one check failed, so the warning style is shown
            // instead of the success message.
            if (validationMsg.Length > 0)
            {
                _logger.Debug(validationMsg);
                pStatusMessage.InnerHtml = validationMsg;
                pStatusMessage.Attributes["class"] = "EP-systemMessage EP-systemMessage-Warning";
            }
            else
            {
                _logger.Debug("Save Marketo settings successfully.");
                pStatusMessage.InnerHtml = Translate("/episerver/marketo/admin/savesuccessfully");
                pStatusMessage.Attributes["class"] = "EP-systemMessage";
            }
        }

        #endregion
    }
}
