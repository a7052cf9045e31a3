// The CMS 12 site: stands in for Episerver CMS 12 as the host of the connector add-ons (001-003).
// It loads the add-ons, runs the initialization engine and the schema updaters, serves the add-ons' MVC controllers
// under their module routes with their views, signs an administrator in, and does the CMS's part for the jobs
// (CmsController). Settings come from appsettings.json (or --key=value on the command line).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace CmsSite
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            UseSystemWebPaths();
            BuildWebHost(args).Run();
        }

        /// <summary>
        /// 003 holds the CMS 11 module of the Silverpop connector too; it registers a virtual path provider, which
        /// System.Web allows only in an application domain that has its paths, as a System.Web host sets them.
        /// </summary>
        public static void UseSystemWebPaths()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        public static IWebHost BuildWebHost(string[] args) =>
            WebHost.CreateDefaultBuilder(args)
                .UseContentRoot(FindContentRoot())
                .UseStartup<Startup>()
                .UseUrls("http://127.0.0.1:" + (new ConfigurationBuilder().AddCommandLine(args).Build()["port"] ?? "5000"))
                .Build();

        /// <summary>The site's folder (examples/CmsSite), where appsettings.json and the paths to the add-ons are read.</summary>
        public static string FindContentRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "CmsSite.csproj")))
                    return dir.FullName;
            return Directory.GetCurrentDirectory();
        }
    }

    public class Startup
    {
        /// <summary>The add-ons the site loads, as the CMS finds them in its bin folder.</summary>
        public static readonly Assembly[] AddOns =
        {
            typeof(Episerver.Marketing.Connector.Framework.MarketingConnectorInitialization).Assembly,
            typeof(Episerver.Marketing.Connector.Marketo.MarketoConnector).Assembly,
            typeof(Episerver.Marketing.Connector.Silverpop.SilverpopConnector).Assembly,
        };

        private readonly IConfiguration _configuration;
        private readonly IHostingEnvironment _environment;
        private InitializationEngine _engine;

        public Startup(IConfiguration configuration, IHostingEnvironment environment)
        {
            _configuration = configuration;
            _environment = environment;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            var mvc = services.AddMvc();
            foreach (var addOn in AddOns)
                mvc.AddApplicationPart(addOn);
            mvc.AddApplicationPart(typeof(Startup).Assembly);

            // the add-ons' views are found in their own folders, as the CMS finds them in the modules' folders
            var folders = _configuration.GetSection("AddOnFolders").GetChildren().Select(c => Path.GetFullPath(Path.Combine(_environment.ContentRootPath, c.Value)));
            services.Configure<RazorViewEngineOptions>(options =>
            {
                foreach (var folder in folders.Where(Directory.Exists))
                    options.FileProviders.Add(new PhysicalFileProvider(folder));
            });

            services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
                .AddCookie(options => options.LoginPath = "/cms/login");
            services.AddAuthorization(options =>
                options.AddPolicy("episerver:cmsadmin", policy => policy.RequireRole("Administrators", "WebAdmins")));

            services.AddCmsHost(_configuration);
            _engine = new InitializationEngine(AddOns);
            _engine.ConfigureServices(services);
            services.AddSingleton(_engine);
        }

        public void Configure(IApplicationBuilder app)
        {
            _engine.Initialize(app.ApplicationServices);
            SchemaUpdaterRunner.Run(app.ApplicationServices.GetServices<ISchemaUpdater>(), app.ApplicationServices.GetInstance<ConnectionStringOptions>());

            // a module's client resources are served from its folder, as the CMS serves them
            app.UseStaticFiles(new StaticFileOptions
            {
                RequestPath = "/EPiServer/Episerver.Marketing.Connector/ClientResources",
                FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(_environment.ContentRootPath, "../../001_EpiserverMarketing/ClientResources")))
            });
            app.UseAuthentication();
            app.UseMvc(routes =>
            {
                // an add-on's controllers answer under its module root, Paths.ToResource: /EPiServer/{module}/{controller}/{action}
                routes.MapRoute("modules", "EPiServer/{module}/{controller}/{action=Index}/{id?}");
                routes.MapRoute("cms", "{controller=Cms}/{action=Index}");
            });
        }
    }
}
