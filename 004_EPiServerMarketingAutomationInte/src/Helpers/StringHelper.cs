using System;
using System.Text.RegularExpressions;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class StringHelper
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Checks that the value has the form of an e-mail address.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && EmailPattern.IsMatch(email.Trim());
        }

        /// <summary>
        /// Gets the scheme, host and port of a URL, without its path (e.g. the REST endpoint "https://host/rest" gives "https://host").
        /// </summary>
        public static string GetBaseUrl(string url)
        {
            return new Uri(url).GetLeftPart(UriPartial.Authority);
        }
    }
}
