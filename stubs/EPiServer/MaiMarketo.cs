// Stand-in for Episerver CMS 11: the APIs that part 005 (MAI Marketo provider) calls and no other part does.
// StructureMap service location (EPiServer.ServiceLocation.StructureMap): the StructureMap() view of the container that
// MarketoProvider.Init configures; the container here is Microsoft.Extensions.DependencyInjection, so each default that
// is configured in StructureMap is registered there. ServiceAccessor<T>, resolved by the service locator as the CMS does.
// IInitializableHttpModule, and the WebForms admin controls (UserControlBase, RefreshFrame, TabStrip, Tab).
using System;
using System.Linq;
using System.Web;
using Microsoft.Extensions.DependencyInjection;
using StructureMap;

namespace EPiServer.ServiceLocation
{
    /// <summary>Gets the current instance of a service when called.</summary>
    public delegate T ServiceAccessor<out T>();

    public static class StructureMapServiceConfigurationContextExtensions
    {
        /// <summary>Gets the container being configured, as StructureMap configures it.</summary>
        public static StructureMapConfiguration StructureMap(this ServiceConfigurationContext context) => new StructureMapConfiguration(context.Services);
    }

    /// <summary>A StructureMap container whose configured defaults are registered in the site's services.</summary>
    public class StructureMapConfiguration : Container
    {
        private readonly IServiceCollection _services;

        public StructureMapConfiguration(IServiceCollection services) { _services = services; }

        /// <summary>Configures the container and registers each plugin type it now has a default for, transient as in StructureMap.</summary>
        public new void Configure(Action<ConfigurationExpression> configure)
        {
            var before = Model.PluginTypes.Select(p => p.PluginType).ToList();
            base.Configure(configure);
            foreach (var family in Model.PluginTypes.Where(p => !before.Contains(p.PluginType) && p.Default?.ReturnedType != null))
                _services.AddTransient(family.PluginType, family.Default.ReturnedType);
        }
    }
}

namespace EPiServer.Framework.Initialization
{
    /// <summary>A module that also hooks the events of the web application.</summary>
    public interface IInitializableHttpModule : EPiServer.Framework.IInitializableModule
    {
        void InitializeHttpEvents(HttpApplication application);
    }
}

namespace EPiServer
{
    /// <summary>The base of the CMS's user controls, with the localized strings.</summary>
    public class UserControlBase : System.Web.UI.UserControl
    {
        protected string Translate(string key) => EPiServer.Framework.Localization.LocalizationService.Current.GetString(key);
    }
}

namespace EPiServer.UI.WebControls
{
    /// <summary>Reloads the admin's other frames when the page asks it to; nothing to reload outside the admin UI.</summary>
    public class RefreshFrame : System.Web.UI.Control { }

    /// <summary>The admin's tab strip and its tabs (the tabs are its child controls in the markup).</summary>
    [System.Web.UI.ParseChildren(false)]
    public class TabStrip : System.Web.UI.WebControls.WebControl { }

    public class Tab : System.Web.UI.WebControls.WebControl
    {
        public string Text { get; set; }
    }
}
