/*
 * Publishes an Episerver mailing page to Silverpop Engage as a mailing template and holds the HTML
 * and HTTP helpers that publishing needs. SendMailingTemplate finds the page's connector through
 * GetSilverpopConnector, downloads the rendered page and runs it through RewriteUrlsToAbsolute,
 * which adds click tracking through AddEngageClickTracking. It then saves the template with the
 * page's links as click-throughs and writes the returned template id back to the page. The static
 * publish timestamp is shared by every caller and guarded by the lock object; it throttles
 * publishing to one template per interval unless sending is forced.
 */
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings;
using EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Silverpop;
using Episerver.Marketing.Connector.Silverpop.APIs.Handlers;
using Episerver.Marketing.Connector.Silverpop.Enums;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Helpers
{
    public static class SilverpopHelper
    {
        /// <summary>
        /// Measured in minutes and added to the last publish time before that time is compared with
        /// UtcNow.
        /// </summary>
        private const int SendMailingMinInterval = 1;
        private static readonly ILogger _logger = LogManager.GetLogger(typeof(SilverpopHelper));
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Starts at MinValue so the first publish after start-up is never throttled.
        /// </summary>
        private static DateTime _lastTimePublishMailingTemplate = DateTime.MinValue;

        public static string AddEngageClickTracking(string htmlBody, string eventCode)
        {
            // Only the exact, case-sensitive text "<a " matches, so "<A " or "<a" followed by a
            // line break is left alone. With "SPCLICK", <a href="x"> becomes <a xt="SPCLICK"
            // href="x">.
            return htmlBody.Replace("<a ", String.Format("<a xt=\"{0}\" ", eventCode));
        }

        public static string RewriteUrlsToAbsolute(PageData page, string input)
        {
            var siteDefinitionResolver = ServiceLocator.Current.GetInstance<SiteDefinitionResolver>();
            SiteDefinition definitionForContent = siteDefinitionResolver.GetDefinitionForContent(page.ContentLink, true, true);
            // Falls back to the module's site URL when the site definition has no SiteUrl.
            Uri baseUrl = definitionForContent.SiteUrl ?? ModuleHelper.GetSiteUrl();
            var result = input;

            // add Silverpop click tracking
            result = AddEngageClickTracking(result, "SPCLICK");

            // Modify <img> and <a href> addredd to full url
            result = Regex.Replace(result, "<img(.*?)src=\"/(?!/)", "<img$1src=\"" + baseUrl, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            result = Regex.Replace(result, "<a(.*?)href=\"/(?!/)", "<a$1href=\"" + baseUrl, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return result;
        }

        /// <summary>
        /// POSTs the content to the url, with the access token as bearer token when there is one.
        /// </summary>
        public static ApiCallWebResponse MakeHttpWebRequest(string url, string content, string accessToken, string contentType)
        {
            var request = WebRequest.Create(url);
            String resContent = String.Empty;
            HttpStatusCode statusCode = 0;

            if (!String.IsNullOrWhiteSpace(accessToken))
            {
                request.Headers["Authorization"] = "Bearer " + accessToken;
            }

            // Encodes first so that ContentLength counts bytes, not characters; "é" is two UTF-8
            // bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            request.Method = "POST";
            // Uses XML as the default when the caller passes a null or empty content type.
            request.ContentType = String.IsNullOrEmpty(contentType) ? "text/xml;charset=utf-8" : contentType;
            request.ContentLength = bytes.Length;
            _logger.Debug($"MakeHttpWebRequest: url: {url} - accessToken: {(String.IsNullOrWhiteSpace(accessToken) ? "none" : "***")} - contentType: {contentType}");
            try
            {
                using (Stream os = request.GetRequestStream())
                {
                    os.Write(bytes, 0, bytes.Length); //Push it out there
                }

                // GetResponse throws a WebException for error status codes, so those responses
                // reach the catch block instead of this one.
                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                using (var sr = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                {
                    statusCode = httpResponse.StatusCode;
                    resContent = sr.ReadToEnd();
                }
            }
            catch (WebException exc)
            {
                // log error
                _logger.Error("Failed to get request stream", exc);

                // When the server sent an error response, its body becomes ErrorMessage and its
                // status code is kept. Content is empty in both failure results.
                if (exc.Response != null)
                {
                    var webResponse = (HttpWebResponse)exc.Response;
                    statusCode = webResponse.StatusCode;
                    string responseString;
                    using (var reader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        responseString = reader.ReadToEnd();
                    }

                    _logger.Error($"StatusCode={statusCode}. {responseString}");
                    return new ApiCallWebResponse
                    {
                        Content = String.Empty,
                        Exception = exc,
                        ErrorMessage = responseString,
                        StatusCode = statusCode
                    };
                }
                // With no response, such as on a connection failure, the status code is not set.
                // Exceptions other than WebException propagate to the caller.
                return new ApiCallWebResponse { Content = String.Empty, Exception = exc, ErrorMessage = exc.Message };
            }

            return new ApiCallWebResponse
            {
                StatusCode = statusCode,
                Content = resContent
            };
        }

        /// <summary>
        /// Gets the active Silverpop connector the mailing page names, or the first one when it names none.
        /// </summary>
        public static SilverpopConnector GetSilverpopConnector(SilverpopMailingPageBase mailingPage)
        {
            var connectors = ServiceLocator.Current.GetInstance<IMarketingConnectorManager>().GetActiveConnectors().OfType<SilverpopConnector>().ToList();
            // An empty instance name picks the first active Silverpop connector. Otherwise the
            // name must match exactly and case-sensitively; when nothing matches, the result is
            // null.
            return string.IsNullOrEmpty(mailingPage.ConnectorInstanceName)
                ? connectors.FirstOrDefault()
                : connectors.FirstOrDefault(connector => connector.Name == mailingPage.ConnectorInstanceName);
        }

        /// <summary>
        /// Sends the rendered mailing page to Silverpop as a mailing template and writes the template's id back to the page.
        /// </summary>
        public static bool SendMailingTemplate(SilverpopMailingPageBase mailingPage, bool forceToSend)
        {
            // Holding the lock across all network calls makes the timestamp check and update
            // atomic, so concurrent publishes wait for each other.
            lock (_lockObject)
            {
                // New rules according to Engage Campaigns team: one session can send maximum 1 mailingTemplate to Silverpop 
                // this cannot be controlled in most-cases, anyway we should make sure that the minimum interval is equivalent to 1 minute 
                if (!forceToSend && _lastTimePublishMailingTemplate.AddMinutes(SendMailingMinInterval) > DateTime.UtcNow)
                {
                    // For example, after a publish at 10:00:30, a call at 10:01:10 returns false,
                    // because 10:01:30 is later than the current time.
                    return false;
                }

                // page does not have available properties      
                var connector = mailingPage == null ? null : GetSilverpopConnector(mailingPage);
                if (connector == null)
                {
                    _logger.Debug($"The mailing page is null or names no active Silverpop connector");
                    return false;
                }

                var mailingService = connector.GetMailingService();

                int mailingID = 0;
                if (mailingPage.MailingTemplateID != 0)
                {
                    var mailingDetail = mailingService.GetMailingTemplate(mailingPage.MailingTemplateID);
                    // The page's template id is kept only when Engage still returns that template;
                    // otherwise 0 is used, as for a page that never had a template.
                    mailingID = mailingDetail == null ? 0 : mailingPage.MailingTemplateID;
                    _logger.Debug($"Now we have working mailingID:{mailingID}");
                }

                // When parsing fails, the source id is 0 and the encoding is the enum's default
                // value.
                Int32.TryParse(mailingPage.ProfileSource, out int sourceID);
                Enum.TryParse(mailingPage.MessageEncoding, out MailingEncoding mailingEncoding);

                using (WebClient webClient = new WebClient())
                {
                    var url = ModuleHelper.GetPageExternalUrl(mailingPage);
                    // The page must be reachable over HTTP from the server; a download failure
                    // throws out of this method.
                    var html = webClient.DownloadString(url);
                    html = RewriteUrlsToAbsolute(mailingPage, html);

                    // The HTMLBody fallback has not passed through RewriteUrlsToAbsolute.
                    var htmlContent = string.IsNullOrEmpty(html) ? mailingPage.HTMLBody.ToHtmlString() : html;
                    // Takes absolute http and https links with their inner text stripped of tags,
                    // then keeps the first link for each URL. Links to one URL named "Buy" and
                    // "<b>Buy now</b>" yield a single click-through named "Buy". The query is lazy
                    // and is evaluated when SaveMailingTemplate enumerates it.
                    var clickThroughs = Regex.Matches(htmlContent, "<a[^>]*href=\"(http[^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Cast<Match>()
                        .Select(link => new ClickThrough { Url = link.Groups[1].Value, Name = Regex.Replace(link.Groups[2].Value, "<[^>]*>", "").Trim(), Type = ClickThroughType.RegularClickThrough })
                        .GroupBy(clickThrough => clickThrough.Url).Select(links => links.First());
                    _logger.Debug($"Using webClient to fetch MailingTemplate HTML from url: {url}. Save mailing template from Page:{mailingPage.PageName} to Silverpop");

                    mailingID = mailingService.SaveMailingTemplate(mailingID,
                        mailingPage.PageName,
                        sourceID,
                        mailingPage.Subject,
                        mailingPage.FromName,
                        mailingPage.FromAddress,
                        mailingPage.ReplyTo,
                        Visibility.Shared,
                        mailingEncoding,
                        TrackingLevel.Unique,
                        mailingPage.CRMEnabled,
                        htmlContent,
                        mailingPage.TextBody,
                        string.Empty,
                        clickThroughs);

                    // Page is Published at the same time we try to Publish (set TemplateID to CMS data)
                    if (mailingID != mailingPage.MailingTemplateID)
                    {
                        // The page is written only when the template id changed, so a republish
                        // that keeps its id saves nothing.
                        var repo = ServiceLocator.Current.GetInstance<IContentRepository>();
                        var mailingPageToSet = mailingPage.CreateWritableClone() as SilverpopMailingPageBase;// need to create writable page, otherwise the Date will be set automatically, which result in an error
                        mailingPageToSet.MailingTemplateID = mailingID;
                        // don't have to publish here, because the page version already has Status Published at this time
                        repo.Save(mailingPageToSet, SaveAction.Save | SaveAction.ForceCurrentVersion, EPiServer.Security.AccessLevel.NoAccess);
                    }

                    // The timestamp is set only after a successful save, so a failed or skipped
                    // publish never throttles the next attempt.
                    _lastTimePublishMailingTemplate = DateTime.UtcNow;
                    return true;
                }
            }
        }
    }
}
