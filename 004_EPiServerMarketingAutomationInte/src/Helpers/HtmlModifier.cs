/*
 * Rewrites HTML strings for outgoing email. One method makes root-relative link and image paths
 * absolute, another wraps fragments in html, head and body tags, and a third gives each anchor tag
 * a name attribute, taken from its title or from a numbered default. An extension method reads the
 * body text of a WebException's response. Each method works only on its own arguments and keeps no
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using EPiServer.Logging;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class HtmlModifier
    {
        /// <summary>
        /// Convert URLs and Image sources from relative paths to absolute paths
        /// </summary>
        /// <param name="toExternalize"></param>
        /// <param name="siteUrl"></param>
        /// <returns></returns>
        public static string ExternalizeLinksAndImages(string toExternalize, string siteUrl)
        {
            // Only attributes written exactly as href="/ or src="/ are matched, and the leading
            // slash is replaced. siteUrl therefore needs its own trailing slash: with a siteUrl
            // ending in '/', href="/about" becomes href=" followed by siteUrl and about.
            return toExternalize.Replace("href=\"/", string.Format("href=\"{0}", siteUrl)).Replace("src=\"/", string.Format("src=\"{0}", siteUrl));
        }

        /// <summary>
        /// Check for HTML parts and add missing tags to make it a valid HTML
        /// </summary>
        /// <param name="htmlBody"></param>
        /// <returns></returns>
        public static string ConvertToHTMLEmail(string htmlBody)
        {
            //Add <body> 
            if (!htmlBody.Contains("</body>"))
            {
                // The checks look only for closing tags, and the wrapping builds outward. For
                // example, "<p>Hi</p>" becomes "<html><head></head><body><p>Hi</p></body></html>".
                htmlBody = String.Format("<body>{0}</body>", htmlBody);
            }

            //Add <head>
            if (!htmlBody.Contains("</head>"))
            {
                htmlBody = String.Format("<head></head>{0}", htmlBody);
            }

            //Add <html>
            if (!htmlBody.Contains("</html>"))
            {
                htmlBody = String.Format("<html>{0}</html>", htmlBody);
            }
            return htmlBody;
        }

        public static string SetLinkTitlesAsNames(string htmlBody)
        {
            // Maps each distinct original anchor tag text to its rewritten form. Repeats of the
            // same tag text keep the first rewrite, and every entry is substituted in one pass at
            // the end.
            Dictionary<string, string> linkNamesHTML = new Dictionary<string, string>();
            int strPos = 0;
            int linkCount = 0;
            while (strPos > -1)
            {
                strPos = htmlBody.IndexOf("<a", strPos);
                if (strPos > -1)
                {
                    //Get link HTML tag
                    int linkEnd = htmlBody.IndexOf(">", strPos);
                    // linkHTML runs from "<a" up to and including the first ">" after it.
                    string linkHTML = htmlBody.Substring(strPos, linkEnd - strPos + 1);

                    //No need to process link if it already contains name tag
                    if (linkHTML.IndexOf("name=") == -1)
                    {
                        int titleDoubleQuote = linkHTML.IndexOf("title=\"");
                        int titleSingleQuote = linkHTML.IndexOf("title='");

                        // unfortunately verifying which one of " or ' is neater/shorter solution
                        if (titleDoubleQuote > -1)
                        {
                            // Use link title as link name, set "s for title
                            int titleStart = linkHTML.IndexOf('"', titleDoubleQuote);
                            // The title is the text between the quote after title= and the next
                            // matching quote. For example, title="Home" gives Home, and "<a
                            // href=..." becomes "<a name="Home" href=...".
                            int titleEnd = linkHTML.IndexOf('"', titleStart + 1);
                            string title = linkHTML.Substring(titleStart + 1, titleEnd - titleStart - 1);
                            string newLinkHTML = linkHTML.Replace("<a ", String.Format("<a name=\"{0}\" ", title));

                            if (!linkNamesHTML.ContainsKey(linkHTML))
                            {
                                linkNamesHTML[linkHTML] = newLinkHTML;
                            }
                        }
                        // title uses 's
                        else if (titleSingleQuote > -1)
                        {
                            // Use link title as link name, set 's for title
                            int titleStart = linkHTML.IndexOf('\'', titleSingleQuote);
                            int titleEnd = linkHTML.IndexOf('\'', titleStart + 1);
                            string title = linkHTML.Substring(titleStart + 1, titleEnd - titleStart - 1);
                            string newLinkHTML = linkHTML.Replace("<a ", String.Format("<a name=\"{0}\" ", title));

                            if (!linkNamesHTML.ContainsKey(linkHTML))
                            {
                                linkNamesHTML[linkHTML] = newLinkHTML;
                            }
                        }
                        else
                        {
                            // Only anchors that have no title and no name take a number. The first
                            // of these becomes Link1 and the second Link2, no matter how many
                            // titled anchors come between them.
                            linkCount++;

                            //No title, use predefined name
                            string title = "Link" + linkCount;
                            string newLinkHTML = linkHTML.Replace("<a ", String.Format("<a name=\"{0}\" ", title));

                            if (!linkNamesHTML.ContainsKey(linkHTML))
                            {
                                linkNamesHTML[linkHTML] = newLinkHTML;
                            }
                        }
                    }
                    // Resuming the search at this tag's closing ">" moves past the tag, so the
                    // loop ends once IndexOf returns -1.
                    strPos = linkEnd;
                }
            }

            foreach (string key in linkNamesHTML.Keys)
            {
                // string.Replace rewrites every occurrence of the tag text, which is why each
                // distinct tag needs only one dictionary entry.
                htmlBody = htmlBody.Replace(key, linkNamesHTML[key]);
            }

            return htmlBody;
        }

        public static string GetWebExceptionResponseString(this WebException wex)
        {
            string webResponse = string.Empty;

            if (wex != null && wex.Response != null)
            {
                // Returns the error response body as text, or an empty string when wex or its
                // Response is null. The response and its reader are disposed after reading.
                using (HttpWebResponse errorResponse = (HttpWebResponse)wex.Response)
                {
                    using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        webResponse = reader.ReadToEnd();
                    }
                }
            }

            return webResponse;
        }
    }
}
