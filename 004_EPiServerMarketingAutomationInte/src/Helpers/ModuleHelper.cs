using System;
using System.Configuration;
using System.Reflection;
using System.Web;
using EPiServer.Core;
using EPiServer.Framework.Configuration;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using EPiServer.Shell.Modules;
using EPiServer.Web;
using EPiServer.Web.Routing;
using EPiServer.Logging;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    /// <summary>
    /// Helper class for Module configuration and paths
    /// </summary>
    public class ModuleHelper
    {
        public const string MODULENAME = "EPiServer.ConnectForMarketingAutomation";
        public const string PublicVirtualPath = "~/" + ModuleHelper.MODULENAME;

        /// <summary>
        /// A public static delegate, so the settings URL can be replaced. It opens the admin area
        /// with customdefaultpage set to the module's Settings.aspx.
        /// </summary>
        public static Func<string> GetConnectorSettingsUrlString = () =>
        {
            var adminPath = UriSupport.ResolveUrlFromUIBySettings("Admin/");
            var resourcePath = ModuleHelper.ToResource("Views/Admin/Settings.aspx");
            var url = UriSupport.AddQueryString(adminPath, "customdefaultpage", resourcePath);
            return url;
        };

        /// <summary>
        /// The model path
        /// </summary>
        public static string MyModulePath
        {
            get { return Paths.ToResource(typeof(ModuleHelper), string.Empty); }
        }

        /// <summary>
        /// Resolves a clientside resource
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        public static string ToClientResource(string virtualPath)
        {
            return Paths.ToClientResource(typeof(ModuleHelper), virtualPath);
        }

        /// <summary>
        /// Resolves a resource path
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        public static string ToResource(string virtualPath)
        {
            return Paths.ToResource(typeof(ModuleHelper), virtualPath);
        }

        /// <summary>
        /// gets a  resource
        /// </summary>
        /// <param name="type"></param>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        public static string ToResource(Type type, string virtualPath)
        {
            return Paths.ToResource(type, virtualPath);
        }

        /// <summary>
        /// Gets the physical path to a VPP
        /// </summary>
        /// <param name="virtualpath"></param>
        /// <returns></returns>
        public static string ToPhysicalVPP(string virtualpath)
        {
            string result = string.Empty;

            EPiServerFrameworkSection epi = EPiServerFrameworkSection.Instance;
            // Prefers the "ProtectedModules" provider and falls back to "ProtectedAddons". If
            // neither exists, modulesProviderSettings is null and the next line throws.
            var modulesProviderSettings = epi.VirtualPathProviders["ProtectedModules"] != null ? epi.VirtualPathProviders["ProtectedModules"] : epi.VirtualPathProviders["ProtectedAddons"];
            var physicalPath = HttpRuntime.AppDomainAppPath + modulesProviderSettings.Parameters["physicalPath"] + "\\" + "{0}";
            // Slashes become backslashes first, then backslashes become the platform separator, so
            // mixed separators come out uniform.
            return String.Format(physicalPath, virtualpath).Replace('/', '\\').Replace('\\', System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Resolves a physical path for a resource path
        /// </summary>
        /// <param name="relativePath"></param>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        private static string ToPhysicalResource(string relativePath, string virtualPath)
        {
            // Removes the protected root prefix so only the module-relative part is joined onto
            // the physical path.
            return ToPhysicalVPP(String.Format("{0}\\{1}", relativePath.Replace(Paths.ProtectedRootPath, ""), virtualPath).Replace('/', '\\'));
        }

        public static string ToPhysicalVPPResource(string virtualpath)
        {
            return ToPhysicalResource(ToResource(""), virtualpath);
        }

        public static string ToPhysicalVPPResource(Type type, string virtualpath)
        {
            return ToPhysicalResource(ToResource(type, ""), virtualpath);
        }

        public static string ToPhysicalVPPClientResource(string virtualpath)
        {
            return ToPhysicalResource(ToClientResource(""), virtualpath);
        }

        public static ShellModule GetShellModule()
        {
            return ServiceLocator.Current.GetInstance<ModuleTable>().GetModuleOrDefault(Assembly.GetExecutingAssembly());
        }

        public static Uri GetSiteUrl()
        {
            return SiteDefinition.Current.SiteUrl;
        }

        public static Uri GetPageExternalUrl(PageData page)
        {
            UrlResolver urlResolver = ServiceLocator.Current.GetInstance<UrlResolver>();
            SiteDefinitionResolver siteDefinitionResolver = ServiceLocator.Current.GetInstance<SiteDefinitionResolver>();
            string pageUrl = urlResolver.GetUrl(page.ContentLink, page.Language.Name);
            SiteDefinition pageSiteDefinition = siteDefinitionResolver.GetDefinitionForContent(page.ContentLink, true, true);

            if (pageSiteDefinition.SiteUrl == null)
            {
                // When the page's own site definition has no URL, the current site's URL is the
                // base.
                return new Uri(GetSiteUrl(), pageUrl);
            }
            return new Uri(pageSiteDefinition.SiteUrl, pageUrl);
        }


        /// <summary>
        /// Get the original URI for the specified HttpRequest, factoring in the Host header
        /// and the X-Forwarded-Proto header added by load balancers, proxies, etc.  The Host header
        /// may have a port, just host name or host name with FQDN.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Uri with actual requested URL</returns>
        public static Uri GetOriginalUrlBeforeLoadBalancer(HttpRequestBase request)
        {
            // Port -1 on a UriBuilder means the scheme's default port.
            UriBuilder origHost = new UriBuilder();

            //Read the host and optional port from the Host header of the request (without one, from the URL's authority).
            string hostHeader = request.Headers["Host"] ?? request.Url.Authority;
            if (hostHeader.Contains(":"))
            {
                origHost.Host = hostHeader.Split(':')[0];
                // Only the text after the first colon is parsed, and a non-numeric port throws
                // FormatException.
                origHost.Port = Convert.ToInt32(hostHeader.Split(':')[1]);
            }
            else
            {
                origHost.Host = hostHeader;
                origHost.Port = -1;
            }
            
           

            // Now check the PROTOCOL forward header entry.  If Forward Proto is https, ensure we get set to use port 443,
            // otherwise it defaults to 80.  If they sent a port number with the host, accept that
            // port number on top of the protocol setting.
            UriBuilder origUri = new UriBuilder(request.Url);
            if (string.Equals(origHost.Host, "localhost", StringComparison.OrdinalIgnoreCase) || origHost.Host == "127.0.0.1")
            {
                return origUri.Uri;
            }

            if (string.Equals(request.Headers["X-Forwarded-Proto"], "https", StringComparison.OrdinalIgnoreCase))
            {
                // A port given in the Host header wins over the scheme default. Example: Host
                // "example.org" with X-Forwarded-Proto "https" gives port 443, which Uri then
                // omits as the default.
                origUri.Port = origHost.Port == -1 ? 443 : origHost.Port;
                origUri.Scheme = "https";
            }
            else
            {
                // Any other or missing X-Forwarded-Proto value is treated as http.
                origUri.Port = origHost.Port == -1 ? 80 : origHost.Port;
                origUri.Scheme = "http";
            }
            origUri.Host = origHost.Host;
            return origUri.Uri;
        }

    }
}
