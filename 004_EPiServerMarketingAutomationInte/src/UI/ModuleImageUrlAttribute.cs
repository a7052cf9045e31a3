/*
 * Points an image URL at a file inside this module's folder under the protected root path.
 */
using EPiServer.DataAnnotations;
using EPiServer.Shell;
using System.Web;

namespace EPiServer.MarketingAutomationIntegration.UI
{
    public class ModuleImageUrlAttribute : ImageUrlAttribute
    {
        /// <summary>
        /// Trimming leading slashes avoids a doubled slash, so "/a.png" becomes
        /// "&lt;root&gt;/EPiServer.ConnectForMarketingAutomation/a.png".
        /// </summary>
        public ModuleImageUrlAttribute(string path) : base(string.Format("{0}{1}/{2}", VirtualPathUtility.AppendTrailingSlash(Paths.ProtectedRootPath), "EPiServer.ConnectForMarketingAutomation", path.TrimStart('/'))) { }
    }
}
