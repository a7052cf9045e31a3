using System;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;

using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using EPiServer.Shell.Modules;
using EPiServer.Web;
using EPiServer.Web.Routing;
using EPiServer.Framework.Configuration;
using EPiServer.Web.Mvc;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    [Obsolete("This class is included for backwards compatibility and will be removed in future versions.")]
    public class ModuleHelper
    {
        /// <summary>
        /// Contains the default module name
        /// </summary>
        public const string MODULENAME = "Episerver.Marketing.Connector.Silverpop";

        /// <summary>
        /// Constant for the public virtual path to the module's installation folder
        /// </summary>
        public const string PublicVirtualPath = "~/Episerver.Marketing.Connector.Silverpop";

        /// <summary>
        /// The URL is rebuilt on every invocation, not once at type load. Being a public field, the
        /// delegate can be reassigned by callers.
        /// </summary>
        public static Func<string> GetConnectorSettingsUrlString = () => 
        {
            var coreSiteUrl = UriSupport.ResolveUrlFromUIBySettings("Admin/");
            var customDefaultPageUrl = ModuleHelper.ToResource("Views/Admin/Settings.aspx");
            // The settings page's module URL is passed as the customdefaultpage query value on the
            // admin URL.
            return UriSupport.AddQueryString(coreSiteUrl, "customdefaultpage", customDefaultPageUrl);
        };

        /// <summary>
        /// Gets the working URL used to build additional URLs
        /// </summary>
        public static string MyModulePath
        {
            // An empty virtual path yields the module's root resource URL.
            get { return Paths.ToResource(typeof(ModuleHelper), string.Empty); }
        }

        /// <summary>
        /// Converts the virutal path to a URL that point to a file in the public accessible client resources folder
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        public static string ToClientResource(string virtualPath)
        {
            return Paths.ToClientResource(typeof(ModuleHelper), virtualPath);
        }

        /// <summary>
        /// Converts a virtual path to the corresponding URL pointing at the module installation folder
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        public static string ToResource(string virtualPath)
        {
            return Paths.ToResource(typeof(ModuleHelper), virtualPath);
        }
        public static string ToResource(Type type, string virtualPath)
        {
            return Paths.ToResource(type, virtualPath);
        }

        /// <summary>
        /// Converts the virtual path to the physical path with the /modules/ replacement
        /// </summary>
        /// <param name="virtualpath"></param>
        /// <returns></returns>
        public static string ToPhysicalVPP(string virtualpath)
        {
            // get a physical file system folder based on where the module was installed
            // get the string path based on the section in web.config
            EPiServerFrameworkSection frameworkSection = EPiServerFrameworkSection.Instance;
            // ProtectedModules takes precedence when both providers are configured.
            // ProtectedAddons is used only when ProtectedModules is absent.
            var providerSettingsElement = frameworkSection.VirtualPathProviders["ProtectedModules"] != null
                ? frameworkSection.VirtualPathProviders["ProtectedModules"]
                : frameworkSection.VirtualPathProviders["ProtectedAddons"];
            // The configured physicalPath is joined to the application root and then to the
            // virtual path, and every forward slash becomes a backslash. For example, root
            // "C:\site\", physicalPath "modules" and "a/b.js" give "C:\site\modules\a\b.js".
            return string.Format(HttpRuntime.AppDomainAppPath +
                providerSettingsElement.Parameters["physicalPath"] + "\\{0}", virtualpath).Replace('/', '\\');
        }

        private static string ToPhysicalResource(string relativePath, string virtualPath)
        {
            // The protected root prefix is stripped from the module URL, so only the
            // module-relative part is appended under the physical provider folder.
            return ToPhysicalVPP(string.Format("{0}\\{1}", relativePath.Replace(Paths.ProtectedRootPath, ""), virtualPath).Replace('/', '\\'));
        }

        /// <summary>
        /// Converts the virtual path to the physical path
        /// </summary>
        /// <param name="virtualpath"></param>
        /// <returns></returns>
        public static string ToPhysicalVPPResource(string virtualpath)
        {
            return ToPhysicalResource(ToResource(string.Empty), virtualpath);
        }

        /// <summary>
        /// Resolves against the module that owns the given type rather than this assembly's module.
        /// </summary>
        public static string ToPhysicalVPPResource(Type type, string virtualpath)
        {
            return ToPhysicalResource(ToResource(type, string.Empty), virtualpath);
        }

        /// <summary>
        /// Converts the client virtual path to the physical path
        /// </summary>
        /// <param name="virtualpath"></param>
        /// <returns></returns>
        public static string ToPhysicalVPPClientResource(string virtualpath)
        {
            return ToPhysicalResource(ToClientResource(string.Empty), virtualpath);
        }

        /// <summary>
        /// Returns an instance of the episerver module status
        /// </summary>
        /// <returns></returns>
        public static ShellModule GetShellModule()
        {
            var moduleTable = ServiceLocator.Current.GetInstance<ModuleTable>();
            // The lookup is keyed on the assembly containing ModuleHelper, not on the caller's
            // assembly.
            return moduleTable.GetModuleOrDefault(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Finds the site URL
        /// </summary>
        /// <returns>A URL instance representing the base URL for a website </returns>
        public static Uri GetSiteUrl()
        {
            return SiteDefinition.Current.SiteUrl;
        }

        /// <summary>
        /// Determines the URL for the given page
        /// </summary>
        /// <param name="page">Page to get the URL for</param>
        /// <returns>A URL for the given page</returns>
        public static Uri GetPageExternalUrl(PageData page)
        {
            var urlResolver = ServiceLocator.Current.GetInstance<UrlResolver>();
            var siteDefinitionResolver = ServiceLocator.Current.GetInstance<SiteDefinitionResolver>();

            var url = urlResolver.GetUrl(page.ContentLink, page.Language.Name);

            var siteDefinition = siteDefinitionResolver.GetDefinitionForContent(page.ContentLink, true, true);
            // When the content's site has no SiteUrl, the current site's URL is used as the base
            // instead.
            if (siteDefinition.SiteUrl == null)
            {
                // Get default URL
                return new Uri(GetSiteUrl(), url);
            }

            // If the resolved URL is already absolute, the Uri constructor keeps it and ignores
            // the base.
            return new Uri(siteDefinition.SiteUrl, url);
        }

        /// <summary>
        /// Gets Original URL before reaching load balancer. Assumes a cloud server, which runs on port 80, with an load balancer that forwards to https port 443.  
        /// Load balancer must send 'X-Forwarded-Proto' in its request headers.
        /// </summary>
        /// <param name="request">The request context.</param>
        /// <returns>The original URL before issuing load balancer's forward request.</returns>
        public static Uri GetOriginalUrlBeforeLoadBalancer(HttpRequestBase request)
        {
            var original = new UriBuilder();

            // Get host header (a request without one, such as HTTP/1.0, has the URL's authority)
            string hostheader = request.Headers["Host"] ?? request.Url.Authority; // Example hostheader = "www.example.com:8080"

            // Split host header and port if either exist.
            if (hostheader.Contains(":"))
            {
                original.Host = hostheader.Split(':')[0];
                original.Port = Convert.ToInt32(hostheader.Split(':')[1]);
            }
            else
            {
                original.Host = hostheader;
                original.Port = -1; // -1 means nothing was specified.
            }     

            // Get request url. Use this to get the request's port. 
            // IF HTTPS is present and requestingPort is 80, request is being chanelled to the servers working port.
            UriBuilder requesting = new UriBuilder(request.Url);

            // If requesting is local meaning nothing, just return early.
            // Handle early in order to avoid: Loops, NULL object reference responses. Keep logic order.
            if (string.Equals(original.Host, "localhost", StringComparison.OrdinalIgnoreCase)
                || original.Host == "127.0.0.1")
            {
                // Local hosts get the request URL back as received, and X-Forwarded-Proto is never
                // consulted for them.
                return requesting.Uri;          
            }

            // Check protocol & set to HTTPS/443 if request is HTTPS. Else just set to HTTP/80. Easier to track changes.
            if (string.Equals(request.Headers["X-Forwarded-Proto"], "https", StringComparison.OrdinalIgnoreCase))
            {   
                // A port given in the Host header wins over the scheme default.
                // "shop.example.com:8443" keeps 8443, while a bare "shop.example.com" becomes 443.
                requesting.Port = (original.Port == -1) ? 443 : original.Port;
                requesting.Scheme = "https";
            }
            else
            {                
                // Without an https X-Forwarded-Proto value, the request is treated as plain HTTP,
                // so a bare host gets port 80.
                requesting.Port = (original.Port == -1) ? 80 : original.Port;
                requesting.Scheme = "http";
            }

            // Update UIBuilder host and return
            requesting.Host = original.Host;
            // Path and query come from request.Url unchanged. Only the scheme, host and port are
            // replaced.
            return requesting.Uri;
        }
    }
}
