/*
 * Wraps the EPiServer CacheManager with a per-instance key prefix and a static list of the keys it
 * has inserted, and uses EPiServer events to spread invalidation and key listings between servers.
 * Insert and GetOrCreate build the prefixed key with BuildCacheKey, record it through StoreKey
 * under _lockKey, then insert into CacheManager. Dirty raises DumpCache or UpdateCacheKey, and the
 * handlers subscribed in the constructor answer with RemoveLocal. RefreshCacheContents raises
 * GetCacheKeys with a serialized request. GetCacheKeysHandler replies on the same event with this
 * server's key list and gathers incoming replies into the CacheContents entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Xml;
using System.Xml.Serialization;
using EPiServer.Events.Clients;
using EPiServer.Framework.Cache;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Caching.Events;
using EPiServer.ServiceLocation;
using EPiServer.Web;

namespace EPiServer.MarketingAutomationIntegration.Caching
{
    /// <remarks>
    /// Must be registered with structuremap.
    /// </remarks>
    [ServiceConfiguration(typeof(ICacheService), Lifecycle = ServiceInstanceScope.Singleton)]
    public partial class CacheService : ICacheService
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        /// <summary>
        /// Static, so one lock is shared by every instance; StoreKey, RemoveKey, the copy-and-clear
        /// in RemoveLocal() and the serialization of the key list all take it.
        /// </summary>
        private static readonly object _lockKey = new object();
        /// <summary>
        /// Static list of full prefixed keys for all instances together; StoreKey's Contains check
        /// keeps it free of duplicates.
        /// </summary>
        private static readonly List<string> _cacheKeys = new List<string>();
        /// <summary>
        /// Prepended by BuildCacheKey as "prefix::key" unless the key already starts with it.
        /// </summary>
        private readonly string _cacheKeyPrefix;
        /// <summary>
        /// Stored without the prefix and never passed to StoreKey, so it is not in the key list and
        /// RemoveLocal() leaves it in place.
        /// </summary>
        private const string KEY_CACHECONTENTS = "CacheContents";

        /// <summary>
        /// Each instance constructed adds its own handlers to the three events, so every instance
        /// reacts to each broadcast.
        /// </summary>
        public CacheService(string cacheName)
        {
            _cacheKeyPrefix = cacheName;

            // Upon initializtion subscribe to the CacheEventListener event.
            // This is how content from remote sites are being broadcast bypassing the HTTP module
            Event.Get(CacheEventType.DumpCache).Raised += DumpCacheHandler;

            // Listen for events to remove a specific cache item
            Event.Get(CacheEventType.UpdateCacheKey).Raised += UpdateCacheKeyHandler;

            // Listen for events to provide a comprehensive list of all keys in the cache
            Event.Get(CacheEventType.GetCacheKeys).Raised += GetCacheKeysHandler;
        }

        /// <summary>
        /// The key is recorded before insertion. The policy is absolute: with 30, the entry expires
        /// 30 minutes after insertion however often it is read.
        /// </summary>
        public virtual void Insert(string key, object value, double absoluteCacheMinutes)
        {
            var consistentKey = BuildCacheKey(key);
            _logger.Debug("Insert into cache, cache key: {0}", consistentKey);
            StoreKey(consistentKey);
            CacheManager.Insert(consistentKey, value, new CacheEvictionPolicy(TimeSpan.FromMinutes(absoluteCacheMinutes), CacheTimeoutType.Absolute));
        }

        /// <summary>
        /// No eviction policy is given, so CacheManager's default expiry applies.
        /// </summary>
        public virtual void Insert(string key, object value)
        {
            var consistentKey = BuildCacheKey(key);
            _logger.Debug("Insert into cache, cache key: {0}", consistentKey);
            StoreKey(consistentKey);
            CacheManager.Insert(consistentKey, value);
        }

        /// <summary>
        /// Returns the raw entry cast to T; for a reference type a miss gives null.
        /// </summary>
        public virtual T Get<T>(string key)
        {
            var consistentKey = BuildCacheKey(key);
            _logger.Debug("Get item from cache, cache key: {0}", consistentKey);

            return (T)CacheManager.Get(consistentKey);
        }

        #region Members implemented by ServiceImpl.

        public List<string> CacheKeys { get { return _cacheKeys; } }

        public CacheContents CacheContents
        {
            get
            {
                // Creates the entry lazily when it is missing or holds another type, stamping it
                // with this server's identity.
                if (!(CacheManager.Get(KEY_CACHECONTENTS) is CacheContents))
                {
                    CacheManager.Insert(KEY_CACHECONTENTS, new CacheContents()
                    {
                        BroadcastRequest = new CacheBroadcastInfo(),
                        CurrentServer = ServerIdentity
                    });
                }
                // Reads again so that the entry just inserted is returned.
                return CacheManager.Get(KEY_CACHECONTENTS) as CacheContents;
            }
            protected set
            {
                // Handlers modify the object they read and then write it back through this setter.
                CacheManager.Insert(KEY_CACHECONTENTS, value);
            }
        }

        public void Dirty()
        {
            _logger.Debug("Dirty all cache item");

            // Raise the explicit DUMP CACHE event which clears local and remote caches.
            Event.Get(CacheEventType.DumpCache).Raise(Guid.NewGuid(), null);
        }

        /// <summary>
        /// The key is prefixed before the event is raised. For example, with prefix "MA", "x"
        /// becomes "MA::x"; RemoveLocal then calls BuildCacheKey("MA::x"), which returns it
        /// unchanged because it already starts with "MA".
        /// </summary>
        public void Dirty(string key)
        {
            var consistentKey = BuildCacheKey(key);
            _logger.Debug("Dirty cache, cache key: {0}", consistentKey);

            // Raise the UPDATE CACHE KEY event to cascade to remote nodes.
            Event.Get(CacheEventType.UpdateCacheKey).Raise(Guid.NewGuid(), consistentKey);
        }

        public void RefreshCacheContents()
        {
            _logger.Debug("Triggering a cache content refresh event from " + ServerIdentity);
            // The request names the asking server and time; receivers store it in their
            // CacheContents.BroadcastRequest.
            CacheBroadcastInfo requestInfo = new CacheBroadcastInfo()
            {
                BroadcastRequestedBy = ServerIdentity,
                BroadcastRequestedAt = DateTime.Now,
            };

            XmlSerializer requestInfoSerializer = new XmlSerializer(requestInfo.GetType());
            StringWriter requestInfoSw = new StringWriter();

            requestInfoSerializer.Serialize(requestInfoSw, requestInfo);
            /*
             * The broad cast will trigger the target servers to serizliae their keys and respond,
             * says if there is 10 servers online, the broadcast server will recevie its self's key's
             * broad cast and 9 servers' keys response.
             */
            Event.Get(CacheEventType.GetCacheKeys).Raise(Guid.NewGuid(), requestInfoSw.ToString());
        }

        /// <summary>
        /// Used to tell servers apart: the machine name plus the site name and current site
        /// definition id in parentheses, or " (no web context)" when there is no hosting site name.
        /// Responses are matched on this string.
        /// </summary>
        public string ServerIdentity
        {
            get
            {
                var serverIdentity = Environment.MachineName;
                if (!string.IsNullOrEmpty(HostingEnvironment.SiteName))
                {
                    serverIdentity += string.Format(" ({0} - {1})", HostingEnvironment.SiteName, SiteDefinition.Current.Id);
                }
                else
                {
                    serverIdentity += " (no web context)";
                }
                return serverIdentity;
            }
        }

        #endregion

        #region Remote Invalidation

        public void RemoveLocal(string key)
        {
            _logger.Debug("Manually remove local cache key: " + key);

            var consistentKey = BuildCacheKey(key);
            // The key is removed from the tracked list whether or not an entry was found.
            if (CacheManager.Get(consistentKey) != null)
            {
                _logger.Debug("Local Cache key found and being manually removed: " + key);
                CacheManager.Remove(consistentKey);
                _logger.Debug("Local Cache key successfully removed manually: " + key);
            }
            else
            {
                _logger.Debug("Local Cache key not found for manual remove: " + key);
            }

            RemoveKey(consistentKey);
        }

        public void RemoveLocal()
        {
            _logger.Information("Removing all local cache...");
            // Returns early when nothing is tracked.
            if (CacheKeys.Count < 1)
            {
                return;
            }

            List<string> keys;
            // Copies and clears under the lock so that CacheManager removals run outside it; keys
            // stored after the clear stay tracked.
            lock (_lockKey)
            {
                keys = new List<string>(CacheKeys);
                CacheKeys.Clear();
            }

            foreach (var key in keys)
            {
                CacheManager.Remove(key);
            }
            _logger.Information("Local cache removed.");
        }

        protected void DumpCacheHandler(object sender, EPiServer.Events.EventNotificationEventArgs e)
        {
            // The event parameter is ignored; every tracked key of every prefix is removed.
            RemoveLocal();
        }

        protected void UpdateCacheKeyHandler(object sender, EPiServer.Events.EventNotificationEventArgs e)
        {
            // The parameter is the already-prefixed key. A parameter that is not a string becomes
            // null, and BuildCacheKey then throws ArgumentNullException.
            RemoveLocal(e.Param as string);
        }

        /// <summary>
        /// If the <see cref="CacheBroadcastInfo"/> existed, broadcast the cache key list.
        /// </summary>
        /// <remarks>
        /// This method is called by the <see cref="CacheEventType.GetCacheKeys"/> event.
        /// </remarks>
        protected void GetCacheKeysHandler(object sender, EPiServer.Events.EventNotificationEventArgs e)
        {
            // A single event carries both requests and responses; the handler tells them apart by
            // which XML type the payload can be deserialized as.
            CacheBroadcastInfo requestInfo = null;
            CacheContentResponse responseInfo = null;

            XmlSerializer serializer = new XmlSerializer(typeof(CacheBroadcastInfo));
            XmlTextReader reader = new XmlTextReader(new StringReader(e.Param as string));
            reader.DtdProcessing = DtdProcessing.Prohibit;
            // The payload is tried as a request first and only then as a response.
            if (serializer.CanDeserialize(reader))
            {
                _logger.Debug("Deserialize data: {0}.", reader);
                requestInfo = (CacheBroadcastInfo)serializer.Deserialize(reader);
            }
            else
            {
                /*
                 * The response purpses, sends the keys from remote nodes.
                 */
                serializer = new XmlSerializer(typeof(CacheContentResponse));
                if (serializer.CanDeserialize(reader))
                {
                    _logger.Debug("Deserialize data: {0}.", reader);
                    responseInfo = (CacheContentResponse)serializer.Deserialize(reader);
                }
            }

            // Request branch: records who asked and when, then broadcasts this server's key list.
            if (requestInfo != null)
            {
                _logger.Debug("Cache broadcast existed by: {0}, at: {1}.", requestInfo.BroadcastRequestedBy, requestInfo.BroadcastRequestedAt.ToString("s"));
                /*
                 * Update the cache contents of the current server.
                 */
                var contents = this.CacheContents;
                contents.BroadcastRequest = requestInfo;
                contents.BroadcastSentAt = DateTime.Now;
                // Reinserts the modified contents into CacheManager.
                this.CacheContents = contents;

                /*
                 * Response the keys.
                 */
                CacheContentResponse response = new CacheContentResponse()
                {
                    Created = DateTime.Now,
                    Keys = CacheKeys,
                    Server = ServerIdentity
                };

                serializer = new XmlSerializer(response.GetType());
                StringWriter responseSw = new StringWriter();
                // Keys refers to the live shared list, so it is serialized under the lock to read
                // a consistent snapshot.
                lock (_lockKey)
                {
                    serializer.Serialize(responseSw, response);
                }
                // The reply is raised on the same GetCacheKeys event, so receiving servers handle
                // it in the response branch.
                Event.Get(CacheEventType.GetCacheKeys).Raise(Guid.NewGuid(), responseSw.ToString());
            }
            else if (responseInfo != null)
            {
                _logger.Debug("Cache broadcast not existed.");

                /*
                 * Update the cache contents of the current server.
                 */
                var contents = this.CacheContents;

                responseInfo.Received = DateTime.Now;
                // Replaces any earlier response from the same server identity, so the contents
                // keep only the latest response from each server.
                var existedContent = contents.Where(item => item.Server == responseInfo.Server).FirstOrDefault();
                if (existedContent != null)
                {
                    contents.Remove(existedContent);
                }
                contents.Add(responseInfo);

                this.CacheContents = contents;
            }
            else
            {
                _logger.Debug("CacheEvent has no CacheBroadcastInfo nor CacheContentResponse.");
            }
        }

        #endregion Remote Invalidation

        #region Cache Key Management

        protected string BuildCacheKey(string cacheKey)
        {
            // Null and empty keys are rejected, so every stored key has a non-empty suffix.
            if (string.IsNullOrEmpty(cacheKey))
            {
                throw new ArgumentNullException("cacheKey");
            }

            // A key that merely starts with the prefix text is kept as is; with prefix "MA",
            // "MAList" is not prefixed.
            if (!cacheKey.StartsWith(_cacheKeyPrefix))
            {
                return string.Format("{0}::{1}", _cacheKeyPrefix, cacheKey);
            }
            return cacheKey;
        }

        private void StoreKey(string key)
        {
            lock (_lockKey)
            {
                // The check keeps repeated inserts of the same key from adding duplicates.
                if (_cacheKeys.Contains(key) == false)
                {
                    _cacheKeys.Add(key);
                }
            }
        }

        private void RemoveKey(string key)
        {
            lock (_lockKey)
            {
                if (_cacheKeys.Contains(key))
                {
                    _cacheKeys.Remove(key);
                }
            }
        }

        #endregion Cache Key Management

        /// <summary>
        /// On a hit, the cached value is returned. On a miss, the factory runs, and only a non-null
        /// result is tracked and cached with absolute expiry. A null factory or a null result
        /// returns null without caching, so the factory runs again on the next call.
        /// </summary>
        public virtual TResult GetOrCreate<TResult>(string key, Func<TResult> resultFactory, double absoluteCacheMinutes)
        {
            var consistentKey = BuildCacheKey(key);

            /*
             * Firstly to retrieve existed object from cache.
             */
            TResult result = (TResult)CacheManager.Get(consistentKey);
            if (result != null)
            {
                _logger.Debug("GetOrCreate: cache hit " + consistentKey);
                return result;
            }
            _logger.Debug("GetOrCreate: cache miss " + consistentKey);

            /*
             * Cache does not contain the object, re-create one and store into cache.
             */
            if (resultFactory != null)
            {
                result = resultFactory();
            }

            if (result == null)
            {
                _logger.Debug("The resultFactory return null object.");
                return result;
            }

            StoreKey(consistentKey);
            CacheManager.Insert(consistentKey, result, new CacheEvictionPolicy(TimeSpan.FromMinutes(absoluteCacheMinutes), CacheTimeoutType.Absolute));
            return result;
        }
    }
}
