/*
 * Reads and writes a named tracking cookie on the current HTTP request. Outside a request neither
 * method has any effect: reading returns null and writing is skipped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Implementation
{
    [ExcludeFromCodeCoverage]
    public class Utilities
    {
        /// <summary>
        /// Returns null both when the cookie is absent and when its value is empty, so callers
        /// handle a single case.
        /// </summary>
        public static string GetTrackingCookie(string cookieName)
        {
            if (HttpContext.Current == null ||
                HttpContext.Current.Request == null)
            {
                return null;
            }

            var trackingCookie = HttpContext.Current.Request.Cookies[cookieName];

            if (trackingCookie == null || string.IsNullOrEmpty(trackingCookie.Value))
            {
                return null;
            }

            return trackingCookie.Value;
        }

        /// <summary>
        /// Writes only when value is non-null and its string form is non-empty. A cookie already on
        /// the request is updated and set on the response; otherwise a new cookie is added. In both
        /// cases it expires one year from the server's local time.
        /// </summary>
        public static void UpsertTrackingCookie(string cookieName, object value)
        {
            if (HttpContext.Current != null &&
                    HttpContext.Current.Request != null &&
                    value != null &&
                    (!string.IsNullOrEmpty(value.ToString())
                ))
            {
                var trackingCookie = HttpContext.Current.Request.Cookies[cookieName];

                if (trackingCookie != null)
                {
                    //update existing cookie

                    trackingCookie.Value = value.ToString();
                    trackingCookie.Expires = DateTime.Now.AddYears(1);

                    HttpContext.Current.Response.Cookies.Set(trackingCookie);
                }
                else
                {
                    //add new cookie

                    trackingCookie = new HttpCookie(cookieName)
                    {
                        Value = value.ToString(),
                        //get 1-year expiration date for cookie
                        Expires = DateTime.Now.AddYears(1)
                    };

                    HttpContext.Current.Response.Cookies.Add(trackingCookie);
                }
            }
        }
    }
}
