/*
 * Calls to Engage follow one path. Credentials are found by instance id through the connector
 * manager, or passed in directly by the internal overloads that MailingService uses. The API
 * address comes from the configured pod pattern with "{0}" replaced by the pod number and any
 * trailing "/" trimmed. An access token is taken from the cache or fetched by OAuth, and the
 * request XML is posted to "/XMLAPI". A session-expired fault triggers one retry with a fresh
 * token. Any other fault becomes a SilverpopException, and a successful RESULT element is
 * deserialized into the typed response. Empty lists or columns in an answer become empty
 * collections.
 */
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Silverpop.APIs;
using Episerver.Marketing.Connector.Silverpop.APIs.Requests;
using Episerver.Marketing.Connector.Silverpop.APIs.Responses;
using Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel;
using Episerver.Marketing.Connector.Silverpop.Domain;
using Episerver.Marketing.Connector.Silverpop.Enums;
using Episerver.Marketing.Connector.Silverpop.Services.Apis;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Episerver.Marketing.Connector.Silverpop.Services
{
    /// <summary>
    /// Calls the Engage (Silverpop) OAuth and XML APIs at the pod of a connector instance's credentials.
    /// Every Silverpop call of the connector, its mailing service and the connector form is made here.
    /// </summary>
    [ServiceConfiguration(typeof(ISilverpopService))]
    public class SilverpopService : ISilverpopService
    {
        /// <summary>
        /// The site setting holding the address pattern of a pod's API; {0} is the pod number.
        /// </summary>
        public const string PodUrlSetting = "SilverpopPodUrl";

        /// <summary>
        /// The address pattern of Engage's pods.
        /// </summary>
        public const string DefaultPodUrl = "https://api{0}.silverpop.com";

        /// <summary>
        /// The web tracking script of a pod; {0} is the pod number.
        /// </summary>
        public const string TrackingScript = "<meta name=\"com.silverpop.brandeddomains\" content=\"www.pages0{0}.net\" />\n" +
            "<script src=\"https://www.sc.pages0{0}.net/lp/static/js/iMAWebCookie.js?h=www.pages0{0}.net\" type=\"text/javascript\"></script>";

        /// <summary>
        /// One logger shared by all instances.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(typeof(SilverpopService));
        private readonly IMarketingConnectorManager _marketingConnectorManager;
        private readonly ICacheHelper _cacheHelper;
        private readonly IConfiguration _configuration;

        public SilverpopService(IMarketingConnectorManager marketingConnectorManager, ICacheHelper cacheHelper, IConfiguration configuration)
        {
            _marketingConnectorManager = marketingConnectorManager;
            _cacheHelper = cacheHelper;
            _configuration = configuration;
        }

        #region ISilverpopService

        /// <inheritdoc />
        public IEnumerable<IDataList> GetDatabases(Guid instanceId) => GetLists(GetCredentials(instanceId), ListType.Database);

        /// <inheritdoc />
        public IEnumerable<IDataList> GetContactLists(Guid instanceId) => GetLists(GetCredentials(instanceId), ListType.ContactList);

        /// <inheritdoc />
        public IEnumerable<Column> GetColumns(Guid instanceId, long listID) => GetColumns(GetCredentials(instanceId), listID);

        /// <inheritdoc />
        public string SaveObject(Guid instanceId, long databaseId, Dictionary<string, string> profileAttributes, List<Column> syncFields) =>
            SaveObject(GetCredentials(instanceId), databaseId, 0, profileAttributes, syncFields);

        /// <summary>
        /// Gets the columns of a recipient, looking in each database of the instance.
        /// </summary>
        public Dictionary<string, string> GetObjectAttributes(Guid instanceId, string id)
        {
            // The credentials are read once and reused for the list call and for every recipient
            // lookup.
            var credentials = GetCredentials(instanceId);
            // Databases are tried in the order Engage lists them, and the first one holding the
            // recipient gives the result.
            foreach (var database in GetLists(credentials, ListType.Database))
            {
                try
                {
                    // Only the "not a member of the list" fault moves on to the next database; any
                    // other SilverpopException propagates.
                    return GetObjectAttributes(credentials, database.Id, id);
                }
                catch (SilverpopException e) when (e.ErrorCode == APIError.Recipient_is_not_a_member_of_the_list)
                {
                }
            }
            // Reached when no database holds the recipient or the instance has no databases.
            return null;
        }

        /// <inheritdoc />
        public string AddToContactList(Guid instanceId, long contactListId, string profileId, string Email)
        {
            var request = new AddContactToContactListRequest { ListID = (int)contactListId };
            // A numeric profileId is sent as the recipient id and Email is ignored. For example,
            // "12345" gives RecipientID 12345, while "abc" makes the request name the contact by
            // Email instead.
            if (long.TryParse(profileId, out var recipientId))
            {
                request.RecipientID = recipientId;
            }
            else
            {
                request.Email = Email;
            }
            CallAPIMethod<AddContactToContactListResponse>(GetCredentials(instanceId), request);
            // The given profileId is returned as it is; the response is used only for its fault
            // check.
            return profileId;
        }

        /// <inheritdoc />
        public string GetDefaultWebTrackingCode(Guid instanceId) => GetDefaultWebTrackingCode(GetCredentials(instanceId));

        /// <inheritdoc />
        public AuthenticationResponse Authenticate(Guid instanceId) => Authenticate(GetCredentials(instanceId));

        /// <summary>
        /// Logs in with the OAuth refresh token of the credentials; null when Engage refuses them.
        /// </summary>
        public AuthenticationResponse Authenticate(ConnectorCredentials credentials)
        {
            // Each value is escaped with Uri.EscapeDataString, so characters such as "&" or "=" in
            // a secret cannot split the form body.
            var parameters = string.Format("grant_type=refresh_token&client_id={0}&client_secret={1}&refresh_token={2}",
                Uri.EscapeDataString(credentials.GetStringValue("ClientId")), Uri.EscapeDataString(credentials.GetStringValue("ClientSecret")),
                Uri.EscapeDataString(credentials.GetStringValue("RefreshToken")));
            // The token request is posted without an access token, as a form-encoded body.
            var result = SilverpopHelper.MakeHttpWebRequest(GetApiUrl(credentials) + "/oauth/token", parameters, null, "application/x-www-form-urlencoded");
            _logger.Debug("Try to login by OAuth against pod {0}", credentials.GetStringValue("EngagePodNumber"));

            // An empty answer means the credentials were refused and gives null, which
            // GetOAuthToken turns into ConfigurationInvalidException. Any non-empty answer is
            // deserialized as JSON.
            return string.IsNullOrEmpty(result.Content) ? null : JsonConvert.DeserializeObject<AuthenticationResponse>(result.Content);
        }

        #endregion

        #region Silverpop calls

        /// <summary>
        /// Credentials are stored under the Silverpop connector id and the instance id.
        /// </summary>
        internal ConnectorCredentials GetCredentials(Guid instanceId) =>
            _marketingConnectorManager.GetConnectorCredentials(Constants.SilverpopConnectorId.ToString(), instanceId.ToString());

        /// <summary>
        /// The API address of the credentials' pod, from the site's pod URL pattern.
        /// </summary>
        internal string GetApiUrl(ConnectorCredentials credentials) =>
            string.Format(_configuration[PodUrlSetting] ?? DefaultPodUrl, credentials.GetStringValue("EngagePodNumber")).TrimEnd('/');

        /// <summary>
        /// Gets the OAuth access token of the credentials from the cache, or from Engage.
        /// </summary>
        internal string GetOAuthToken(ConnectorCredentials credentials, bool ignoreCache)
        {
            // The key contains the API address and the client id as text, and only a hash code of
            // the secret plus the refresh token, so changing any of them selects a new entry.
            // string.GetHashCode can differ between process runs, so the key holds steady only
            // within one process.
            var cacheKey = "SilverpopConnectorAccessToken_" + GetApiUrl(credentials) + "_" + credentials.GetStringValue("ClientId") + "_" + (credentials.GetStringValue("ClientSecret") + credentials.GetStringValue("RefreshToken")).GetHashCode();
            // ignoreCache skips the lookup and forces a new login; CallAPIMethod sets it after a
            // session-expired fault.
            var accessToken = ignoreCache ? null : _cacheHelper.GetCachedValue(cacheKey) as string;
            if (accessToken == null)
            {
                var oAuthResponse = Authenticate(credentials) ?? throw new ConfigurationInvalidException("Engage refused the OAuth credentials of pod " + credentials.GetStringValue("EngagePodNumber"));
                // For expires_in 3600 the entry is kept (3600 - 300) / 60 = 55, in minutes going
                // by the division by 60. For 330 the integer division gives 0, which is raised to
                // 1, and 300 or less also gives 1.
                accessToken = oAuthResponse.access_token;

                // expire 5 mins before the token does, or in a minute if the token lives 6 mins or less
                _cacheHelper.SetAbsoluteCacheValue(cacheKey, accessToken, Math.Max(oAuthResponse.expires_in > 300 ? (oAuthResponse.expires_in - 300) / 60 : 0, 1));
            }
            return accessToken;
        }

        /// <summary>
        /// Posts the request to the pod's XML API with the access token, renewing the token once when the session expired.
        /// </summary>
        /// <exception cref="SilverpopException">Engage answered with a fault.</exception>
        internal T CallAPIMethod<T>(ConnectorCredentials credentials, RequestBase request) where T : ResponseBase, new()
        {
            _logger.Debug("Making the {0} to Silverpop API", request.GetType().Name);
            var url = GetApiUrl(credentials) + "/XMLAPI";
            // The XML is built once, so a retry posts exactly the same body.
            var requestXML = request.ToXML();

            var response = SendToUrl(url, requestXML, GetOAuthToken(credentials, false));
            // Only the session-expired fault is retried, and only once; if the retry also fails,
            // the check below throws.
            if (!response.WasSuccessful && response.Fault?.FaultDetailError == APIError.Session_has_expired_or_is_invalid)
            {
                _logger.Debug("The session expired. Try to renew the accessToken. API Url: {0}", url);
                response = SendToUrl(url, requestXML, GetOAuthToken(credentials, true));
            }

            if (!response.WasSuccessful)
            {
                // Without a parsed fault, a generic message and APIError.NoErrorDetfault are used.
                throw new SilverpopException(response.Fault?.FaultString ?? "Engage did not succeed", response.Fault?.FaultDetailError ?? APIError.NoErrorDetfault);
            }
            // Only the RESULT element of the raw response becomes T.
            return XMLDocumentResponse.DeserializeResponse<T>(response.RawXml);
        }

        private static GenericResponse SendToUrl(string url, string requestXML, string accessToken)
        {
            var result = SilverpopHelper.MakeHttpWebRequest(url, requestXML, accessToken, null);
            // An empty answer, for example from a failed connection, is raised as a
            // SilverpopException that includes the helper's error message. Content that is not XML
            // makes LoadXml throw an XmlException instead.
            if (string.IsNullOrEmpty(result.Content))
            {
                throw new SilverpopException("No answer from " + url + ": " + result.ErrorMessage, APIError.NoErrorDetfault);
            }
            var document = new XmlDocument();
            document.LoadXml(result.Content);
            // GenericResponse works out WasSuccessful and Fault from the parsed document.
            return new GenericResponse(document);
        }

        internal IEnumerable<IDataList> GetLists(ConnectorCredentials credentials, ListType listType)
        {
            // Only shared lists are requested, and IncludeAllLists defaults to true when the
            // setting is absent.
            var request = new GetListsRequest
            {
                Visibility = Visibility.Shared,
                ListType = listType,
                IncludeAllLists = credentials.GetBoolValue("IncludeAllLists", true)
            };
            // The folder filter applies only when not all lists are wanted and DatabaseFolderId
            // parses as an int; otherwise no folder is sent.
            if (!request.IncludeAllLists && int.TryParse(credentials.GetStringValue("DatabaseFolderId"), out var folderId))
            {
                request.FolderID = folderId;
            }
            var response = CallAPIMethod<GetListsResponse>(credentials, request);
            return (response.Lists ?? new List<GetListsResponse.EngageList>())
                .Select(list => new DataList { Id = list.ID, Name = list.NAME, ParentName = list.PARENT_NAME }).ToList();
        }

        /// <summary>
        /// The list id is sent as an int, and missing columns in the answer give an empty list.
        /// </summary>
        internal IEnumerable<Column> GetColumns(ConnectorCredentials credentials, long listID) =>
            CallAPIMethod<GetListMetaDataResponse>(credentials, new GetListMetaDataRequest { ListID = (int)listID }).Columns ?? new List<Column>();

        /// <summary>
        /// Adds the recipient to the list, or updates it when found (by its id, its sync fields or the list's key columns).
        /// </summary>
        internal string SaveObject(ConnectorCredentials credentials, long databaseId, long recipientId, Dictionary<string, string> profileAttributes, List<Column> syncFields)
        {
            // The public overload passes recipient id 0, while opt-in passes the parsed entity id.
            // Each attribute becomes one column, and a null syncFields becomes an empty list.
            var request = new AddRecipientRequest
            {
                ListID = (int)databaseId,
                RecipientID = recipientId,
                UpdateIfFound = true,
                CreatedFrom = CreationSource.OPTED_IN,
                Columns = profileAttributes.Select(attribute => new Column(attribute.Key, attribute.Value)).ToList(),
                SyncFields = syncFields ?? new List<Column>()
            };
            // The returned id is the recipient Engage added or updated.
            return CallAPIMethod<AddRecipientResponse>(credentials, request).RecipientId.ToString();
        }

        internal Dictionary<string, string> GetObjectAttributes(ConnectorCredentials credentials, long listId, string id)
        {
            // long.Parse throws FormatException for a non-numeric id, and that exception is not
            // caught by the database loop above.
            var response = CallAPIMethod<SelectRecipientDataResponse>(credentials, new SelectRecipientDataRequest { ListID = (int)listId, RecipientID = long.Parse(id) });
            // ToDictionary throws ArgumentException if two columns share a name.
            var attributes = (response.Columns ?? new List<Column>()).ToDictionary(column => column.Name, column => column.Value);
            // EMAIL is set from the response's Email field, replacing any column with that name.
            attributes["EMAIL"] = response.Email;
            return attributes;
        }

        /// <summary>
        /// The web tracking script of the credentials' pod, once Engage accepts the credentials.
        /// </summary>
        internal string GetDefaultWebTrackingCode(ConnectorCredentials credentials)
        {
            // The token is fetched only to check the credentials: a refusal throws
            // ConfigurationInvalidException before any script is returned, and a cached token
            // skips the check.
            GetOAuthToken(credentials, false);
            // The pod number fills every "{0}" in the script.
            return string.Format(TrackingScript, credentials.GetStringValue("EngagePodNumber"));
        }

        internal IEnumerable<GetMailingTemplatesResponse.EngageMailingTemplate> GetMailingTemplates(ConnectorCredentials credentials, Visibility visibility) =>
            CallAPIMethod<GetMailingTemplatesResponse>(credentials, new GetMailingTemplatesRequest { Visibility = visibility }).MailingTemplates
            ?? new List<GetMailingTemplatesResponse.EngageMailingTemplate>();

        /// <summary>
        /// int.Parse throws FormatException if the returned MailingID is not an integer.
        /// </summary>
        internal int SaveMailing(ConnectorCredentials credentials, SaveMailingRequestBase request) =>
            int.Parse(CallAPIMethod<SaveMailingResponse>(credentials, request).MailingID);

        internal PreviewMailingResponse PreviewMailing(ConnectorCredentials credentials, int mailingId, string recipientEmail) =>
            CallAPIMethod<PreviewMailingResponse>(credentials, new PreviewMailingRequest { MailingId = mailingId, RecipientEmail = recipientEmail });

        internal ListRecipientMailingsResponse ListRecipientMailings(ConnectorCredentials credentials, int listID, long recipientID) =>
            CallAPIMethod<ListRecipientMailingsResponse>(credentials, new ListRecipientMailingsRequest { ListID = listID, RecipientID = recipientID });

        /// <summary>
        /// long.Parse throws FormatException for a non-numeric entity id, so nothing is sent in
        /// that case.
        /// </summary>
        internal void OptOutRecipient(ConnectorCredentials credentials, long listId, string entityId) =>
            CallAPIMethod<OptOutRecipientResponse>(credentials, new OptOutRecipientRequest { ListID = (int)listId, RecipientId = long.Parse(entityId) });

        #endregion
    }
}
