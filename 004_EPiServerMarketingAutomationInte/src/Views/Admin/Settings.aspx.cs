using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.PlugIn;
using EPiServer.Shell.WebForms;

namespace EPiServer.MarketingAutomationIntegration.Views.Admin
{
    /// <summary>
    /// Marketing Automation Integration admin page: the settings control of the active provider.
    /// </summary>
    [GuiPlugIn(Area = PlugInArea.AdminMenu,
        LanguagePath = "/episerver/mai/admin",
        UrlFromModuleFolder = "Views/Admin/Settings.aspx")]
    public class Settings : WebFormsBase
    {
        protected PlaceHolder phSettings;

        /// <summary>
        /// Loads the provider's settings control early, so that its own events (save, test) run on a post back.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            var provider = WorkingContext.Current == null ? null : WorkingContext.Current.ActiveProvider;
            phSettings.Controls.Add(provider == null
                ? new LiteralControl(Translate("/episerver/mai/admin/noprovider"))
                : LoadControl(provider.GetSettingsControlPath()));
        }
    }
}
