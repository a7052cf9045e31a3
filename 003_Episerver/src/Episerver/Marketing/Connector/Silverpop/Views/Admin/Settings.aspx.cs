using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.PlugIn;
using EPiServer.Security;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.UI;

namespace Episerver.Marketing.Connector.Silverpop.Views.Admin
{
    /// <summary>
    /// gui plug-in for the marketing connector.
    /// </summary>
    [GuiPlugIn(DisplayName = "Silverpop Connector", Area = PlugInArea.AdminConfigMenu,
        UrlFromModuleFolder = "Views/Admin/Settings.aspx", LanguagePath = "/episerver/silverpop/admin")]
    public class Settings : MarketingConnectorWebFormBase<SettingsControl, SilverpopConnector>
    {
    }
}
