using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using EPiServer.Framework.Localization;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP
{
    public class SOAPService
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        private readonly MarketoSettings _settings = null;
        private string _configurationFile = null;

        public SOAPService(IWorkingContext workingContext)
            : this(workingContext, string.Empty) { }

        /// <summary>
        /// An empty configurationFile makes GetAPIClient look up the module's default config file
        /// on first use.
        /// </summary>
        public SOAPService(IWorkingContext workingContext, string configurationFile)
        {
            _configurationFile = configurationFile;
            // The as cast leaves _settings null when the active provider's settings are not
            // MarketoSettings. Authentication headers are then null.
            _settings = (workingContext.ActiveProvider.Settings as MarketoSettings);
        }

        #region GetMObject

        public virtual SuccessDescribeMObject DescribeMObject(string objectName)
        {
            string error = string.Empty;
            return TryDescribeMObject(objectName, ref error);
        }

        /// <summary>
        /// Returns null for a blank object name without touching errorMessage. errorMessage is only
        /// overwritten when the call throws.
        /// </summary>
        public SuccessDescribeMObject TryDescribeMObject(string objectName, ref string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(objectName))
            {
                return null;
            }

            try
            {
                ParamsDescribeMObject request = new ParamsDescribeMObject();
                request.objectName = objectName;

                // Make the request
                AuthenticationHeaderInfo authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();
                return mkpClient.describeMObject(authHeader, request);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to describe Marketo Object", ex);
                errorMessage = ex.Message;
            }

            return null;
        }

        #endregion GetMObject

        #region MergeLeads

        /// <summary>
        ///  Merge two or more leads together, keeping the attributes of the first argument (the surviving or winning lead) and discarding selected fields from the others (the losing leads).
        ///  When leads are merged, all records from child objects are rewritten to the winning lead, within the MKTO instance.
        ///  Merges will NOT work for: List, Lead Activities, Activity Opportunity records
        /// </summary>
        /// <param name="winningLeadKeyList">The list of leads to be preserved</param>
        /// <param name="losingLeadKeyLists">The arrays of leads for attributes-based merge; only used when mergeInCRM is true</param>
        public SuccessMergeLeads MergeLeads(MarketoAttribute[] winningLeadKeyList, MarketoAttribute[][] losingLeadKeyLists)
        {
            try
            {
                AuthenticationHeaderInfo authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                // The leads are passed through unchecked. Null or empty arrays are sent to the
                // service as they are.
                ParamsMergeLeads requestParams = new ParamsMergeLeads();
                requestParams.winningLeadKeyList = winningLeadKeyList;
                requestParams.losingLeadKeyLists = losingLeadKeyLists;

                return mkpClient.mergeLeads(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to merge Marketo Leads", ex);
            }

            return null;
        }

        #endregion MergeLeads

        #region GetLead

        public SuccessGetLead GetLead(LeadKeyRef keyType, string keyValue)
        {
            // A blank key is logged and returns null without contacting the service.
            if (string.IsNullOrWhiteSpace(keyValue))
            {
                _logger.Error("Invalid Key.");
                return null;
            }

            try
            {
                var authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                var leadKey = new LeadKey
                {
                    keyType = keyType,
                    keyValue = keyValue
                };

                ParamsGetLead request = new ParamsGetLead();
                request.leadKey = leadKey;

                // call the SOP web service, and go grab the Marketo lead
                return mkpClient.getLead(authHeader, request);
            }
            catch (FaultException soapException)
            {
                _logger.Error($"GetLead: Failed. keyType:{keyType}, keyvalue:{keyValue}", soapException);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Lead with unknown reason", ex);
                throw;
            }
        }

        #endregion GetLead

        #region GetMultipleLeads

        /// <summary>
        ///  Get the Marketo Leads that match the criterion comes in LeadSelector
        /// </summary>
        /// <param name="leadSelector">The criterion that determines which Leads to return. Either matches all elements in the Filter or matches none of them, the behavior is unspecified</param>
        /// <param name="includeAttributes">The list of attributes to be returned, empty for all</param>
        /// <param name="batchSize">Specifies the maximum number of Leads to return in a single response. The response is limited to 1MB in size, which may result in fewer leads than the maximum being returned</param>
        /// <param name="streamPosition">If blank, retrieved from the earliest known position in the Lead database. This will retrieve Leads that were created before the API was enabled if the API has been previously enabled and then disabled. Otherwise, it will retrieve only Leads created after the API was enabled</param>
        public SuccessGetMultipleLeads GetMultipleLeads(LeadSelector leadSelector, string[] includeAttributes = null, int batchSize = 0, string streamPosition = "")
        {
            // Without a selector there is nothing to query, so null is returned before any request
            // is built.
            if (leadSelector == null)
            {
                return null;
            }

            var requestParams = new ParamsGetMultipleLeads
            {
                leadSelector = leadSelector
            };

            // A batchSize of 0 means "not given", so the service's default applies. The same
            // applies to a null attribute list and an empty stream position.
            if (batchSize != 0)
            {
                requestParams.batchSize = batchSize;
            }

            if (includeAttributes != null)
            {
                requestParams.includeAttributes = includeAttributes;
            }

            if (!string.IsNullOrEmpty(streamPosition))
            {
                requestParams.streamPosition = streamPosition;
            }

            try
            {
                var authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                return mkpClient.getMultipleLeads(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get multiple Marketo Leads", ex);
            }

            return null;
        }

        #endregion GetMultipleLeads

        #region SyncLead

        /// <summary>
        /// Sync lead, create or update Marketo lead
        /// </summary>
        /// <param name="leadAttributes">Lead attributes</param>
        /// <param name="id">Lead ID. Either ID or Email required</param>
        /// <param name="email">Lead email. Either ID or Email required</param>
        /// <param name="marketoCookie">Marketo cookie value</param>
        /// <param name="returnLead">Return lead or not</param>
        public SuccessSyncLead SyncLead(Dictionary<string, string> leadAttributes, int id = 0, string email = "", string marketoCookie = "", bool returnLead = false)
        {
            // Marketo needs at least one way to identify the lead: an id, an email or a tracking
            // cookie. With none of these, nothing is sent.
            if (id == 0 && string.IsNullOrEmpty(email) && string.IsNullOrEmpty(marketoCookie))
            {
                return null;
            }

            var leadRecord = new LeadRecord();

            if (id != 0)
            {
                leadRecord.Id = id;
                // The Specified flag must be set together with Id, otherwise the serializer leaves
                // the id out of the request. Id 0 counts as "not given".
                leadRecord.IdSpecified = true;
            }

            if (!string.IsNullOrEmpty(email))
            {
                leadRecord.Email = email;
            }

            // An empty or null dictionary leaves leadAttributeList unset instead of sending an
            // empty array. Dictionary keys are unique, so each attribute name appears once.
            if (leadAttributes != null && leadAttributes.Count > 0)
            {
                leadRecord.leadAttributeList = leadAttributes.Select(item => new MarketoAttribute() { attrName = item.Key, attrValue = item.Value }).ToArray();
            }

            var requestParams = new ParamsSyncLead
            {
                returnLead = returnLead,
                leadRecord = leadRecord,
            };

            if (!string.IsNullOrEmpty(marketoCookie))
            {
                requestParams.marketoCookie = marketoCookie;
            }

            // added retry logic since SyncLead API call would sometimes fails when multiple requests send to Resourece/Mail Service
            var retries = 0;
            SuccessSyncLead result = null;

            // Runs at most three times. retries is checked and then incremented (0, 1, 2), and the
            // loop stops once 2 < 2 fails. A null result is retried just like an exception.
            do
            {
                try
                {
                    result = MakeSyncLeadRequest(requestParams);
                }
                catch (Exception ex)
                {
                    // Failures are logged on each attempt and not rethrown. If all three attempts
                    // fail, the caller gets null.
                    _logger.Error("Failed to sync Marketo Lead . retries = " + retries, ex);
                }

                if (result != null)
                {
                    break;
                }
            } while (retries++ < 2);

            return result;
        }

        #endregion SyncLead

        #region SyncMultipleLeads

        /// <summary>
        /// Sync multiple Leads, create or update Marketo lead
        /// </summary>
        /// <param name="leadRecordList">List of lead that is an instance of <see cref="LeadRecord"/> to be synced</param>
        /// <param name="dedupEnabled">Utilize de-deplication settings, true by default</param>
        public SuccessSyncMultipleLeads SyncMultipleLeads(LeadRecord[] leadRecordList, bool dedupEnabled = true)
        {
            // A null or empty record list returns null instead of sending an empty sync.
            if (leadRecordList == null || leadRecordList.Count() == 0)
            {
                return null;
            }

            var requestParams = new ParamsSyncMultipleLeads();
            requestParams.leadRecordList = leadRecordList;

            // dedupEnabled is only written when false. When true, the request's default value is
            // left in place.
            if (!dedupEnabled)
            {
                requestParams.dedupEnabled = dedupEnabled;
            }

            try
            {
                var authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                return mkpClient.syncMultipleLeads(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to sync multiple Marketo Leads", ex);
            }

            return null;
        }

        #endregion SyncMultipleLeads

        #region GetLeadActivity

        /// <summary>
        ///  Get the activities of Marketo Lead that match the criterion comes in request params
        /// </summary>
        /// <param name="keyType">Type of key</param>
        /// <param name="keyValue">Value of the corresponding key type</param>
        /// <param name="activityFilter">The criterion that determines which Activities to return, if leave empty, all activities will be returned</param>
        /// <param name="batchSize">Specifies the maximum number of Leads to return in a single response. The response is limited to 1MB in size, which may result in fewer leads than the maximum being returned</param>
        /// <param name="startPosition">If blank, retrieved from the earliest known position in the Activity stream, which can be hours to weeks ago, depending on the volume of data</param>
        public SuccessGetLeadActivity GetLeadActivity(LeadKeyRef keyType, string keyValue, ActivityTypeFilter activityFilter = null, int batchSize = 0, StreamPosition startPosition = null)
        {
            // keyValue is not checked here, so a blank key is sent to the service as it is.
            var requestParams = new ParamsGetLeadActivity();
            requestParams.leadKey = new LeadKey() { keyType = keyType, keyValue = keyValue };

            // 0 leaves batchSize unset, and null filter and start position are left out of the
            // request.
            if (batchSize != 0)
            {
                requestParams.batchSize = batchSize;
            }

            if (activityFilter != null)
            {
                requestParams.activityFilter = activityFilter;
            }

            if (startPosition != null)
            {
                requestParams.startPosition = startPosition;
            }

            try
            {
                var authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                return mkpClient.getLeadActivity(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Lead activity", ex);
            }

            return null;
        }

        #endregion GetLeadActivity

        #region GetLeadChanges

        /// <summary>
        ///  Get the changes of Marketo Lead that match the criterion comes in request params
        /// </summary>
        /// <param name="startPosition">The beginning position in the change stream to get activities from, it's required</param>
        /// <param name="activityNameFilter">List of activty names to filter from. So far, available names are "Add To List", "Change Data Value", and "Remove From List". If the list is empty, all changes will be returned</param>
        /// <param name="batchSize">The number of records you wish to have returned on success, which defaults to the maximum of 300. If specified, must be from 100 to 300</param>
        /// <param name="leadSelector">Filter that selects the Lead to file this activity under, filter with the 'keyValue' in the struct with 'staticListName' and 'keyType' with 'FILTER_TYPE_STATIC_LIST_NAME'</param>
        public SuccessGetLeadChanges GetLeadChanges(StreamPosition startPosition, string[] activityNameFilter = null, int batchSize = 0, LeadSelector leadSelector = null)
        {
            // startPosition is required by the service, so a null value returns before any request
            // is built.
            if (startPosition == null)
            {
                return null;
            }

            var requestParams = new ParamsGetLeadChanges();
            requestParams.startPosition = startPosition;

            if (activityNameFilter != null)
            {
                requestParams.activityNameFilter = activityNameFilter;
            }

            // 0 leaves the service's default batch size in place. Values other than 0 are sent
            // unchecked.
            if (batchSize != 0)
            {
                requestParams.batchSize = batchSize;
            }

            if (leadSelector != null)
            {
                requestParams.leadSelector = leadSelector;
            }

            try
            {
                var authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                return mkpClient.getLeadChanges(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Lead changes", ex);
            }

            return null;
        }

        #endregion GetLeadChanges

        #region ListOperation

        /// <summary>
        ///  Add, remove, or check membership of Leads to a Static List in the Marketo Database, specified with either the Marketo GUID or the unique name of the List
        /// </summary>
        /// <param name="listOperation">Type of list operation(add, remove or check)</param>
        /// <param name="keyType">Type of list key</param>
        /// <param name="keyValue">Value of the corresponding list key type</param>
        /// <param name="listMemberList">List of leads to add or remove</param>
        /// <param name="strict">According to the WSDL, true (default) to abort the operation and return an error on bad input, such as leads requested to be added to a non-existent list.</param>
        public SuccessListOperation ListOperation(ListOperationType listOperation, ListKeyType keyType, string keyValue, LeadKey[] listMemberList, bool? strict = null)
        {
            var requestParams = new ParamsListOperation();
            requestParams.listOperation = listOperation;
            requestParams.listKey = new ListKey() { keyType = keyType, keyValue = keyValue };
            requestParams.listMemberList = listMemberList;

            // strict is only sent when the caller gives it, so otherwise the service's default
            // applies.
            if (strict.HasValue)
            {
                requestParams.strict = strict;
            }

            try
            {
                var authHeader = GetAuthenticationHeader();
                var mkpClient = GetAPIClient();

                return mkpClient.listOperation(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo List operation", ex);
            }

            return null;
        }

        #endregion ListOperation

        #region GetMObjects

        public virtual SuccessGetMObjects GetMObjects(string type, int id = 0, bool includeDetails = false, IEnumerable<MObjCriteria> mObjCriteriaList = null, IEnumerable<MObjAssociation> mObjAssociationList = null, string streamPosition = null)
        {
            try
            {
                var mkpClient = GetAPIClient();

                var requestParams = new ParamsGetMObjects();
                requestParams.type = type;
                // Only positive ids are sent. Setting idSpecified is what makes the id part of the
                // request.
                if (id > 0)
                {
                    requestParams.id = id;
                    requestParams.idSpecified = true;
                }

                requestParams.includeDetails = includeDetails;
                if (mObjCriteriaList != null)
                {
                    // Copied into arrays because the generated request types hold arrays, not
                    // sequences.
                    requestParams.mObjCriteriaList = mObjCriteriaList.ToArray();
                }

                if (mObjAssociationList != null)
                {
                    requestParams.mObjAssociationList = mObjAssociationList.ToArray();
                }

                // A null stream position is assigned as it is, which starts from the beginning of
                // the result stream.
                requestParams.streamPosition = streamPosition;
                var authHeader = GetAuthenticationHeader();

                return mkpClient.getMObjects(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Object", ex);
            }

            return null;
        }

        #endregion GetMObjects

        #region GetCampaignsForSource

        /// <summary>
        /// Returns the campaigns that are valid for requestCampaign calls
        /// </summary>
        /// <param name="source">Returns the campaigns of the specified source type, it's requred</param>
        /// <param name="name">Filters campaigns based on a sybset of the campaign names</param>
        /// <param name="exactName">Filters campaign based on exact matches of the campaign names</param>
        public SuccessGetCampaignsForSource GetCampaignsForSource(ReqCampSourceType source, string name = null, bool exactName = false)
        {
            // source is always sent, and name may be null. exactName controls whether name must
            // match exactly.
            try
            {
                var mkpClient = GetAPIClient();
                var requestParams = new ParamsGetCampaignsForSource();

                requestParams.source = source;
                requestParams.name = name;
                requestParams.exactName = exactName;

                var authHeader = GetAuthenticationHeader();

                return mkpClient.getCampaignsForSource(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Campaign for source", ex);
            }

            return null;
        }

        #endregion GetCampaignsForSource

        #region RequestCampaign

        /// <summary>
        /// Pushes Leads into a Marketo Smart Campaign from outside the Marketo instance
        /// </summary>
        /// <param name="leadList">Leads to be placed in the campaign, it's requred</param>
        /// <param name="source">Source of the CRM campaign</param>
        /// <param name="campaignId">Marketo source campaign ID</param>
        public SuccessRequestCampaign RequestCampaign(IEnumerable<LeadKey> leadList, ReqCampSourceType source, int campaignId)
        {
            // A null lead list or a non-positive campaign id returns null without a request.
            if (leadList == null || campaignId <= 0)
            {
                return null;
            }

            try
            {
                var mkpClient = GetAPIClient();
                var requestParams = new ParamsRequestCampaign();
                // The sequence is enumerated once here, inside the try, so errors raised while
                // enumerating it are logged and return null.
                requestParams.leadList = leadList.ToArray();
                requestParams.source = source;
                requestParams.campaignId = campaignId;

                var authHeader = GetAuthenticationHeader();

                return mkpClient.requestCampaign(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to request Marketo Campaign", ex);
            }

            return null;
        }

        /// <summary>
        /// Pushes Leads into a Marketo Smart Campaign from outside the Marketo instance
        /// </summary>
        /// <param name="leadList">Leads to be placed in the campaign, it's requred</param>
        /// <param name="source">Source of the CRM campaign</param>
        /// <param name="campaignName">Name of the campaign</param>
        /// <param name="programName">Name of the program that houses the campaign, it's required</param>
        /// <param name="programTokenList">Token value pairs that need to be set for the campaign to run, it's required</param>
        public SuccessRequestCampaign RequestCampaign(IEnumerable<LeadKey> leadList, ReqCampSourceType source, string campaignName, string programName, IEnumerable<Attrib> programTokenList)
        {
            // All four reference arguments are required. If any is missing or empty, null is
            // returned without a request.
            if (leadList == null || string.IsNullOrEmpty(campaignName) || string.IsNullOrEmpty(programName) || programTokenList == null)
            {
                return null;
            }

            try
            {
                var mkpClient = GetAPIClient();
                var requestParams = new ParamsRequestCampaign();
                requestParams.leadList = leadList.ToArray();
                requestParams.source = source;
                requestParams.campaignName = campaignName;
                requestParams.programName = programName;
                requestParams.programTokenList = programTokenList.ToArray();

                var authHeader = GetAuthenticationHeader();

                return mkpClient.requestCampaign(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to request Marketo Campaign", ex);
            }

            return null;
        }

        #endregion RequestCampaign

        #region ScheduleCampaign

        /// <summary>
        /// Schedules a Smart Campaign to run at a particular time.
        /// </summary>
        /// <param name="programName">Name of the program that houses the campaign</param>
        /// <param name="campaignName">Name of the campaign</param>
        /// <param name="runAt">Time to run the campaign</param>
        /// <param name="programTokenList">Token value pairs that need to be set for the campaign to run</param>
        public SuccessScheduleCampaign ScheduleCampaign(string programName, string campaignName, DateTime? runAt, IEnumerable<Attrib> programTokenList = null)
        {
            // Both names are required to find the campaign. runAt may be null and is passed on as
            // it is.
            if (string.IsNullOrEmpty(programName) || string.IsNullOrEmpty(campaignName))
            {
                return null;
            }

            try
            {
                var mkpClient = GetAPIClient();
                var requestParams = new ParamsScheduleCampaign();
                requestParams.campaignName = campaignName;
                requestParams.programName = programName;
                requestParams.campaignRunAt = runAt;

                if (programTokenList != null)
                {
                    requestParams.programTokenList = programTokenList.ToArray();
                }

                var authHeader = GetAuthenticationHeader();

                return mkpClient.scheduleCampaign(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to schedule Marketo Campaign", ex);
            }

            return null;
        }

        #endregion ScheduleCampaign

        #region GetChannels

        /// <summary>
        /// Gets the channels defined in the Marketo instance
        /// </summary>
        /// <param name="tag">Filter for channels with specific tag</param>
        public SuccessGetChannels GetChannels(Tag tag = null)
        {
            try
            {
                var mkpClient = GetAPIClient();
                var requestParams = new ParamsGetChannels();

                // A null tag leaves the filter unset, so all channels are requested.
                if (tag != null)
                {
                    requestParams.tag = tag;
                }

                var authHeader = GetAuthenticationHeader();

                return mkpClient.getChannels(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Channels", ex);
            }

            return null;
        }

        #endregion GetChannels

        #region GetTag

        /// <summary>
        /// Gets the Marketo Channel Tags defined in the Instance by name or value.
        /// </summary>
        /// <param name="tagList">Marketo Tags to include in the call</param>
        public SuccessGetTags GetTags(IEnumerable<Tag> tagList = null)
        {
            try
            {
                var mkpClient = GetAPIClient();
                var requestParams = new ParamsGetTags();

                // A null tagList leaves the list unset and sends the request without a tag filter.
                if (tagList != null)
                {
                    requestParams.tagList = tagList.ToArray();
                }

                var authHeader = GetAuthenticationHeader();

                return mkpClient.getTags(authHeader, requestParams);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get Marketo Tags", ex);
            }

            return null;
        }

        #endregion GetTag

        #region Get MktowsPortClient

        protected MktowsPortClient GetAPIClient()
        {
            // The resolved path is cached in the field, so the configuration file is looked up
            // only on the first call when none was passed to the constructor.
            if (string.IsNullOrEmpty(_configurationFile))
            {
                _configurationFile = ModuleHelper.ToPhysicalVPPResource(typeof(SOAPService), "EPiServer.MAI.Marketo.config");
            }

            // The provider name selects the binding and endpoint sections in the configuration
            // file. If no localized name exists, it falls back to "Marketo".
            var marketoProviderName = LocalizationService.Current.GetString("/episerver/marketo/providername");
            if (string.IsNullOrEmpty(marketoProviderName))
            {
                marketoProviderName = "Marketo";
            }

            var binding = SOAPHelper.ResolveBinding(_configurationFile, marketoProviderName);
            var endpoint = SOAPHelper.ResolveEndPoint(_configurationFile, marketoProviderName);

            // A missing endpoint gives a null client. Callers then fail when they call it inside
            // their try blocks, and the failure is logged and handled like any other.
            if (endpoint == null)
            {
                return null;
            }

            // A new client is created on every call, so configuration changes take effect without
            // restarting.
            return new MktowsPortClient(binding, new EndpointAddress(new Uri(endpoint.Address.OriginalString)));
        }

        #endregion Get MktowsPortClient

        #region Helper

        /// <summary>
        /// Builds a new signed header for every request, because the timestamp inside it is only
        /// accepted for a limited time.
        /// </summary>
        private AuthenticationHeaderInfo GetAuthenticationHeader()
        {
            // Without Marketo settings there is nothing to sign with, so no header is built and
            // callers send the request with a null header.
            if (_settings == null)
            {
                _logger.Debug("The Marketo settings is null");
                return null;
            }

            var apiKey = _settings.SOAPEncryptionKey;

            //request header for all calls
            AuthenticationHeaderInfo requestAuthorizationHeader = new AuthenticationHeaderInfo();

            // setup the signature string
            ASCIIEncoding encoding = new ASCIIEncoding();
            // Signs with HMAC-SHA1, keyed by the ASCII bytes of the SOAP encryption key; both
            // sides must use the same key for the signature to match.
            HMACSHA1 hmac = new HMACSHA1(encoding.GetBytes(apiKey));
            requestAuthorizationHeader.mktowsUserId = _settings.SOAPUserId;

            // this timestamp must be within 15 minutes of the Marketo web services timestamp, so lets be careful about rapidly make request
            requestAuthorizationHeader.requestTimestamp = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
            // The order matters: the signed text is the timestamp followed directly by the user
            // id, with no separator. It must match the requestTimestamp and mktowsUserId values
            // sent in the same header.
            string signatureString = string.Format("{0}{1}", requestAuthorizationHeader.requestTimestamp, requestAuthorizationHeader.mktowsUserId);
            byte[] binaryData = encoding.GetBytes(signatureString);

            // generate the signature
            byte[] hash = hmac.ComputeHash(binaryData);
            // BitConverter gives uppercase hex pairs joined by dashes; removing them leaves 40 hex
            // characters for the 20-byte SHA-1 hash.
            requestAuthorizationHeader.requestSignature = BitConverter.ToString(hash).Replace("-", string.Empty);

            return requestAuthorizationHeader;
        }

        /// <summary>
        /// Exceptions are not caught here, so they reach the retry loop in SyncLead. A new header
        /// is fetched and a new client is built on every attempt.
        /// </summary>
        private SuccessSyncLead MakeSyncLeadRequest(ParamsSyncLead request)
        {
            AuthenticationHeaderInfo authHeader = GetAuthenticationHeader();
            var mkpClient = GetAPIClient();
            MktowsContextHeaderInfo contextHeaderInfo = new MktowsContextHeaderInfo();

            return mkpClient.syncLead(authHeader, contextHeaderInfo, request);
        }

        #endregion Helper
    }
}
