using System.Web;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Helpers
{
    /// <summary>
    /// Reads the cookie of Engage's web tracking
    /// </summary>
    public static class CookieHelper
    {
        /// <summary>
        /// The cookie holding the visitor key Engage tracks the visitor by
        /// </summary>
        public const string COOKIE_TRACKING_NAME = "com.silverpop.iMAWebCookie";

        /// <summary>
        /// Gets the visitor key of the current visitor, or null when the visitor has none
        /// </summary>
        public static string GetCurrentVisitorKey()
        {
            var cookie = HttpContext.Current == null ? null : HttpContext.Current.Request.Cookies[COOKIE_TRACKING_NAME];
            return cookie == null || string.IsNullOrEmpty(cookie.Value) ? null : cookie.Value;
        }
    }
}
