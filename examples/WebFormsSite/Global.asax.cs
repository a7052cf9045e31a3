// The site's application (Global.asax): builds the container with the CMS's services and Web.config's settings, runs the
// initialization engine over the add-on set that Web.config's "AddOns" names, maps 004's controllers and the CMS's pages,
// hooks the modules' request events, and gives the signed-in administrator the CMS's admin roles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace WebFormsSite
{
    public class Global : HttpApplication
    {
        /// <summary>The roles the CMS gives its administrator (admin pages, visitor groups).</summary>
        public static readonly string[] AdminRoles = { "Administrators", "WebAdmins", "CmsAdmins", "VisitorGroupAdmins" };

        /// <summary>The command line's settings; they override Web.config's.</summary>
        public static Dictionary<string, string> Settings = new Dictionary<string, string>();

        public static InitializationEngine Engine { get; private set; }

        public static IServiceProvider Services { get; private set; }

        protected void Application_Start(object sender, EventArgs e)
        {
            var settings = System.Configuration.ConfigurationManager.AppSettings.AllKeys.ToDictionary(k => k, k => System.Configuration.ConfigurationManager.AppSettings[k]);
            foreach (System.Configuration.ConnectionStringSettings connection in System.Configuration.ConfigurationManager.ConnectionStrings)
                settings["ConnectionStrings:" + connection.Name] = connection.ConnectionString;
            foreach (var setting in Settings)
                settings[setting.Key] = setting.Value;
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            SiteDefinition.Current.SiteUrl = new Uri(configuration["SiteUrl"]);

            var services = new ServiceCollection();
            services.AddCmsHost(configuration);
            var addOns = configuration["AddOns." + configuration["AddOns"]] ?? throw new System.Configuration.ConfigurationErrorsException("No add-on set named " + configuration["AddOns"]);
            Engine = new InitializationEngine(addOns.Split(';').Select(Assembly.Load));
            Engine.ConfigureServices(services);
            Services = services.BuildServiceProvider();
            Engine.Initialize(Services);
            SchemaUpdaterRunner.Run(Services.GetServices<ISchemaUpdater>(), Services.GetInstance<ConnectionStringOptions>());

            // 004's controllers answer under its module root, as its scripts call them
            RouteTable.Routes.MapRoute("mai", "EPiServer/EPiServer.MarketingAutomationIntegration/{controller}/{action}");
            RouteTable.Routes.Add("cms", new Route("cms/{action}", new RouteValueDictionary { ["action"] = "menu" }, new CmsHandler()));
        }

        public override void Init()
        {
            base.Init();
            foreach (var module in Engine?.Modules.OfType<IInitializableHttpModule>() ?? Enumerable.Empty<IInitializableHttpModule>())
                module.InitializeHttpEvents(this);
            PostAuthenticateRequest += (sender, e) =>
            {
                if (Context.User != null && Context.User.Identity.IsAuthenticated)
                    Context.User = new GenericPrincipal(Context.User.Identity, AdminRoles);
            };
        }
    }
}
