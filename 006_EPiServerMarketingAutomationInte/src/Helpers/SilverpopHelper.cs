/*
 * Static helpers for sending mailing templates to Silverpop and calling its XML API. The HTML
 * methods add the xt click-tracking attribute to links, set link titles as names and turn
 * root-relative addresses into absolute ones. MakeHttpWebRequest posts a UTF-8 payload and reports
 * success or a WebException as an ApiCallWebResponse. DeserializeResponse maps a reply's RESULT
 * element onto a response type. SendMailingTemplate runs under a static lock and throttles on
 * SilverpopProvider.LastTimePublishMailingTemplate; it downloads the page's rendered HTML, saves
 * it through MailingService and writes any new template ID back to the page.
 */
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;
using EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings;
using EPiServer.MarketingAutomationIntegration.Silverpop.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.Implementation;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Helpers
{
    public static class SilverpopHelper
    {
        /// <summary>
        /// Measured in minutes; without forceToSend, a send is refused until this long after the
        /// last successful one.
        /// </summary>
        private const int SendMailingMinInterval = 1;
        private static readonly ILogger _logger = LogManager.GetLogger();
        /// <summary>
        /// Serializes all SendMailingTemplate calls in the process, network calls included, so the
        /// throttle check and the timestamp update cannot interleave.
        /// </summary>
        private static readonly object _lockObject = new object(); 
        /// <summary>
        /// A plain case-sensitive replacement: "&lt;a href=" with code SPCLICK becomes "&lt;a
        /// xt=\"SPCLICK\" href=", while "&lt;A " or "&lt;a" followed by a line break is left
        /// unchanged.
        /// </summary>
        public static string AddEngageClickTracking(string htmlBody, string eventCode)
        {
            return htmlBody.Replace("<a ", String.Format("<a xt=\"{0}\" ", eventCode));
        }

        /// <summary>
        /// Links and images are externalized against ModuleHelper's site URL first; then the
        /// tracking attribute, link names and HTML e-mail conversion are applied.
        /// </summary>
        public static string EngagifyBody(string htmlBody)
        {
            string newBody = htmlBody;

            // modify siteUrl and UrlBase
            newBody = HtmlModifier.ExternalizeLinksAndImages(newBody, ModuleHelper.GetSiteUrl().ToString());

            // add Silverpop click tracking
            newBody = AddEngageClickTracking(newBody, "SPCLICK");

            // set Link titles as names
            newBody = HtmlModifier.SetLinkTitlesAsNames(newBody);

            // convert to HTML e-mail
            newBody = HtmlModifier.ConvertToHTMLEmail(newBody);

            return newBody;
        }

        /// <summary>
        /// The base URL comes from the site definition of the page's content, with ModuleHelper's
        /// site URL as the fallback when that definition has no SiteUrl.
        /// </summary>
        public static string RewriteUrlsToAbsolute(PageData page, string input)
        {
            var siteDefinitionResolver = ServiceLocator.Current.GetInstance<SiteDefinitionResolver>();
            SiteDefinition definitionForContent = siteDefinitionResolver.GetDefinitionForContent(page.ContentLink, true, true);
            Uri baseUrl = definitionForContent.SiteUrl ?? ModuleHelper.GetSiteUrl();
            var result = input;

            // add Silverpop click tracking
            result = AddEngageClickTracking(result, "SPCLICK");

            // set Link titles as names
            result = HtmlModifier.SetLinkTitlesAsNames(result);

            // Modify <img> and <a href> addredd to full url
            result = Regex.Replace(result, "<img(.*?)src=\"/(?!/)", "<img$1src=\"" + baseUrl, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // The match consumes the leading slash, and the lookahead skips protocol-relative "//"
            // addresses. So href="/news/a" becomes the base URL followed by "news/a", and the base
            // URL must end with a slash for the path to join. The lazy (.*?) keeps earlier
            // attributes and does not cross a line break.
            result = Regex.Replace(result, "<a(.*?)href=\"/(?!/)", "<a$1href=\"" + baseUrl, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return result;
        }

        /// <summary>
        /// Only WebException is caught and turned into a returned result; other exception types
        /// propagate to the caller.
        /// </summary>
        public static ApiCallWebResponse MakeHttpWebRequest(string url, string content, string accessToken, string contentType)
        {
            var request = WebRequest.Create(url);
            String resContent = String.Empty;
            // Stays 0, which is not a real HTTP status, when no response arrives at all, such as
            // on a failed connection.
            HttpStatusCode statusCode = 0;

            if (!String.IsNullOrWhiteSpace(accessToken))
            {
                request.Headers["access_token"] = accessToken;
            }


            // ContentLength must be the UTF-8 byte count, not the character count: "é" is one
            // character but two bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            request.Method = "POST";
            request.ContentType = String.IsNullOrEmpty(contentType) ? "text/xml;charset=utf-8" : contentType;
            request.ContentLength = bytes.Length;
            _logger.Debug($"MakeHttpWebRequest: url: {url} - content: {content} - accessToken: {(String.IsNullOrWhiteSpace(accessToken) ? "none" : "***")} - contentType: {contentType}");
            try
            {
                using (Stream os = request.GetRequestStream())
                {
                    os.Write(bytes, 0, bytes.Length); //Push it out there
                }

                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    statusCode = httpResponse.StatusCode;
                    using (var resStream = httpResponse.GetResponseStream())
                    {
                        using (var sr = new StreamReader(resStream, Encoding.UTF8))
                        {
                            resContent = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (WebException exc)
            {
                // log error
                _logger.Error("Failed to get request stream", exc);

                // HTTP error statuses arrive as WebExceptions that carry a response. In that case
                // the status code and the response body text are returned, with empty Content.
                if (exc.Response != null)
                {
                    var webResponse = (HttpWebResponse)exc.Response;
                    statusCode = webResponse.StatusCode;
                    string responseString = HtmlModifier.GetWebExceptionResponseString(exc);

                    _logger.Error($"StatusCode={statusCode}. {responseString}");
                    return new ApiCallWebResponse
                    {
                        Content = String.Empty,
                        Exception = exc,
                        ErrorMessage = responseString,
                        StatusCode = statusCode
                    };
                }
                return new ApiCallWebResponse { Content = String.Empty, Exception = exc, ErrorMessage = exc.Message };
            }

            return new ApiCallWebResponse
            {
                StatusCode = statusCode,
                Content = resContent
            };

        }

        /// <summary>
        /// Takes the first RESULT element anywhere in the document, however deeply it is nested.
        /// With no RESULT element, the indexer yields null and OuterXml throws a
        /// NullReferenceException.
        /// </summary>
        public static T DeserializeResponse<T>(XmlDocument resDoc) where T : ResponseBase, new()
        {
            var resultNode = resDoc.GetElementsByTagName("RESULT")[0];
            return SerializationHelper.XML.Deserialize<T>(resultNode.OuterXml);
        }

        /// <summary>
        /// Returns false when throttled or when the page is null, and true once the template is
        /// saved; a failed download propagates as an exception.
        /// </summary>
        public static bool SendMailingTemplate(SilverpopMailingPageBase mailingPage, bool forceToSend)
        {

            lock (_lockObject)
            {

                // New rules according to Engage Campaigns team: one session can send maximum 1 mailingTemplate to Silverpop 
                // this cannot be controlled in most-cases, anyway we should make sure that the minimum interval is equivalent to 1 minute 
                if (!forceToSend && SilverpopProvider.LastTimePublishMailingTemplate.AddMinutes(SendMailingMinInterval) > DateTime.UtcNow)
                {
                    // Example: a last send at 10:00:30 UTC with the time now 10:01:10 gives
                    // 10:01:30 > 10:01:10, so false is returned. This check runs before the
                    // null-page test.
                    return false;
                }

                // page does not have available properties      
                if (mailingPage == null)
                {
                    _logger.Debug($"The mailing page is null");
                    return false;
                }


                var mailingService = ServiceLocator.Current.GetInstance<MailingService>();

                // Stays 0 when the page has no template ID or the service no longer returns its
                // stored template; otherwise it holds the stored ID.
                int mailingID = 0;
                if (mailingPage.MailingTemplateID == 0)
                {
                    _logger.Debug($@"When new page is created MailingTemplateID has value of 0
                but not in case of copyNpaste MailingTemplateID has value from the source page
                so that in Publishing above we force MailingTemplateID to 0
                no need to call API here, we definitely create a new template");
                }
                else
                {
                    var mailingDetail = mailingService.GetMailingTemplate(mailingPage.MailingTemplateID);
                    mailingID = mailingDetail == null ? 0 : mailingPage.MailingTemplateID;
                    _logger.Debug($"Now we have working mailingID:{mailingID}");
                }

                // Failed parses leave sourceID at 0 and mailingEncoding at the enum's default, and
                // the save goes ahead with those values.
                Int32.TryParse(mailingPage.ProfileSource, out int sourceID);
                Enum.TryParse(mailingPage.MessageEncoding, out MailingEncoding mailingEncoding);

                string htmlContent = string.Empty;


                using (WebClient webClient = new WebClient())
                {
                    var url = ModuleHelper.GetPageExternalUrl(mailingPage);
                    var html = webClient.DownloadString(url);
                    // When the download yields an empty string, the rewrite leaves it empty, so
                    // the page's HTMLBody is used instead.
                    html = RewriteUrlsToAbsolute(mailingPage, html);

                    htmlContent = string.IsNullOrEmpty(html) ? mailingPage.HTMLBody.ToHtmlString() : html;
                    _logger.Debug($"Using webClient to fetch MailingTemplate HTML from url: {url}. Save mailing template from Page:{mailingPage.PageName} to Silverpop");

                    // Shared visibility and Unique tracking are fixed for every template; the
                    // returned ID is compared below with the page's stored one.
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
                        EngagifyBody(""));
                    
                    // Page is Published at the same time we try to Publish (set TemplateID to CMS data)
                    // block insert this as the copy && paste and open in edit mode when lastsavedversion not to save data
                    if (mailingID != mailingPage.MailingTemplateID)
                    {
                        var repo = ServiceLocator.Current.GetInstance<IContentRepository>();
                        // Content loaded from the repository is read-only, so a writable clone is
                        // needed before MailingTemplateID can be set.
                        var mailingPageToSet = mailingPage.CreateWritableClone() as SilverpopMailingPageBase;// need to create writable page, otherwise the Date will be set automatically, which result in an error
                        mailingPageToSet.MailingTemplateID = mailingID;
                        // ForceCurrentVersion updates the already published version instead of
                        // creating a new draft, and AccessLevel.NoAccess means the save requires
                        // no access right.
                        _logger.Debug($"In case we create new mailingTemplate from scratch, we will have new MailingID:{mailingID}. Update it to the CMS page:{mailingPageToSet.Name} the page:{mailingID} is Published already, just save it and keep current version");
                        // don't have to publish here, because the page version already has Status Published at this time
                        repo.Save(mailingPageToSet, EPiServer.DataAccess.SaveAction.Save | EPiServer.DataAccess.SaveAction.ForceCurrentVersion, EPiServer.Security.AccessLevel.NoAccess);
                    }

                    // Set only after a completed save, so a call that throws earlier does not
                    // start a new throttle interval.
                    SilverpopProvider.LastTimePublishMailingTemplate = DateTime.UtcNow;
                    return true;
                }
            }

        }
    }
}
