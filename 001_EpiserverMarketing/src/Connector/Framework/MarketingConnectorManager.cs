/*
 * Manages marketing connectors: it finds connector types by reflection, keeps their credentials
 * encrypted in a data store, and records which connector instances are active. It caches each
 * instance's data sources and fields, and saves visitor form data to a connector.
 * SaveConnectorCredentials encrypts and stores a credential record, then updates the
 * active-connector record keyed by "instanceId:connectorId". It then clears the related cache
 * entries and refills the data-source and field caches through CacheConnectorData.
 * GetActiveConnectors rebuilds connector instances from that record. Entity lookups combine a
 * per-connector tracking cookie, the personalization evaluator, a per-request flag in
 * HttpContext.Items and a sliding cache entry, and most fetch and save steps raise a named event.
 */
using Episerver.Marketing.Common;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Common.Helpers;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.DataClasses;
using Episerver.Marketing.Connector.Framework.Events;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Framework.Serializers;
using Episerver.Marketing.Connector.Framework.Services;
using EPiServer.Framework.Cache;
using EPiServer.Personalization;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Episerver.Marketing.Connector.Framework
{
    /// <summary>
    /// Lookup results are kept through the cache helper and the data store rather than in fields,
    /// so the only mutable field is the serializer.
    /// </summary>
    public class MarketingConnectorManager : IMarketingConnectorManager
    {
        /// <summary>
        /// Credentials are serialized with this before encryption and deserialized with it after
        /// decryption, so both directions must keep the same format or stored credentials stop
        /// being readable.
        /// </summary>
        private IDataSerializer _serializer = new JsonDefaultSerializer();
        private readonly IReflectionHelper _reflectionHelper;
        private readonly IDynamicDataStoreHelper _ddsHelper;
        private readonly IDataStoreService _dataStoreService;
        private readonly IEncryptionService _encryptionService;
        private readonly ICacheHelper _cacheHelper;
        private readonly ICookieHelper _cookieHelper;
        private readonly ILoggingHelper _logger;
        private readonly MarketingConnectorEvents _marketingConnectorEvents;
        private readonly IAggregatedPersonalizationEvaluator _personalizationEvaluator;
        private readonly IServiceProvider _serviceLocator;
        private readonly IHttpContextAccessor _httpContextAccessor;

        internal readonly string installedConnectorCacheKey = "EpiserverMarketingConnectorManagerInstalledConnectors";
        /// <summary>
        /// {0} is the credential identifier built by CreateIdentifier, in the form
        /// "instanceId:connectorId".
        /// </summary>
        internal readonly string cacheKeyConnectorDataSourcesPrefix = "EpiserverMarketingConnectorDataSources_{0}";
        /// <summary>
        /// {0} is the credential identifier and {1} the data source id. GetDataSourceFields reads
        /// this key and CacheConnectorData writes it.
        /// </summary>
        internal readonly string cacheKeyConnectorDataSourceFieldsPrefix = "EpiserverMarketingConnectorDataSourceFields_{0}_{1}";
        internal readonly string cacheKeySubmissionTargetsPrefix = "EpiserverMarketingConnectorSubmissionTargets_{0}_{1}";
        internal readonly string cacheKeyActiveConnectors = "EpiserverMarketingConnectorActiveConnectors";
        /// <summary>
        /// {0} is the connector id and {1} the instance id, the reverse of the order
        /// CreateIdentifier uses for the identifier.
        /// </summary>
        internal readonly string cacheKeyConnectorCredentialsPrefix = "EpiserverMarketingConnectorCredentials_{0}_{1}";
        internal readonly string MAICredentialsStoreName = "Marketing_Automation_Connector_Credentials";
        /// <summary>
        /// This store is expected to hold a single ActiveConnectorData record, whose dictionary
        /// maps identifiers to connector names. Every reader takes only the first record.
        /// </summary>
        internal readonly string MAIActiveConnectorsStoreName = "Marketing_Automation_ActiveConnectors";
        internal readonly string GlobalSettingsStoreNameOld = "Marketing_Automation_Global_Settings";
        internal readonly string GlobalSettingsStoreName = "Marketing_Automation_Settings";
        /// <summary>
        /// Cache key for the settings record that GetGlobalSettings loads or creates.
        /// </summary>
        internal readonly string GlobalSettingCacheKey = "forms_MAI_GlobalSettings";
        /// <summary>
        /// Key format for a cached entity profile: entity id, data source id, then credential
        /// identifier. GetCurrentEntity and ClearCurrentEntity must format it identically, or a
        /// cleared entry would never be found.
        /// </summary>
        internal readonly string sessionVariableCurrentEntityPrefix = "EntityId_{0}_DatasourceId_{1}_ConnectorName_{2}";
        /// <summary>
        /// Key in HttpContext.Items. A value of "false" means the connector lookup for this entity
        /// already failed in the current request, and GetEntity then skips the connector call.
        /// </summary>
        internal readonly string requestVariableQueryConnectorPrefix = "QueryConnector_EntityId_{0}_DatasourceId_{1}_ConnectorName_{2}";
        /// <summary>
        /// Minutes of sliding expiration for cached entity profiles.
        /// </summary>
        internal readonly int cacheExpiration = 10;
        /// <summary>
        /// Entity cache entries are registered with this as a master key, so evicting it drops all
        /// of them together.
        /// </summary>
        internal readonly string masterCacheKey = "MAI_MasterKey";
        /// <summary>
        /// The lock is static, so credential removals are serialized across every instance of the
        /// manager, not only within one.
        /// </summary>
        private static readonly object _removeConnectorLock = new object();

        public MarketingConnectorManager(IReflectionHelper reflectionHelper,
                                        IDataStoreService dataStoreService,
                                        IDynamicDataStoreHelper ddsHelper,
                                        IEncryptionService encryptionService,
                                        IServiceProvider serviceLocator,
                                        ICacheHelper cacheHelper,
                                        ICookieHelper cookieHelper,
                                        ILoggingHelper logger,
                                        MarketingConnectorEvents marketingConnectorEvents,
                                        IHttpContextAccessor httpContextAccessor)
        {
            _serviceLocator = serviceLocator;
            _reflectionHelper = reflectionHelper;
            _dataStoreService = dataStoreService;
            _ddsHelper = ddsHelper;
            _encryptionService = encryptionService;
            _cacheHelper = cacheHelper;
            // The evaluator is resolved once, here. GetCurrentEntity and ProcessCookie call
            // Personalize on it and rely on it having been registered.
            _serviceLocator.TryGetExistingInstance<IAggregatedPersonalizationEvaluator>(out _personalizationEvaluator);
            _cookieHelper = cookieHelper;
            _logger = logger;
            _marketingConnectorEvents = marketingConnectorEvents;
            _httpContextAccessor = httpContextAccessor;
        }

        #region Public Methods

        /// <inheritdoc />
        public List<IMarketingConnector> GetConnectors()
        {
            //Check Cache first
            List<IMarketingConnector> installedConnectors = _cacheHelper.GetCachedValue(installedConnectorCacheKey) as List<IMarketingConnector>;

            //If not in cache, then search for installed connectors
            if (installedConnectors == null)
            {
                // On a cache miss, every type implementing IMarketingConnector is found by
                // reflection and one instance of each is cached as the installed list.
                IEnumerable<Type> connectorTypes = _reflectionHelper.GetImplementations(typeof(IMarketingConnector));
                installedConnectors = _reflectionHelper.GetInstances<IMarketingConnector>(connectorTypes);
                _cacheHelper.SetCacheValue(installedConnectorCacheKey, installedConnectors);
                // The event fires only when the list is rebuilt, not on cache hits.
                _marketingConnectorEvents.RaiseMarketingConnectorEvent("CachedConnectorsEvent", new ActiveConnectorEventArgs { ActiveConnectors = installedConnectors });
            }

            return installedConnectors;
        }

        /// <inheritdoc />
        public IMarketingConnector GetConnector(Guid connectorId)
        {
            // The cached installed list serves only as a lookup by Id. An unknown id returns null.
            IMarketingConnector connector = GetConnectors().FirstOrDefault(conn => conn.Id == connectorId);
            IMarketingConnector connectorInstance = null;

            if(connector != null)
            {
                // A new instance is requested for the matched type instead of returning the cached
                // object. Callers such as the private CacheConnectorData set InstanceId on the
                // result, and this keeps the shared cached entry unchanged.
                connectorInstance = _reflectionHelper.GetInstance<IMarketingConnector>(connector.GetType());
            }

            return connectorInstance;
        }

        /// <inheritdoc />
        public void CacheActiveConnectorData()
        {
            // Connectors are refreshed concurrently. CacheConnectorData catches its own
            // exceptions, so one failing connector does not make Parallel.ForEach throw for the
            // rest.
            Parallel.ForEach(GetActiveConnectors(), (connector) =>
            {
                CacheConnectorData(connector);
            });
        }

        /// <inheritdoc />
        public bool SaveConnectorCredentials(ConnectorCredentials credentials)
        {
            bool insertResult = false;

            if (credentials.ConnectorInstanceId == Guid.Empty)
            {
                credentials.ConnectorInstanceId = Guid.NewGuid();
            }

            // ConnectorName must not be null. The trimmed name is what gets stored and later shown
            // as the active connector's Name.
            credentials.ConnectorName = credentials.ConnectorName.Trim();

            ConnectorCredentialStoreData storeCredentials = CreateCredentialStoreDataForSave(credentials);
            // Null here means encryption returned an empty string. Nothing is written and the
            // method returns false.
            if (storeCredentials != null)
            {
                // If a record with the same instanceId:connectorId identifier exists, it is
                // updated in place. Otherwise a new record is added.
                ConnectorCredentialStoreData existing = GetConnectorStoreCredentials(GetCredentialIdentifier(credentials));

                if (existing != null)
                {
                    insertResult = UpdateConnectorCredentials(existing, storeCredentials);
                }
                else
                {
                    insertResult = AddConnectorCredentials(storeCredentials);
                }
            }

            return insertResult;
        }

        /// <inheritdoc />
        public ConnectorCredentials GetConnectorCredentials(string connectorId, string connectorInstanceId)
        {
            // The cache is checked first with the connectorId/instanceId key. Only a miss reads
            // and decrypts the store record.
            string cacheKey = GetConnectorCredentialsCacheKey(connectorId, connectorInstanceId);
            ConnectorCredentials credentials = _cacheHelper.GetCachedValue(cacheKey) as ConnectorCredentials;

            if (credentials == null)
            {
                string identifier = CreateIdentifier(connectorId, connectorInstanceId);
                ConnectorCredentialStoreData storeCredentials = GetConnectorStoreCredentials(identifier);

                if (storeCredentials != null)
                {
                    // The same identifier string must be passed here as to Encrypt in
                    // CreateCredentialStoreDataForSave, so connectorId and instanceId have to
                    // match the saved values exactly.
                    string decryptedValue = _encryptionService.Decrypt(identifier, storeCredentials.EncryptedCredentials);
                    // A blank decryption result deletes the stored record through
                    // RemoveCredentials, and the method returns null.
                    if (string.IsNullOrWhiteSpace(decryptedValue))
                    {
                        RemoveCredentials(connectorId, connectorInstanceId);
                    }
                    else
                    {
                        credentials = _serializer.Deserialize<ConnectorCredentials>(decryptedValue);
                        // Only successfully deserialized credentials are cached. A missing record
                        // leaves nothing cached, so each later call reads the store again.
                        _cacheHelper.SetCacheValue(cacheKey, credentials);
                    }
                }
            }

            return credentials;
        }

        /// <inheritdoc />
        public bool RemoveCredentials(string connectorId, string connectorInstanceId)
        {
            bool removeConnectorResult = false;
            string identifier = CreateIdentifier(connectorId, connectorInstanceId);
            // The record is looked up before taking the lock. Inside the lock its existence is
            // checked again by external id before deleting.
            ConnectorCredentialStoreData storeData = GetConnectorStoreCredentials(identifier);
            lock (_removeConnectorLock)
            {
                if (_dataStoreService.GetData<ConnectorCredentialStoreData>(MAICredentialsStoreName, _ddsHelper.GetExternalId(storeData)) != null)
                {
                    try
                    {
                        // The credential record is deleted first. If a later step in this block
                        // throws, the exception is logged and false is returned, even though the
                        // record is already gone.
                        _dataStoreService.DeleteData<ConnectorCredentialStoreData>(MAICredentialsStoreName, _ddsHelper.GetExternalId(storeData));

                        // Only the first ActiveConnectorData record is edited. Removing an
                        // identifier that is not in the dictionary leaves it unchanged.
                        ActiveConnectorData activeConnectors = _dataStoreService.GetAllData<ActiveConnectorData>(MAIActiveConnectorsStoreName).FirstOrDefault();
                        activeConnectors.ActiveConnectors.Remove(identifier);
                        _dataStoreService.StoreData(MAIActiveConnectorsStoreName, activeConnectors);

                        string connectorCacheKey = GetConnectorCredentialsCacheKey(connectorId, connectorInstanceId);

                        // Both the cached credentials and the cached active list are evicted, so
                        // the next GetActiveConnectors call rebuilds without the removed instance.
                        _cacheHelper.Remove(connectorCacheKey);
                        _cacheHelper.Remove(cacheKeyActiveConnectors);

                        _marketingConnectorEvents.RaiseMarketingConnectorEvent("ConnectorRemovedEvent", new RemovedConnectorEventArgs { ConnectorId = connectorId, ConnectorInstanceId = connectorInstanceId });

                        removeConnectorResult = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.Warning("Unable to remove credentials for " + identifier + ".", ex);
                    }
                }
                else
                {
                    _logger.Warning("Unable to remove credentials for " + identifier + ".  Credentials not found.", null);
                }
            }
            return removeConnectorResult;
        }

        /// <inheritdoc />
        public List<IMarketingConnector> GetActiveConnectors()
        {
            //Check Cache first
            List<IMarketingConnector> activeConnectors = _cacheHelper.GetCachedValue(cacheKeyActiveConnectors) as List<IMarketingConnector>;

            //If not in cache, then search for installed connectors
            if (activeConnectors == null || !(activeConnectors.Any()))
            {
                List<IMarketingConnector> installedConnectors = GetConnectors();
                ActiveConnectorData activeConnectorData = _dataStoreService.GetAllData<ActiveConnectorData>(MAIActiveConnectorsStoreName).FirstOrDefault();

                activeConnectors = new List<IMarketingConnector>();
                if (activeConnectorData != null)
                {
                    foreach (KeyValuePair<string, object> connectorEntry in activeConnectorData.ActiveConnectors)
                    {
                        // Keys have the form "instanceId:connectorId". For "1111…:2222…", index 1
                        // gives connector 2222… and index 0 gives instance 1111…. A key that is
                        // not two Guids separated by a colon makes Guid.Parse throw.
                        Guid activeConnectorId = Guid.Parse(connectorEntry.Key.Split(':')[1]);
                        Guid activeConnectorInstanceId = Guid.Parse(connectorEntry.Key.Split(':')[0]);
                        // Entries whose connector type is no longer installed are skipped
                        // silently.
                        IMarketingConnector installedConnector = installedConnectors.Find(mc => mc.Id == activeConnectorId);

                        if (installedConnector != null)
                        {
                            // Each active entry gets its own instance. InstanceId and the display
                            // Name come from the dictionary entry, whose value is the
                            // ConnectorName saved by UpdateActiveConnectorStore.
                            IMarketingConnector activeConnectorInstance = _reflectionHelper.GetInstance<IMarketingConnector>(installedConnector.GetType());
                            activeConnectorInstance.InstanceId = activeConnectorInstanceId;
                            activeConnectorInstance.Name = connectorEntry.Value.ToString();
                            activeConnectors.Add(activeConnectorInstance);
                        }
                    }
                }

                _cacheHelper.SetCacheValue(cacheKeyActiveConnectors, activeConnectors);
            }

            return activeConnectors;
        }

        #endregion

        #region StoreHelpers

        /// <summary>
        /// Gets the Connector Credential Store Data for a specific Id
        /// </summary>
        /// <param name="identifier">The Id string</param>
        /// <returns>Credential Store data</returns>
        private ConnectorCredentialStoreData GetConnectorStoreCredentials(string identifier)
        {
            // Every credential record is loaded and compared by identifier, and the first match is
            // returned. Null means no record matches.
            return _dataStoreService.GetAllData<ConnectorCredentialStoreData>(MAICredentialsStoreName).FirstOrDefault(csd => GetCredentialIdentifier(csd) == identifier);
        }
        #endregion

        #region DataSource/Field Methods

        /// <inheritdoc />
        public IEnumerable<ConnectorDataSource> GetDataSources(IMarketingConnector connector)
        {
            string connectorIdentifier = GetCredentialIdentifier(connector);
            string cacheKey = GetDataSourceCacheKey(connectorIdentifier);
            IEnumerable<ConnectorDataSource> dataSources = _cacheHelper.GetCachedValue(cacheKey) as IEnumerable<ConnectorDataSource>;

            // An empty cached list also triggers a refetch, so a connector that has no data
            // sources is asked again on every call.
            if (dataSources == null || dataSources.Count() == 0)
            {
                dataSources = GetDataSourcesAndRaiseEvent(connector);
                _cacheHelper.SetCacheValue(cacheKey, dataSources);
            }

            return dataSources;
        }

        /// <inheritdoc />
        public IEnumerable<Field> GetDataSourceFields(IMarketingConnector connector, ConnectorDataSource dataSource)
        {
            string connectorIdentifier = GetCredentialIdentifier(connector);
            string cacheKey = GetFieldsCacheKey(connectorIdentifier, dataSource.Id.ToString());
            IEnumerable<Field> dataSourceFields = _cacheHelper.GetCachedValue(cacheKey) as IEnumerable<Field>;

            // Unlike data sources, an empty field list is kept. The empty lists that
            // CacheConnectorData caches for invalid credentials are therefore returned without
            // contacting the connector again.
            if (dataSourceFields == null)
            {
                dataSourceFields = GetDataSourceFieldsAndRaiseEvent(connector, dataSource);
                _cacheHelper.SetCacheValue(cacheKey, dataSourceFields);
            }

            return dataSourceFields;
        }

        /// <inheritdoc />
        public IEnumerable<SubmissionTarget> GetSubmissionTargets(IMarketingConnector connector, long datasourceId)
        {
            IEnumerable<SubmissionTarget> submissionTargets = Enumerable.Empty<SubmissionTarget>();
            // The data source comes from the cached list. The result is empty, never null, when
            // the id is not found or the source has no submission targets.
            ConnectorDataSource dataSource = GetDataSources(connector).FirstOrDefault(ds => ds.Id == datasourceId);

            if (dataSource != null && dataSource.SubmissionTargets != null)
            {
                submissionTargets = dataSource.SubmissionTargets;
            }

            return submissionTargets;
        }

        #endregion

        #region GlobalSettings

        /// <inheritdoc />
        public GlobalSettings GetGlobalSettings()
        {
            //Check Cache first
            GlobalSettings settings = _cacheHelper.GetCachedValue(GlobalSettingCacheKey) as GlobalSettings;

            //if not in cache, get from DDS
            if (settings == null)
            {
                // Records are sorted by LastUpdated ascending, so the one with the earliest
                // timestamp is used when several exist.
                settings = _dataStoreService.GetAllData<GlobalSettings>(GlobalSettingsStoreName).OrderBy(x => x.LastUpdated).FirstOrDefault();

                if (settings == null)
                {
                    // With no stored record, defaults are created and written to the store, so
                    // later calls and other servers read the same record instead of recreating it.
                    settings = new GlobalSettings()
                    {
                        EnableFormAutoFill = true,
                        HideSubmissionError = true,
                        LastUpdated = DateTime.UtcNow
                    };
                    _dataStoreService.StoreData(GlobalSettingsStoreName, settings);
                }

                _cacheHelper.SetCacheValue(GlobalSettingCacheKey, settings);
            }

            return settings;
        }

        #endregion

        #region Entity Options

        /// <inheritdoc />
        public EntityProfile GetCurrentEntity(IMarketingConnector connector, ConnectorDataSource datasource)
        {
            EntityProfile currentEntity = null;

            // Dont fetch cookie / Lead if visitor groups are not hit
            if (_personalizationEvaluator.Personalize())
            {
                //Get the current Entity from _cacheHelper, or if null, then from the connector.
                List<CookieData> connectorCookie = _cookieHelper.GetTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString());

                if (connectorCookie != null && connectorCookie.Any())
                {
                    CookieData cookieData = connectorCookie.Where(c => c.DatasourceId == datasource.Id.ToString()).FirstOrDefault();

                    if (cookieData != null)
                    {
                        string entityId = cookieData.EntityId;
                        string identifier = GetCredentialIdentifier(connector);
                        string cacheKey = string.Format(sessionVariableCurrentEntityPrefix, entityId, datasource.Id, identifier);
                        string requestQueryConnector = string.Format(requestVariableQueryConnectorPrefix, entityId, datasource.Id, identifier);
                        // True when no failure flag has been set for this entity in the current
                        // request, and also true when there is no HttpContext.
                        var checkMidTierExecuted = _httpContextAccessor.HttpContext?.Items[requestQueryConnector] == null;

                        // The cache returns a stored profile or runs GetEntity to load one. Loaded
                        // profiles are kept with a 10-minute sliding timeout and tied to the
                        // master key.
                        currentEntity = _cacheHelper.GetValue(cacheKey, () => GetEntity(connector, datasource, entityId),
                                        new CacheEvictionPolicy(new TimeSpan(0, cacheExpiration, 0), CacheTimeoutType.Sliding, null, new[] { masterCacheKey })) as EntityProfile;

                        // Mark the connector query as failed for this request
                        if (currentEntity == null & checkMidTierExecuted && _httpContextAccessor.HttpContext != null)
                        {
                            _httpContextAccessor.HttpContext.Items[requestQueryConnector] = "false";
                        }
                    }
                }
            }
            else
            {
                _cookieHelper.RemoveTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString(), datasource.Id.ToString());
            }

            return currentEntity;
        }

        /// <inheritdoc />
        public EntityProfile GetEntity(IMarketingConnector connector, ConnectorDataSource datasource, string entityId)
        {
            EntityProfile currentEntity = null;
            string identifier = GetCredentialIdentifier(connector);
            string requestQueryConnector = string.Format(requestVariableQueryConnectorPrefix, entityId, datasource.Id, identifier);
            //Once we got error for given enity from source , dont fetch it
            if (!"false".Equals(_httpContextAccessor.HttpContext?.Items[requestQueryConnector] ?? ""))
            {
                try
                {
                    //Get the current Entity from connector.
                    currentEntity = connector.GetEntity(datasource, entityId);

                    // The fetched event fires only for a profile with fields. A profile with no
                    // fields is still returned; only a warning is logged.
                    if (currentEntity != null && currentEntity.Fields != null && currentEntity.Fields.Any())
                    {
                        _marketingConnectorEvents.RaiseMarketingConnectorEvent("FetchedEntityEvent",
                                                                                           new EntityEventArgs { Connector = connector, DataSource = datasource, EntityId = entityId, EntityData = currentEntity.Fields });
                    }
                    else
                    {
                        _logger.Warning($"Cannot retrieve entity with Id {entityId} from {connector.Name} : {datasource.Name}. Please check if the entity still exists.", null);
                    }
                }
                catch (EntityNotFoundException ex)
                {
                    // A missing entity clears the tracking cookie entry, so later requests stop
                    // asking for it. Null is returned.
                    _logger.Warning($"Contact {entityId} from {connector.Name} : {datasource.Name} not found. Deleting cookie information", ex);
                    _cookieHelper.RemoveTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString(), datasource.Id.ToString());
                }
                catch (Exception e)
                {
                    // Any other failure is logged and returns null, leaving the cookie in place.
                    _logger.Warning($"Error attempting to get entity with Id {entityId} from {connector.Name} : {datasource.Name}", e);
                }
            }
            return currentEntity;
        }

        /// <inheritdoc />
        public void ClearCurrentEntity(IMarketingConnector connector, ConnectorDataSource datasource, string entityId)
        {
            string identifier = GetCredentialIdentifier(connector);
            // The key must be formatted exactly as in GetCurrentEntity. SaveEntity passes the id
            // returned by the connector here.
            string cacheKey = string.Format(sessionVariableCurrentEntityPrefix, entityId, datasource.Id, identifier);

            _cacheHelper.Remove(cacheKey);
        }

        /// <inheritdoc />
        public string SaveEntity(IMarketingConnector connector, SaveEntityCriteria saveEntityCriteria, Dictionary<string, string> entityData)
        {
            // An empty string is returned when the connector, criteria, data source or data is
            // missing or empty, or when the connector returns no id.
            string updatedEntityId = string.Empty;
            //check if valid connector and values
            if (connector != null && saveEntityCriteria != null && saveEntityCriteria.Datasource != null && entityData != null && entityData.Count > 0)
            {
                // This event carries the unfiltered data and an empty EntityId, and is raised
                // before any connector call.
                _marketingConnectorEvents.RaiseMarketingConnectorEventSync("SubmittingEntityEvent",
                                                                                           new EntityEventArgs { Connector = connector, DataSource = saveEntityCriteria.Datasource, EntityId = string.Empty, EntityData = entityData });

                //remove any items that are empty to prevent overwriting field values.
                Dictionary<string, string> updatedEntityData = entityData.Where(pair => !String.IsNullOrWhiteSpace(pair.Value)).ToDictionary(pair => pair.Key, pair => pair.Value);

                // Whether to create or update depends on the entity found through the tracking
                // cookie, so a visitor without a cookie entry always creates a new entity.
                EntityProfile currentEntity = GetCurrentEntity(connector, saveEntityCriteria.Datasource);

                //Check if there's a submission target and create/update based on a submission target
                if (saveEntityCriteria.SubmissionTarget != null)
                {
                    if (currentEntity == null)
                    {
                        updatedEntityId = connector.CreateEntity(saveEntityCriteria.SubmissionTarget, updatedEntityData);
                    }
                    else
                    {
                        updatedEntityId = connector.UpdateEntity(currentEntity.Id, saveEntityCriteria.SubmissionTarget, updatedEntityData);
                    }
                }
                else
                {
                    if (currentEntity == null)
                    {
                        updatedEntityId = connector.CreateEntity(saveEntityCriteria.Datasource, updatedEntityData);
                    }
                    else
                    {
                        updatedEntityId = connector.UpdateEntity(currentEntity.Id, saveEntityCriteria.Datasource, updatedEntityData);
                    }
                }

                if (!String.IsNullOrWhiteSpace(updatedEntityId))
                {
                    // The submitted event carries the original data, including blank values, and
                    // the id the connector returned.
                    _marketingConnectorEvents.RaiseMarketingConnectorEvent("SubmittedEntityEvent",
                                                                                       new EntityEventArgs { Connector = connector, DataSource = saveEntityCriteria.Datasource, EntityId = updatedEntityId, EntityData = entityData });

                    //Clear the cached entity since it may have changed
                    ClearCurrentEntity(connector, saveEntityCriteria.Datasource, updatedEntityId);

                    //Update the profile Id in the cookie - this will be what allows us to update their profile info in the future with subsequent form submissions
                    ProcessCookie(connector, saveEntityCriteria.Datasource, updatedEntityId);
                }
            }

            return updatedEntityId;
        }
        #endregion


        #region Helpers
        /// <summary>
        /// Runs only for personalized visitors. It either sets the entity id on the existing entry
        /// for the data source or appends a new entry, then writes the whole list back.
        /// </summary>
        internal void ProcessCookie(IMarketingConnector connector, ConnectorDataSource datasource, string entityId)
        {
            if (_personalizationEvaluator.Personalize())
            {
                List<CookieData> connectorCookie = _cookieHelper.GetTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString());
                // Unlike GetCurrentEntity, this path uses the returned cookie list directly, so
                // the cookie helper must return a list rather than null here.
                CookieData cookieData = connectorCookie.Where(c => c.DatasourceId == datasource.Id.ToString()).FirstOrDefault();

                if (cookieData != null)
                {
                    cookieData.EntityId = entityId;
                }
                else
                {
                    connectorCookie.Add(new CookieData {
                        DatasourceId = datasource.Id.ToString(),
                        EntityId = entityId.ToString()
                    });
                }

                _cookieHelper.UpsertTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString(), connectorCookie);
            }
        }

        /// <inheritdoc />
        public void CacheConnectorData(IMarketingConnector connector)
        {
            try
            {
                string connectorIdentifier = GetCredentialIdentifier(connector);
                string cacheKey = GetDataSourceCacheKey(connectorIdentifier);
                // The data-source entry is removed before refetching. If the fetch throws, the
                // cache stays empty and GetDataSources fetches again on its next call.
                _cacheHelper.Remove(cacheKey);
                IEnumerable<ConnectorDataSource> connectorDs = GetDataSourcesAndRaiseEvent(connector);
                // The loop below walks connectorDs while failed sources are removed from this
                // copy. Modifying the collection being iterated would throw.
                List<ConnectorDataSource> dsList = new List<ConnectorDataSource>(connectorDs);

                foreach (ConnectorDataSource df in connectorDs)
                {
                    string dataSourceFieldsCacheKey = GetFieldsCacheKey(connectorIdentifier, df.Id.ToString());

                    try
                    {
                        IEnumerable<Field> dataSourceFields = GetDataSourceFieldsAndRaiseEvent(connector, df);

                        _cacheHelper.SetCacheValue(dataSourceFieldsCacheKey, dataSourceFields);
                    }
                    catch (ConfigurationInvalidException e)
                    {
                        // Invalid credentials affect every data source. Each one gets an empty
                        // field list, the data-source list is cleared and the loop stops, so an
                        // empty list is cached below.
                        foreach (ConnectorDataSource ds in dsList)
                        {
                            _cacheHelper.SetCacheValue(GetFieldsCacheKey(connectorIdentifier, ds.Id.ToString()), Enumerable.Empty<Field>());
                        }
                        dsList.Clear();

                        _logger.Error("Credentials are invalid for connector: " + connector.Name, e);

                        break;
                    }
                    catch (Exception e)
                    {
                        // Any other failure drops only this data source from the cached list and
                        // continues with the next one.
                        dsList.Remove(df);
                        _logger.Error("Failed to GetDataSourceFields from connector:datasource - " + connector.Name + ":" + df.Name, e);
                    }
                }

                // Only data sources whose fields loaded successfully are cached. When nothing
                // loaded, the cached list is empty and GetDataSources treats it as a miss.
                _cacheHelper.SetCacheValue(cacheKey, dsList);
            }
            catch (Exception e)
            {
                // This catch covers the data-source fetch itself. On failure the data-source cache
                // key stays removed.
                _logger.Error("Failed to GetDataSources connector - " + connector.Name, e);
            }
        }

        internal string GetDataSourceCacheKey(string connectorIdentifier)
        {
            return string.Format(cacheKeyConnectorDataSourcesPrefix, connectorIdentifier);
        }

        internal string GetFieldsCacheKey(string connectorIdentifier, string dataSourceId)
        {
            return string.Format(cacheKeyConnectorDataSourceFieldsPrefix, connectorIdentifier, dataSourceId);
        }

        internal string GetConnectorCredentialsCacheKey(string connectorId, string connectorInstanceId)
        {
            return string.Format(cacheKeyConnectorCredentialsPrefix, connectorId, connectorInstanceId);
        }

        /// <summary>
        /// Returns a connector identifier
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <returns>The identifier.</returns>
        internal string GetCredentialIdentifier(IMarketingConnector connector)
        {
            return CreateIdentifier(connector.Id.ToString(), connector.InstanceId.ToString());
        }

        internal string GetCredentialIdentifier(ConnectorCredentialStoreData credentials)
        {
            return CreateIdentifier(credentials.ConnectorId.ToString(), credentials.ConnectorInstanceId.ToString());
        }

        internal string GetCredentialIdentifier(ConnectorCredentials credentials)
        {
            return CreateIdentifier(credentials.ConnectorId.ToString(), credentials.ConnectorInstanceId.ToString());
        }

        /// <summary>
        /// The instance id comes first. Instance "1111…" and connector "2222…" give "1111…:2222…",
        /// the order GetActiveConnectors splits on.
        /// </summary>
        private string CreateIdentifier(string connectorId, string instanceId)
        {
            return instanceId + ":" + connectorId;
        }

        /// <summary>
        /// Gets the ConnectorCredentialStoreData object from the unencrypted ConnectorCredentials.
        /// </summary>
        /// <param name="credentialData">Unencrypted credentials</param>
        /// <returns>Created object</returns>
        private ConnectorCredentialStoreData CreateCredentialStoreDataForSave(ConnectorCredentials credentialData)
        {
            // The JSON form of the credentials is encrypted with the identifier. The record cannot
            // be decrypted later unless the same ConnectorId and ConnectorInstanceId are supplied.
            string serializedCredentials = _serializer.Serialize(credentialData);
            string encryptedCredentials = _encryptionService.Encrypt(GetCredentialIdentifier(credentialData), serializedCredentials);
            if (!string.IsNullOrEmpty(encryptedCredentials))
            {
                return new ConnectorCredentialStoreData()
                {
                    ConnectorName = credentialData.ConnectorName,
                    ConnectorId = credentialData.ConnectorId,
                    ConnectorInstanceId = credentialData.ConnectorInstanceId,
                    EncryptedCredentials = encryptedCredentials
                };
            }

            // Null tells SaveConnectorCredentials that encryption failed, and nothing is stored.
            return null;
        }

        /// <summary>
        /// Updates the credential data in the Data Store.
        /// If that is successful, it will also update the Active Connector Stores
        /// </summary>
        /// <param name="existingCredentialData">The current store data object</param>
        /// <param name="updatedCredentialData">The updated store data object</param>
        /// <returns>Success</returns>
        private bool UpdateConnectorCredentials(ConnectorCredentialStoreData existingCredentialData, ConnectorCredentialStoreData updatedCredentialData)
        {
            // The existing record's external id is the target, so the record keeps its identity
            // while its contents are replaced.
            bool updateCredentialResult = _dataStoreService.UpdateData<ConnectorCredentialStoreData>(MAICredentialsStoreName, _ddsHelper.GetExternalId(existingCredentialData), updatedCredentialData);

            if (updateCredentialResult)
            {
                // The active-store update and cache refresh run only after the credential update
                // succeeds. The return value still reflects only the credential update.
                bool updateStoresResult = UpdateActiveConnectorStore(updatedCredentialData);

                if (updateStoresResult)
                {
                    // add is false, so no ConnectorAddedEvent is raised for an update.
                    CacheConnectorData(updatedCredentialData.ConnectorId, updatedCredentialData.ConnectorInstanceId, false);
                }
                else
                {
                    _logger.Warning($"Unable to update Active Connectors.", null);
                }
            }

            return updateCredentialResult;
        }

        /// <summary>
        /// Adds the Connector Credential Store Data into the Data Store.
        /// If that is successful it will add the data to the Active Connector Store
        /// </summary>
        /// <param name="credentialData">The data object to add</param>
        /// <returns>Success</returns>
        private bool AddConnectorCredentials(ConnectorCredentialStoreData credentialData)
        {
            bool addConnectorResult = false;
            // An empty Guid from StoreData is treated as a failed insert, and the active store is
            // left untouched.
            if (_dataStoreService.StoreData(MAICredentialsStoreName, credentialData) != Guid.Empty)
            {
                addConnectorResult = UpdateActiveConnectorStore(credentialData);
            }

            if (addConnectorResult)
            {
                // The cache refresh and ConnectorAddedEvent happen only when both the credential
                // insert and the active-store update succeeded.
                CacheConnectorData(credentialData.ConnectorId, credentialData.ConnectorInstanceId, true);
            }

            return addConnectorResult;
        }

        /// <summary>
        /// Gets a fresh connector for the id, gives it the instance id and refreshes its caches. An
        /// unknown connector id does nothing, not even the event.
        /// </summary>
        private void CacheConnectorData(Guid connectorId, Guid connectorInstanceId, bool add)
        {
            IMarketingConnector connector = GetConnector(connectorId);

            if (connector != null)
            {
                connector.InstanceId = connectorInstanceId;
                CacheConnectorData(connector);

                if (add)
                {
                    _marketingConnectorEvents.RaiseMarketingConnectorEvent("ConnectorAddedEvent", new ConnectorEventArgs { Connector = connector });
                }
            }
        }

        private bool UpdateActiveConnectorStore(ConnectorCredentialStoreData credentialData)
        {
            bool updateStoreResult;
            ActiveConnectorData activeConnectors = _dataStoreService.GetAllData<ActiveConnectorData>(MAIActiveConnectorsStoreName).FirstOrDefault();
            string identifier = GetCredentialIdentifier(credentialData);

            if (activeConnectors != null)
            {
                // Removing and re-adding the existing key replaces the stored name, so a renamed
                // connector shows its new name. Add alone would throw on a duplicate key.
                if (activeConnectors.ActiveConnectors.ContainsKey(identifier))
                {
                    activeConnectors.ActiveConnectors.Remove(identifier);
                    activeConnectors.ActiveConnectors.Add(identifier, credentialData.ConnectorName);
                }
                else
                {
                    activeConnectors.ActiveConnectors.Add(identifier, credentialData.ConnectorName);
                }

                updateStoreResult = _dataStoreService.UpdateData<ActiveConnectorData>(MAIActiveConnectorsStoreName, _ddsHelper.GetExternalId(activeConnectors), activeConnectors);
            }
            else
            {
                // The first active connector creates the record. The StoreData result is not
                // checked on this branch, and true is returned.
                activeConnectors = new ActiveConnectorData()
                {
                    ActiveConnectors = new Dictionary<string, object>()
                };
                activeConnectors.ActiveConnectors.Add(identifier, credentialData.ConnectorName);
                _dataStoreService.StoreData(MAIActiveConnectorsStoreName, activeConnectors);
                updateStoreResult = true;
            }

            //Clear the cache so it can be refreshed the next time it is needed.
            if (updateStoreResult)
            {
                // Both caches are evicted only after a successful write, so readers rebuild from
                // the store on their next call.
                _cacheHelper.Remove(cacheKeyActiveConnectors);

                string connectorCacheKey = GetConnectorCredentialsCacheKey(credentialData.ConnectorId.ToString(), credentialData.ConnectorInstanceId.ToString());

                _cacheHelper.Remove(connectorCacheKey);
            }


            return updateStoreResult;
        }

        #region Raise Events
        private IEnumerable<ConnectorDataSource> GetDataSourcesAndRaiseEvent(IMarketingConnector connector)
        {
            // Each fetch from the connector raises the event, including refreshes done by
            // CacheConnectorData.
            IEnumerable<ConnectorDataSource> connectorDataSources = connector.GetDataSources();
            _marketingConnectorEvents.RaiseMarketingConnectorEvent("FetchedDataSourcesEvent",
                                                                               new DataSourceEventArgs { Connector = connector, DataSources = connectorDataSources });
            return connectorDataSources;
        }

        private IEnumerable<Field> GetDataSourceFieldsAndRaiseEvent(IMarketingConnector connector, ConnectorDataSource dataSource)
        {
            // Fields are requested by data source id. The event carries the whole data source
            // along with the fields.
            IEnumerable<Field> dataFields = connector.GetDataSourceFields(dataSource.Id);
            _marketingConnectorEvents.RaiseMarketingConnectorEvent("FetchedDataSourceFieldsEvent",
                                                                               new DataSourceFieldEventArgs { Connector = connector, DataSource = dataSource, Fields = dataFields });
            return dataFields;
        }
        #endregion Raise Events
        #endregion
    }
}
