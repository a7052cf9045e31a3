/*
 * Wraps the Marketo REST API: each public method checks its arguments, builds a request object and
 * hands it to one of two generic senders that issue the HTTP call, deserialize the JSON envelope
 * and return its result list. Every call carries a bearer token read from a runtime cache under a
 * fixed key, so instances that use the same cache share one token; when the cache is empty the
 * token comes from a client-credentials login. If the API reports an expired or invalid token, the
 * sender forces a fresh login and repeats the call once. Argument failures return null, transport
 * failures return an empty sequence, and API errors or warnings throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results;
using EPiServer.Logging;
using Newtonsoft.Json;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST
{
    /// <summary>
    /// REST Service class
    /// Reference link: http://developers.marketo.com/documentation/rest/
    /// </summary>
    public class RESTService
    {
        // The key name of cache - should not change in run-time
        private const string TokenCacheKey = "MA_API_OAUTH_TOKEN";
        /// <summary>
        /// Supplies the active provider; its Settings is re-read on each call to decide whether any
        /// request may be sent.
        /// </summary>
        private readonly IWorkingContext _workingContext;
        /// <summary>
        /// Taken once in the constructor; it holds the endpoint URL and client credentials used to
        /// build every request URL and the login body.
        /// </summary>
        private readonly MarketoSettings _settings;
        /// <summary>
        /// Deserializes the login response and every API response envelope; multipart folder values
        /// are serialized separately with Json.NET.
        /// </summary>
        private JavaScriptSerializer _serializer = new JavaScriptSerializer();
        private static readonly ILogger _logger = LogManager.GetLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="RESTService"/> class.
        /// </summary>
        public RESTService(IWorkingContext workingContext)
        {
            _workingContext = workingContext;
            // The cast yields null when the provider's settings are not MarketoSettings, and the
            // field is not refreshed if the provider changes later.
            _settings = workingContext.ActiveProvider.Settings as MarketoSettings;
        }

        #region helper

        /// <summary>
        /// Gets the OAuth token.
        /// </summary>
        /// <returns></returns>
        public virtual string GetOAuthToken(bool ignoreCache)
        {
            var errorMessage = string.Empty;
            // The error text is discarded here, so callers get only the token, or null when login
            // fails.
            return TryGetOAuthToken(ignoreCache, ref errorMessage);
        }

        /// <summary>
        /// Attempts to get oauth token
        /// </summary>
        public string TryGetOAuthToken(bool ignoreCache, ref string errorMessage)
        {
            // default expiration time for token is 3600s (1h)
            // we will renew it in a cache after (expire_time - 5 min), default is 55min
            var cache = new RuntimeCacheHelper();
            // Yields null when no token is cached yet or the previous entry has expired, which
            // forces the login branch below.
            var token = cache.Get<string>(TokenCacheKey);
            // ignoreCache is true only for the retry after the API rejects a token; a fresh login
            // then overwrites the cached entry.
            if (token == null || ignoreCache)
            {
                _logger.Information("Try to login to get OAuth response");
                // On failure, errorMessage receives the raw login response or the exception
                // message.
                var loginResult = TryOAuthLogin(ref errorMessage);
                // A login that reports no failure but returns a blank token is also treated as
                // failure, and nothing is cached.
                if (loginResult == null || string.IsNullOrWhiteSpace(loginResult.Access_Token))
                {
                    _logger.Error("Cannot get OAuth response, return null. Error: {0}", errorMessage);
                    return null;
                }

                //The exact number of seconds from when the token was issued until it expires. 
                //Example: "3599"
                //Always check the expires_in value from the Authentication endpoint to determine when to request a new token.
                //Should schedule 5 minutes earlier than expire time
                var seconds = loginResult.Expires_In > 300 ? loginResult.Expires_In - 300 : 10; // default to 10s
                // Example: Expires_In 3599 gives 3299 seconds, so the entry lasts about 54.98
                // minutes; Expires_In 200 falls back to 10 seconds.
                var expireDate = DateTime.Now;
                expireDate = expireDate.AddSeconds(seconds);
                // The span runs from the expiry back to a second reading of the clock, so it
                // equals the chosen seconds or is slightly shorter.
                var expireTime = expireDate - DateTime.Now;
                _logger.Debug("Insert Marketo access token into cache, expiration: {0}", expireTime);
                // The cache takes its lifetime in minutes, so the span is converted, e.g. 3299
                // seconds becomes about 54.98.
                cache.Insert(TokenCacheKey, loginResult.Access_Token, expireTime.TotalMinutes, null);
            }

            _logger.Information("Return access token");
            // Reading back from the cache lets the cached path and the fresh-login path return
            // through the same call.
            return cache.Get<string>(TokenCacheKey);
        } 

        #endregion

        #region Get Lead Methods

        /// <summary>
        /// Executes REST call for Get multiple leads By Id
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LeadResult> GetLeadById(long leadId)
        {
            // Zero and negative ids never reach the API; the caller gets null, not an empty
            // sequence.
            if (leadId <= 0)
            {
                return null;
            }
            // With no next-page token, every result the API sends comes back in a single call.
            var getLeadByIdRequest = new GetLeadByIdRequest(leadId);
            return SendRequest<GetLeadByIdRequest, LeadResult>(getLeadByIdRequest);
        }


        /// <summary>
        /// Executes REST call for Get multiple leads By Id
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LeadResult> GetMultipleLeadsByFilterType(string filterType, IEnumerable<string> filterValues,ref string nextPageToken, int batchSize = 0,
                                                                    IEnumerable<string> fields = null)
        {
            // filterValues is counted, so a lazy sequence is enumerated here and again when the
            // request is built.
            if (string.IsNullOrEmpty(filterType) || filterValues == null || filterValues.Count() == 0)
            {
                return null;
            }
            // The incoming nextPageToken selects the page to fetch; an empty one asks for the
            // first page.
            var getMultipleLeadsByFilterTypeRequest = new GetMultipleLeadsByFilterTypeRequest(filterType, filterValues, fields, nextPageToken, batchSize);
            // The token is overwritten with the response's token, which lets the caller loop until
            // the API stops returning one; on a transport or API failure it is left empty.
            return SendRequest<GetMultipleLeadsByFilterTypeRequest, LeadResult>(getMultipleLeadsByFilterTypeRequest, out nextPageToken);
        }

        /// <summary>
        /// Executes REST call for Get multiple leads By List Id
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LeadResult> GetMultipleLeadsByListId(int listId, ref string nextPageToken, int batchSize = 0,
                                                                    IEnumerable<string> fields = null)
        {
            if (listId <= 0)
            {
                return null;
            }

            // Paging works as in GetMultipleLeadsByFilterType: pass the returned token back to
            // fetch the next batch.
            var getMultipleLeadsByListIdRequest = new GetMultipleLeadsByListIdRequest(listId, fields, nextPageToken, batchSize);
            return SendRequest<GetMultipleLeadsByListIdRequest, LeadResult>(getMultipleLeadsByListIdRequest, out nextPageToken);
        }

        #endregion

        
        #region Describe

        /// <summary>
        /// Executes REST call for Describe
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DescribeResult> Describe()
        {
            // Takes no arguments, so there is no guard and the call always reaches the sender.
            var describeLeadRequest = new DescribeRequest();
            return SendRequest<DescribeRequest, DescribeResult>(describeLeadRequest);
        }
        #endregion

        #region Create or update a lead

        /// <summary>
        /// Create or update a Lead.
        /// http://developers.marketo.com/documentation/rest/list-query-params/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LeadResult> CreateOrUpdateLead(Dictionary<string, string> leadAttributes, string lookupField = "")
        {
            // The attributes are sent as a single lead; lookupField defaults to empty and the
            // third request argument is always empty here.
            if (leadAttributes == null || leadAttributes.Count() == 0)
            {
                _logger.Debug("The lead attributes is null or empty");
                return null;
            }

            // Input with no attributes returns null above without any HTTP call.
            var createOrUpdateLeadRequest = new CreateOrUpdateLeadRequest(leadAttributes, lookupField, "");
            return SendRequest<CreateOrUpdateLeadRequest, LeadResult>(createOrUpdateLeadRequest);
        }

        #endregion

        #region List

        /// <summary>
        /// Get a List by Id.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ListResult> GetListById(int listId)
        {
            if (listId <= 0)
            {
                return null;
            }
            var getListByIdRequest = new GetListByIdRequest(listId);
            return SendRequest<GetListByIdRequest, ListResult>(getListByIdRequest);
        }

        //Get Multiple Lists
        /// <summary>
        ///     Get a List by using various criteria as parameters
        /// </summary>
        /// <param name="listIds"></param>
        /// <param name="listNames"></param>
        /// <param name="programNames"></param>
        /// <param name="workspaceNames"></param>
        /// <param name="nextPageToken"></param>
        /// <param name="batchSize"></param>
        /// <returns></returns>
        public virtual IEnumerable<ListResult> GetMultipleLists(ref string nextPageToken, int batchSize = 0,
            IEnumerable<int> listIds = null,
            IEnumerable<string> listNames = null, IEnumerable<string> programNames = null,
            IEnumerable<string> workspaceNames = null)
        {
            // All filters are optional; no guard runs, so a call with none set is still sent.
            var getMultipleListsRequest =
                new GetMultipleListsRequest(listIds, listNames, programNames, workspaceNames, nextPageToken, batchSize);
            return SendRequest<GetMultipleListsRequest, ListResult>(getMultipleListsRequest,
                out nextPageToken);
        }

        /// <summary>
        /// Executes the REST API call to Add leads to a list
        /// http://developers.marketo.com/documentation/rest/add-leads-to-list/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ListOperationResult> AddLeadsToList(int listId, IEnumerable<long> leadIds)
        {
            // listId must be positive and leadIds non-empty; otherwise null is returned and only a
            // debug line is logged.
            if (listId <= 0 || leadIds == null || leadIds.Count() == 0)
            {
                _logger.Debug("The lead Ids is null or empty");
                return null;
            }
            var request = new AddLeadsToListRequest(listId, leadIds);
            return SendRequest<AddLeadsToListRequest, ListOperationResult>(request);
        }

        /// <summary>
        /// Executes the REST API call to Remove lead(s)
        /// http://developers.marketo.com/documentation/rest/remove-leads/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ListOperationResult> RemoveLeads(IEnumerable<long> leadIds)
        {
            // Removes the given leads themselves rather than their list membership; an empty id
            // set returns null without a call.
            if (leadIds == null || leadIds.Count() == 0)
            {
                _logger.Debug("Invalid arguments, leadIds is null or empty");
                return null;
            }
            var request = new RemoveLeadsRequest(leadIds);
            return SendRequest<RemoveLeadsRequest, ListOperationResult>(request);
        }

        /// <summary>
        /// Executes the REST API call to Remove lead(s) from a list
        /// http://developers.marketo.com/documentation/rest/remove-leads-from-list/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ListOperationResult> RemoveLeadsFromList(int listId, IEnumerable<long> leadIds)
        {
            // Validation mirrors AddLeadsToList; the log line includes the list id for tracing.
            if (listId <= 0 || leadIds == null || leadIds.Count() == 0)
            {
                _logger.Debug("Invalid arguments, ListId: {0} - leadIds is null or empty", listId);
                return null;
            }
            var request = new RemoveLeadsFromListRequest(listId, leadIds);
            return SendRequest<RemoveLeadsFromListRequest, ListOperationResult>(request);
        }

        /// <summary>
        /// Executes the REST API call to Check Membership in a list
        /// http://developers.marketo.com/documentation/rest/check-membership-in-list/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ListOperationResult> MemberOfList(int listId, IEnumerable<long> leadIds)
        {
            // Each returned result reports membership for one of the supplied leads, under the
            // same guards as the other list operations.
            if (listId <= 0 || leadIds == null || leadIds.Count() == 0)
            {
                _logger.Debug("Invalid arguments, ListId: {0} - leadIds is null or empty", listId);
                return null;
            }
            var request = new MemberOfListRequest(listId, leadIds);
            return SendRequest<MemberOfListRequest, ListOperationResult>(request);
        }
        #endregion

        #region Campaign

        /// <summary>
        /// Executes REST call to Get multiple campaigns
        /// Request campaign
        /// http://developers.marketo.com/documentation/rest/request-campaign/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CampaignResult> RequestCampaign(int campaignId, IEnumerable<int> leadIds, List<KeyValuePair<string, string>> tokens = null)
        {
            // No arguments are validated, so an empty or null leadIds is passed to the request
            // unchanged.
            var request = new CampaignRequest(campaignId, leadIds, tokens);
            return SendRequest<CampaignRequest, CampaignResult>(request);
        }

        /// <summary>
        /// Executes the REST call to Schedule campaign
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CampaignResult> ScheduleCampaign(int campaignId, DateTime? runAt, List<KeyValuePair<string, string>> tokens = null)
        {
            // runAt may be null; the request object decides how a missing run time is sent.
            var request = new ScheduleCampaignRequest(campaignId, runAt, tokens);
            return SendRequest<ScheduleCampaignRequest, CampaignResult>(request);
        }

        /// <summary>
        /// Gets multiple campaigns.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CampaignResult> GetMultipleCampaigns(ref string nextPageToken, int batchSize = 0, IEnumerable<int> campaignIdCollection = null,
                                                          IEnumerable<string> campaignNameCollection = null, IEnumerable<string> programNameCollection = null,
                                                          IEnumerable<string> workspaceNameCollection = null)
        {
            // Paging works through nextPageToken in the same way as the other multi-item queries.
            var request = new GetCampaignsRequest(campaignIdCollection, campaignNameCollection, programNameCollection, workspaceNameCollection, nextPageToken, batchSize);
            return SendRequest<GetCampaignsRequest, CampaignResult>(request, out nextPageToken);
        }

        /// <summary>
        /// Executes the REST call to Get campaign by ID
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CampaignResult> GetCampaignById(IEnumerable<int> campaignIdCollection = null)
        {
            // A null id collection is passed straight to the request without a guard.
            var request = new GetCampaignByIdRequest(campaignIdCollection);
            return SendRequest<GetCampaignByIdRequest, CampaignResult>(request);
        }

        #endregion

        #region EmailTemplate

        /// <summary>
        /// Executes REST call for Create EmailTemplate.
        /// http://developers.marketo.com/documentation/rest/create-email-template/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> CreateEmailTemplate(string name, string content, Dictionary<string,object> folder, string description = "")
        {
            // folder must not be null, since its Count is read directly; an empty folder map
            // returns null.
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(content) || folder.Count <= 0)
            {
                _logger.Debug("The name, content or folder attributes have not been set correctly");
                return null;
            }
            var createEmailTemplateRequest = new CreateEmailTemplateRequest(name, content, folder, description);
            // Uses the multipart sender because template content is uploaded as an HTML file part.
            return SendRequestMultipart<CreateEmailTemplateRequest, EmailTemplateResult>(createEmailTemplateRequest);
        }

        /// <summary>
        /// Executes REST call for Update EmailTemplate.
        /// http://developers.marketo.com/documentation/rest/update-email-template/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> UpdateEmailTemplate(int id, string name = "", string description = "")
        {
            // name and description default to empty, and the multipart writer leaves out any field
            // that is blank.
            if (id <= 0)
            {
                _logger.Debug("The id value provided is invalid");
                return null;
            }
            // The request carries no folder, so the multipart writer takes its update branch and
            // writes only non-blank fields.
            var updateEmailTemplateRequest = new UpdateEmailTemplateRequest(id, name, description);
            return SendRequestMultipart<UpdateEmailTemplateRequest, EmailTemplateResult>(updateEmailTemplateRequest);
        }

        /// <summary>
        /// Executes REST call for Update EmailTemplate by id.
        /// http://developers.marketo.com/documentation/rest/update-email-template-content/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> UpdateEmailTemplateContentById(int id, string content)
        {
            // Blank content is rejected here, before the multipart writer would skip the file
            // part.
            if (id <= 0 || string.IsNullOrWhiteSpace(content))
            {
                _logger.Debug("The id value or content provided is invalid");
                return null;
            }
            var updateEmailTemplateContentByIdRequest = new UpdateEmailTemplateContentByIdRequest(id, content);
            return SendRequestMultipart<UpdateEmailTemplateContentByIdRequest, EmailTemplateResult>(
                updateEmailTemplateContentByIdRequest);
        }

        /// <summary>
        /// Gets the Email template by Id.
        /// http://developers.marketo.com/documentation/rest/get-email-template-by-id/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> GetEmailTemplateById(int id)
        {
            if (id <= 0)
            {
                _logger.Debug("The id value provided is invalid");
                return null;
            }
            var getEmailTemplateByIdRequest = new GetEmailTemplateByIdRequest(id);
            return SendRequest<GetEmailTemplateByIdRequest, EmailTemplateResult>(getEmailTemplateByIdRequest);
        }

        /// <summary>
        /// Gets the Email template by name.
        /// http://developers.marketo.com/documentation/rest/get-email-template-by-name/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> GetEmailTemplateByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                _logger.Debug("The name is not provided");
                return null;
            }
            var getEmailTemplateByNameRequest = new GetEmailTemplateByNameRequest(name);
            return SendRequest<GetEmailTemplateByNameRequest, EmailTemplateResult>(getEmailTemplateByNameRequest);
        }

        /// <summary>
        /// Gets all Email Templates.
        /// http://developers.marketo.com/documentation/rest/get-email-templates/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> GetEmailTemplates(int maxReturn = 0)
        {
            // Values above 200 are rejected with null; zero (the default) and negative values are
            // passed to the request unchanged.
            if (maxReturn > 200)
            {
                _logger.Debug("maxReturn value cannot exceed 200");
                return null;
            }
            // The result holds at most one batch, since this call takes and returns no paging
            // token.
            var getEmailTemplatesRequest = new GetEmailTemplatesRequest(maxReturn);
            return SendRequest<GetEmailTemplatesRequest, EmailTemplateResult>(getEmailTemplatesRequest);
        }


        /// <summary>
        /// Gets the Email Template content by id.
        /// http://developers.marketo.com/documentation/rest/get-email-template-content-by-id/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> GetEmailTemplateContentById(int id)
        {
            if (id <= 0)
            {
                _logger.Debug("The id value provided is invalid");
                return null;
            }
            var getEmailTemplateContentByIdRequest = new GetEmailTemplateContentByIdRequest(id);
            return SendRequest<GetEmailTemplateContentByIdRequest, EmailTemplateResult>(getEmailTemplateContentByIdRequest);
        }


        /// <summary>
        /// Delete an Email template.
        /// http://developers.marketo.com/documentation/rest/delete-email-template/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EmailTemplateResult> DeleteEmailTemplateContentById(int id)
        {
            if (id <= 0)
            {
                _logger.Debug("The id value provided is invalid");
                return null;
            }
            // Despite the method name, the request built is the template delete, not a
            // content-only delete.
            var deleteEmailTemplateByIdRequest = new DeleteEmailTemplateByIdRequest(id);
            return SendRequest<DeleteEmailTemplateByIdRequest, EmailTemplateResult>(deleteEmailTemplateByIdRequest);
        }

        #endregion

        #region Folders

        /// <summary>
        /// Gets the folder by name.
        /// http://developers.marketo.com/documentation/rest/get-folder-by-name/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<FolderResult> GetFolderByName(string name)
        {
            // A blank or whitespace name returns null without any HTTP call.
            if (string.IsNullOrWhiteSpace(name))
            {
                _logger.Debug("The name of the folder is not provided");
                return null;
            }
            var getFolderByNameRequest = new GetFolderByNameRequest(name);
            return SendRequest<GetFolderByNameRequest, FolderResult>(getFolderByNameRequest);
        }

        /// <summary>
        /// Gets all Folders.
        /// http://developers.marketo.com/documentation/rest/get-folders/
        /// </summary>
        /// <returns></returns>
        public IEnumerable<FolderResult> GetFolders(Dictionary<string, object> rootFolder, int maxReturn = 0,
            int maxDepth = 0)
        {
            // Both checks return null before any HTTP call; rootFolder must not be null, since its
            // Count is read directly.
            if (maxReturn > 200)
            {
                _logger.Debug("maxReturn value cannot exceed 200");
                return null;
            }
            // An empty root folder map is rejected because the request needs it to identify where
            // the search starts.
            if (rootFolder.Count <= 0)
            {
                _logger.Debug("Root Folder Id is not correct");
                return null;
            }
            var getFoldersRequest = new GetFoldersRequest(rootFolder, maxReturn, maxDepth);

            return SendRequest<GetFoldersRequest, FolderResult>(getFoldersRequest);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Performs the login and turns any failure into a null result plus an error message rather
        /// than an exception.
        /// </summary>
        private OAuthResponse TryOAuthLogin(ref string errorMessage)
        {
            // Without provider settings there are no credentials, so login is skipped and
            // errorMessage stays unchanged.
            if (_workingContext.ActiveProvider.Settings == null)
            {
                _logger.Debug("The setting of active provider is null");
                return null;
            }

            // Network errors from SendOAuthRequest and deserialization errors both land in the
            // catch below.
            try
            {
                // Send oauth request to Marketo
                var loginResult = SendOAuthRequest();

                // Decistion whether it's success or not
                var result = _serializer.Deserialize<OAuthResponse>(loginResult);
                // Only an explicit "false" counts as failure, compared case-insensitively; a
                // missing Success value passes on and the caller then checks the token.
                if (bool.FalseString.Equals(result.Success, StringComparison.InvariantCultureIgnoreCase))
                {
                    _logger.Error("OAuth Authentication failed: " + loginResult);
                    errorMessage = loginResult;
                    return null;
                }
                // The full response is returned so the caller can read both the token and its
                // lifetime.
                return result;
            }
            catch(Exception ex)
            {
                // The exception message becomes the error text that TryGetOAuthToken logs.
                _logger.Error("Failed to login with oAuth", ex);
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts the client credentials to the identity endpoint and returns the raw response text;
        /// any exception propagates to TryOAuthLogin.
        /// </summary>
        private string SendOAuthRequest()
        {
            // The token endpoint lives under the same base URL as the API calls.
            var requestUrl = CombineUrl(_settings.RESTEndpointUrl, "/identity/oauth/token");
            var encoding = ASCIIEncoding.ASCII;
            // The form body is built from the client id and secret in settings and encoded as
            // ASCII.
            var postData = encoding.GetBytes(string.Format("grant_type=client_credentials&client_id={0}&client_secret={1}",
                _settings.RESTClientId,_settings.RESTClientSecret));
            // ContentLength is set before the stream is opened because the body size is known up
            // front.
            var request = (HttpWebRequest)HttpWebRequest.Create(requestUrl);
            request.Method = WebRequestMethods.Http.Post;
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = postData.Length;

            // The stream is closed before GetResponse is called, which completes the body.
            var stream = request.GetRequestStream();
            stream.Write(postData, 0, postData.Length);
            stream.Close();

            _logger.Debug("SendOAuthRequest to {0}, method {1}, contentType {2}, length {3}",
                requestUrl, request.Method, request.ContentType, request.ContentLength);
            string responseString;
            // The response text is decoded with the platform default encoding, unlike the API
            // calls, which use UTF-8.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (var sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.Default))
                {
                    responseString = sr.ReadToEnd();
                }
            }

            // Only the length is logged, which keeps the token itself out of the log.
            _logger.Debug("SendOAuthRequest got response, length: {0}", responseString.Length);
            return responseString;
        }

        /// <summary>
        /// Overload for requests without paging; the page token is received and dropped.
        /// </summary>
        private IEnumerable<TResult> SendRequest<TRequest, TResult>(TRequest request)
            where TRequest : IRESTAPIRequest
        {
            // Discard target for the out token, which only paged queries need.
            string _;
            return SendRequest<TRequest, TResult>(request, out _);
        }

        /// <summary>
        /// Sends the request and interprets the envelope: transport failure gives an empty
        /// sequence, a token error triggers one retry, other errors and any warnings throw, and
        /// success returns Result and sets the next page token.
        /// </summary>
        private IEnumerable<TResult> SendRequest<TRequest, TResult>(TRequest request, out string nextPageToken)
            where TRequest : IRESTAPIRequest
        {
            // Cleared first so every early return leaves the caller with an empty token, which
            // ends a paging loop.
            nextPageToken = string.Empty;
            _logger.Debug("Send a request, url: {0}, query string: {1}, content type: {2}, method: {3}",
                request.RequestUrl, request.QueryString, request.ContentType, request.Method);
            var response = MakeHttpWebRequest(request.RequestUrl, request.QueryString,
                request.ContentType, request.Method);

            // Null means MakeHttpWebRequest failed or had no settings; the failure is already
            // logged there.
            if (response == null)
            {
                return Enumerable.Empty<TResult>();
            }
            // Example envelope: success true, a result array and a nextPageToken; on failure,
            // success false plus an errors array of code and message.
            var marketoResponse = _serializer.Deserialize<RESTAPIResponse<TResult>>(response);
            // A failure whose Errors is null skips both branches and reaches the final return with
            // that response's Result.
            if (!marketoResponse.Success)
            {
                // Token codes are checked before other errors so an expired token is renewed
                // instead of raised.
                if (marketoResponse.Errors != null)
                {
                    // if token is expired, get a new one
                    if (marketoResponse.Errors.Any(error => error.Code == ErrorCodes.AccessTokenExpired || error.Code == ErrorCodes.AccessTokenInvalid))
                    {
                        _logger.Debug("Access token is expired, try to get new one and re-post.");
                        // The returned token is ignored; this call only replaces the cached entry,
                        // and the retry below reads it back through GetOAuthToken(false).
                        GetOAuthToken(true);
                        // do it again
                        response = MakeHttpWebRequest(request.RequestUrl, request.QueryString,
                            request.ContentType, request.Method);
                        // If the retry also fails to transport, control leaves these branches and
                        // the first failed response reaches the final return.
                        if (response != null)
                        {
                            marketoResponse = _serializer.Deserialize<RESTAPIResponse<TResult>>(response);
                            if (!marketoResponse.Success)
                            {
                                return Enumerable.Empty<TResult>();
                            }

                            _logger.Debug("(second time, re-authenticate) SendRequest {0}, success: {1}. Returning result.",
                               marketoResponse.RequestId, marketoResponse.Success);

                            // The retry's page token replaces the cleared one so paging continues
                            // after a re-authentication.
                            nextPageToken = marketoResponse.NextPageToken;
                            if (!marketoResponse.Success)
                            {
                                return Enumerable.Empty<TResult>();
                            }
                            return marketoResponse.Result;
                        }
                    }
                    else if (marketoResponse.Errors.Any())
                    {
                        // Example: two errors become "Code A, Message: x<br/>Code B, Message:
                        // y<br/>", and this text is both logged and thrown.
                        var errorMessage = new StringBuilder();
                        foreach (var restAPIError in marketoResponse.Errors)
                        {
                            errorMessage.AppendFormat("Code {0}, Message: {1}<br/>", restAPIError.Code,
                                restAPIError.Message);
                        }

                        var message = errorMessage.ToString();
                        _logger.Error("Marketo Error: " + message);
                        // Thrown as a plain Exception, so callers must catch broadly to handle API
                        // errors.
                        throw new Exception(message);
                    }
                }
            }
            else
            {
                // A successful response that carries any warning is still turned into an
                // exception, and its Result is discarded.
                if (marketoResponse.Warnings != null && marketoResponse.Warnings.Any())
                {
                    var errorMessage = new StringBuilder();
                    foreach (var warning in marketoResponse.Warnings)
                    {
                        errorMessage.AppendFormat("{0}<br/>", warning);
                    }

                    var message = errorMessage.ToString();
                    _logger.Warning("Marketo Warning: " + message);
                    // Warnings are thrown like errors but logged at warning level.
                    throw new Exception(message);
                }
            }

            // Reached on success without warnings, and also on failures that neither threw nor
            // retried.
            nextPageToken = marketoResponse.NextPageToken;
            return marketoResponse.Result;
        }

        /// <summary>
        /// Follows the same rules as SendRequest, but builds a multipart body and has no paging
        /// token.
        /// </summary>
        private IEnumerable<TResult> SendRequestMultipart<TRequest, TResult>(TRequest request)
            where TRequest : IRESTAPIRequestMultipart
        {
            _logger.Debug("Send a request, url: {0}, query string: {1}, content type: {2}, method: {3}",
                request.RequestUrl, request.QueryString, request.ContentType, request.Method);
            // The name, content, folder, boundary and description come from the multipart request
            // object and are written as separate form parts.
            var response = MakeHttpWebRequestMultipart(request.RequestUrl, request.QueryString,request.ContentType, request.Method,
                request.Name, request.Content, request.Folder, request.Boundary, request.Description);

            if (response == null)
            {
                return Enumerable.Empty<TResult>();
            }
            var marketoResponse = _serializer.Deserialize<RESTAPIResponse<TResult>>(response);
            // A failure whose Errors is null falls through to the final return with that
            // response's Result, as in SendRequest.
            if (!marketoResponse.Success)
            {
                if (marketoResponse.Errors != null)
                {
                    // if token is expired, get a new one
                    if (marketoResponse.Errors.Any(error => error.Code == ErrorCodes.AccessTokenExpired || error.Code == ErrorCodes.AccessTokenInvalid))
                    {
                        _logger.Debug("Access token is expired, try to get new one and re-post.");
                        // Forces a new login so the retried multipart request reads a fresh bearer
                        // token from the cache.
                        GetOAuthToken(true);
                        // do it again
                        response = MakeHttpWebRequestMultipart(request.RequestUrl, request.QueryString,
                            request.ContentType, request.Method,request.Name, request.Content, request.Folder, request.Boundary, request.Description);
                        if (response != null)
                        {
                            marketoResponse = _serializer.Deserialize<RESTAPIResponse<TResult>>(response);
                            if (!marketoResponse.Success)
                            {
                                return Enumerable.Empty<TResult>();
                            }

                            _logger.Debug("(second time, re-authenticate) SendRequest {0}, success: {1}. Returning result.",
                               marketoResponse.RequestId, marketoResponse.Success);
                           
                            if (!marketoResponse.Success)
                            {
                                return Enumerable.Empty<TResult>();
                            }
                            // Only the retry's result is returned; a retry that again reports an
                            // expired token is not retried.
                            return marketoResponse.Result;
                        }
                    }
                    else if (marketoResponse.Errors.Any())
                    {
                        var errorMessage = new StringBuilder();
                        foreach (var restAPIError in marketoResponse.Errors)
                        {
                            errorMessage.AppendFormat("Code {0}, Message: {1}<br/>", restAPIError.Code,
                                restAPIError.Message);
                        }

                        var message = errorMessage.ToString();
                        _logger.Error("Marketo Error: " + message);
                        throw new Exception(message);
                    }
                }
            }
            else
            {
                if (marketoResponse.Warnings != null && marketoResponse.Warnings.Any())
                {
                    var errorMessage = new StringBuilder();
                    foreach (var warning in marketoResponse.Warnings)
                    {
                        errorMessage.AppendFormat("{0}<br/>", warning);
                    }

                    var message = errorMessage.ToString();
                    _logger.Warning("Marketo Warning: " + message);
                    throw new Exception(message);
                }
            }

            // Reached on success without warnings or on an unretried failure.
            return marketoResponse.Result;
        }

        /// <summary>
        /// Sends one authenticated request and returns the response body, or null if settings are
        /// missing or any exception occurs.
        /// </summary>
        private string MakeHttpWebRequest(string requestUrl, string postData, string contentType, string method)
        {
            // Checks the provider's current settings, not the _settings field captured at
            // construction.
            if (_workingContext.ActiveProvider.Settings == null)
            {
                return null;
            }

            string responseString;
            // requestUrl is a path relative to the configured REST endpoint.
            var fullUrl = CombineUrl(_settings.RESTEndpointUrl, requestUrl);
            var request = (HttpWebRequest)HttpWebRequest.Create(fullUrl);
            request.Method = method;
            request.ContentType = contentType;
            // GetOAuthToken(false) serves the cached token when present, so most calls add no
            // login round trip.
            request.Headers.Add("Authorization", "Bearer " + GetOAuthToken(false));
            var encoding = Encoding.UTF8;
            // The query string doubles as the request body for non-GET methods and is sent as
            // UTF-8.
            var postDataBytes = encoding.GetBytes(postData);
            // GET requests carry no body, so both ContentLength and the stream write are skipped
            // for them.
            if (method.ToLower() != "get")
            {
                request.ContentLength = postDataBytes.Length;
            }

            _logger.Debug("Sends {3} request to Marketo {0}, contentType: {1}, data length: {2}", fullUrl,
                request.ContentType, request.ContentLength, request.Method);

            try
            {
                // The comparison is lowercase, so "GET", "Get" and "get" all skip the body.
                if (method.ToLower() != "get")
                {
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(postDataBytes, 0, postDataBytes.Length);
                    }
                }

                // An HTTP error status makes GetResponse throw WebException, which is logged below
                // and turned into null.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (var sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            responseString = sr.ReadToEnd();
                        }
                    }
                }

                return responseString;
            }
            catch (WebException ex)
            {
                // The log includes the request data, so the caller sees only null and the cause is
                // in the log.
                _logger.Error(string.Format("MakeHttpWebRequest: unable to send/receive web request. requestUrl:{0}, postData:{1}, contentType:{2}, method:{3}"
                    , requestUrl, postData, contentType, method), ex);
            }
            catch (Exception ex)
            {
                _logger.Error("MakeHttpWebRequest: Unknown error. ", ex);
            }
            // Every caught exception ends here, which the senders read as a transport failure and
            // answer with an empty sequence.
            return null;
        }

        /// <summary>
        /// Like MakeHttpWebRequest, but writes a multipart/form-data body using the boundary chosen
        /// by the request object.
        /// </summary>
        private string MakeHttpWebRequestMultipart(string requestUrl, string postData, string contentType,
            string method,string name = "",string content = "", Dictionary<string, object> folder = null, string boundary = "", string description = "")
        {
            if (_workingContext.ActiveProvider.Settings == null)
            {
                return null;
            }

            // A null folder selects the update layout below, and a folder selects the create
            // layout.
            bool isNull = folder == null ? true : false;
            string responseString;
            var fullUrl = CombineUrl(_settings.RESTEndpointUrl, requestUrl);
            var request = (HttpWebRequest)HttpWebRequest.Create(fullUrl);
            request.Method = method;
            request.ContentType = contentType;
            // The token is read, and if needed fetched, before the body is written.
            request.Headers.Add("Authorization", "Bearer " + GetOAuthToken(false));
            // Asks for a JSON reply, which both senders deserialize.
            request.Accept = "application/json";

            _logger.Debug("Sends {3} request to Marketo {0}, contentType: {1}, data length: {2}", fullUrl,
                request.ContentType, request.ContentLength, request.Method);

            try
            {
                // The body is always written, even when no part is added, so at least the closing
                // boundary is sent.
                using (var stream = request.GetRequestStream())
                {
                    // The writer is flushed but not disposed; disposing the outer stream completes
                    // the request body.
                    var wr = new StreamWriter(stream);
                    // In the update layout each field is written only when non-blank, so a
                    // template can be renamed without resending its content.
                    if (isNull)
                    {
                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            AddMultipartParam(wr, boundary, "name", name);
                        }
                        if (!string.IsNullOrWhiteSpace(description))
                        {
                            AddMultipartParam(wr, boundary, "description", description);
                        }
                        if (!string.IsNullOrWhiteSpace(content))
                        {
                            AddMultipartFile(wr, boundary, "text/html", "content", content, "template.html");
                        }
                    }
                    else
                    {
                        // In the create layout content, name and folder are always written, with
                        // content first as an HTML file part.
                        AddMultipartFile(wr, boundary, "text/html", "content", content, "template.html");
                        AddMultipartParam(wr, boundary, "name", name);
                        // The folder map is sent as a JSON string inside a plain form field.
                        AddMultipartParam(wr, boundary, "folder", JsonConvert.SerializeObject(folder));
                        if (description != null)
                        {
                            AddMultipartParam(wr, boundary, "description", description);
                        }
                
                    }
                    // The closing boundary carries a trailing "--"; without it the body is not a
                    // complete multipart message.
                    wr.Write("--" + boundary + "--");
                    // Flush pushes the buffered text into the request stream before the using
                    // block closes it.
                    wr.Flush();
                }

                // A server error surfaces here as WebException and turns into null, like any other
                // failure.
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (var sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            responseString = sr.ReadToEnd();
                        }
                    }
                }

                return responseString;
            }
            catch (WebException ex)
            {
                _logger.Error(string.Format("MakeHttpWebRequest: unable to send/receive web request. requestUrl:{0}, postData:{1}, contentType:{2}, method:{3}"
                    , requestUrl, postData, contentType, method), ex);
            }
            catch (Exception ex)
            {
                _logger.Error("MakeHttpWebRequest: Unknown error. ", ex);
            }
            // As in MakeHttpWebRequest, null tells the sender to return an empty sequence.
            return null;
        }

        /// <summary>
        /// Joins a path onto the base URL derived from the configured endpoint; used for both the
        /// token call and the API calls.
        /// </summary>
        private string CombineUrl(string baseUrl, string requestPath)
        {
            return UriSupport.Combine(StringHelper.GetBaseUrl(baseUrl), requestPath);
        }

        /// <summary>
        /// Writes one file part whose header always declares text/html in UTF-8; the contentType
        /// argument does not change the header text.
        /// </summary>
        private void AddMultipartFile(TextWriter wr, string boundary, string contentType, string paramName, string content, string filename)
        {
            // Each part starts with "--" plus the boundary, and headers end with CRLF as multipart
            // requires.
            wr.Write("--" + boundary + "\r\n");
            wr.Write("Content-Disposition: form-data; name=\"" + paramName + "\"; filename=\"" + filename + "\"\r\n");
            wr.Write("Content-type: text/html; charset=\"utf-8\"\r\n");
            wr.Write("\r\n");
            // The content is followed by CRLF so the next boundary starts on its own line.
            wr.Write(content + "\r\n");
        }

        /// <summary>
        /// Writes one plain form field as a multipart part with no file name or content type.
        /// </summary>
        private void AddMultipartParam(TextWriter wr, string boundary, string paramName, string content)
        {
            wr.Write("--" + boundary + "\r\n");
            // The empty line written next separates the part header from its value.
            wr.Write("Content-Disposition: form-data; name=\"" + paramName + "\"\r\n");
            wr.Write("\r\n");
            wr.Write(content + "\r\n");

        }

        #endregion
    }
}
