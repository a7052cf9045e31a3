namespace Episerver.Marketing.Framework.Caching
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web.Hosting;
    using System.Xml;
    using System.Xml.Serialization;

    using EPiServer;
    using EPiServer.Events;
    using EPiServer.Events.Clients;
    using EPiServer.Framework.Cache;
    using EPiServer.Logging;
    using EPiServer.ServiceLocation;
    using EPiServer.Web;

    using Episerver.Marketing.Framework.Caching.Events;

    /// <summary>
    /// Cache service used for caching
    /// </summary>
    [ServiceConfiguration(typeof(ICacheService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class CacheService : ICacheService
    {
        private readonly string _cacheKeyPrefix;
        private static readonly ILogger _logger = LogManager.GetLogger();
        private static readonly object _lockKey = new object();
        /// <summary>
        /// Static, so every CacheService instance shares one key list and one lock whatever its
        /// prefix. RemoveLocal() therefore clears the entries of all instances.
        /// </summary>
        private static readonly List<string> _cacheKeys = new List<string>();
        private const string KEY_CACHECONTENTS = "CacheContents";
        /// <summary>
        /// Initializes a new instance of the <see cref="CacheService"/> class.
        /// </summary>
        /// <param name="cacheName">unique key for service, each cache gets its own prefix</param>
        public CacheService(string cacheName)
        {
            _cacheKeyPrefix = cacheName;
            // Each instance subscribes to the shared events and never unsubscribes, so every
            // instance handles every broadcast.
            Event.Get(CacheEventType.DumpCache).Raised += DumpCacheHandler;
            Event.Get(CacheEventType.UpdateCacheKey).Raised += UpdateCacheKeyHandler;
            Event.Get(CacheEventType.GetCacheKeys).Raised += GetCacheKeysHandler;
        }

        /// <summary>
        /// Inserts an item to the cache with a cache key and a string dependency.
        /// </summary>
        /// <param name="key">A unique identifier of an item.</param>
        /// <param name="value">An item that will be stored in the cache.</param>
        /// <param name="absoluteCacheMinutes">double-typed absoluteCacheMinutes</param>
        public virtual void Insert(string key, object value, double absoluteCacheMinutes)
        {
            var cacheKey = BuildCacheKey(key);

            _logger.Debug("Insert into cache, cache key: {0}", cacheKey);

            // Recorded so RemoveLocal can find the key later. Entries the cache evicts on its own
            // stay in the list until removed there.
            StoreKey(cacheKey);

            // The timeout is sliding despite the parameter name, so each access restarts it.
            CacheManager.Insert(
                cacheKey,
                value,
                new CacheEvictionPolicy(
                    TimeSpan.FromMinutes(absoluteCacheMinutes), CacheTimeoutType.Sliding));
        }

        /// <summary>
        /// Inserts an item to the cache with a cache key and a string dependency.
        /// </summary>
        /// <param name="key">A unique identifier of an item.</param>
        /// <param name="value">An item that will be stored in the cache.</param>
        public virtual void Insert(string key, object value)
        {
            var cacheKey = BuildCacheKey(key);

            _logger.Debug("Insert into cache, cache key: {0}", cacheKey);

            StoreKey(cacheKey);

            CacheManager.Insert(cacheKey, value);
        }

        /// <summary>
        /// Gets strong type Value by Key object from cache.
        /// </summary>
        /// <typeparam name="T">Type of object to get from Cache.</typeparam>
        /// <param name="key">Key of object to get from Cache</param>
        /// <returns>Object from Cache by Key</returns>
        public virtual T Get<T>(string key)
        {
            var cacheKey = BuildCacheKey(key);

            _logger.Debug("Get item from cache, cache key: {0}", cacheKey);

            // A missing item returns null for reference types. For a value type T the unboxing
            // throws, as does a stored item of another type.
            return (T)CacheManager.Get(cacheKey);
        }

        /// <summary>
        /// Gets Value by Key object from cache.
        /// </summary>
        /// <typeparam name="TResult">Type of object to get from Cache</typeparam>
        /// <param name="key">Key of object to get from Cache</param>
        /// <param name="resultFactory">Func to Invoke if item not found in cache</param>
        /// <param name="absoluteCacheMinutes">Time for item to stay in cache</param>
        /// <returns>Object from Cache by Key</returns>
        public virtual TResult GetOrCreate<TResult>(string key, Func<TResult> resultFactory, double absoluteCacheMinutes)
        {
            var cacheKey = BuildCacheKey(key);
            // A cached null is indistinguishable from a miss. The check and the insert are not
            // atomic, so concurrent misses each run the factory and the last insert wins.
            var cached = CacheManager.Get(cacheKey);
            var item = cached == null ? default(TResult) : (TResult)cached;

            if (cached != null)
            {
                _logger.Debug("GetOrCreate: cache hit " + cacheKey);
                return item;
            }

            _logger.Debug("GetOrCreate: cache miss " + cacheKey);

            if (resultFactory != null)
            {
                item = resultFactory();
            }

            // A null result is not cached, so the factory runs again on the next call. For a
            // value-type TResult this test is never true, and defaults such as 0 are cached.
            if (item == null)
            {
                _logger.Debug("The resultFactory return null object.");

                return item;
            }

            StoreKey(cacheKey);

            CacheManager.Insert(  cacheKey, item, new CacheEvictionPolicy(TimeSpan.FromMinutes(absoluteCacheMinutes), CacheTimeoutType.Sliding));
            return item;
        }

        /// <summary>Gets a list of all of the CacheKeys</summary>
        public List<string> CacheKeys
        {
            get
            {
                // Returns the live shared list, so changes made through it bypass the lock.
                return _cacheKeys;
            }
        }

        /// <summary>Gets the Cache Contents.</summary>
        public CacheContents CacheContents
        {
            get
            {
                // Stored under an unprefixed key that is not tracked in CacheKeys, so it is shared
                // by all instances and survives RemoveLocal(). It is created on first read.
                if (!(CacheManager.Get(KEY_CACHECONTENTS) is CacheContents))
                {
                    CacheManager.Insert(
                        KEY_CACHECONTENTS,
                        new CacheContents
                            {
                                BroadcastRequest = new CacheBroadcastInfo(),
                                CurrentServer = ServerIdentity
                            });
                }
                return CacheManager.Get(KEY_CACHECONTENTS) as CacheContents;
            }

            protected set
            {
                CacheManager.Insert(KEY_CACHECONTENTS, value);
            }
        }

        /// <summary>
        /// Invalidates a cache by raising the DumpCache event, will trigger dumping cache method on each cache server
        /// </summary>
        public void Dirty()
        {
            _logger.Debug("Dirty all cache item");

            Event.Get(CacheEventType.DumpCache).Raise(Guid.NewGuid(), null);
        }

        /// <summary>
        /// Invalidates a cache item by key by raising the UpdateCacheKey event
        /// </summary>
        /// <param name="key">key of item in cache to invalidate</param>
        public void Dirty(string key)
        {
            var cacheKey = BuildCacheKey(key);
            _logger.Debug("Dirty cache, cache key: {0}", cacheKey);

            // The key is prefixed before broadcasting. Receivers leave it as is because it already
            // starts with their prefix: with prefix "vg" and key "a", every "vg" instance removes
            // "vg::a".
            Event.Get(CacheEventType.UpdateCacheKey).Raise(Guid.NewGuid(), cacheKey);
        }

        /// <summary>
        /// The refresh cache contents.
        /// </summary>
        public void RefreshCacheContents()
        {
            _logger.Debug("Triggering a cache content refresh event from " + ServerIdentity);

            var request = new CacheBroadcastInfo { BroadcastRequestedBy = ServerIdentity, BroadcastRequestedAt = DateTime.Now };

            var serializer = new XmlSerializer(request.GetType());
            var content = new StringWriter();

            serializer.Serialize(content, request);

            // Requests and replies travel on the same event. GetCacheKeysHandler tells them apart
            // by which type the XML deserializes to.
            Event.Get(CacheEventType.GetCacheKeys).Raise(Guid.NewGuid(), content.ToString());
        }

        /// <summary>Gets the server identity.</summary>
        public string ServerIdentity
        {
            get
            {
                // Machine name plus site name and site id, or " (no web context)" outside a hosted
                // site. Responses are kept per this value.
                var id = Environment.MachineName;

                if (!string.IsNullOrEmpty(HostingEnvironment.SiteName))
                {
                    id += string.Format(" ({0} - {1})", HostingEnvironment.SiteName, SiteDefinition.Current.Id);
                }
                else
                {
                    id += " (no web context)";
                }

                return id;
            }
        }

        /// <summary>
        /// manually remove cache key
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        public void RemoveLocal(string key)
        {
            _logger.Debug("Manually remove local cache key: " + key);
            
            var cacheKey = BuildCacheKey(key);

            if (CacheManager.Get(cacheKey) != null)
            {
                _logger.Debug("Local Cache key found and being manually removed: " + key);
                CacheManager.Remove(cacheKey);
                _logger.Debug("Local Cache key successfully removed manually: " + key);
            }
            else
            {
                _logger.Debug("Local Cache key not found for manual remove: " + key);
            }
           
            RemoveKey(cacheKey);
        }

        /// <summary>
        /// Removes all cached items belonging to this cache - with my default all cache instances.
        /// </summary>
        public void RemoveLocal()
        {
            _logger.Information("Removing all local cache...");

            if (CacheKeys.Count < 1)
            {
                return;
            }

            List<string> keys;

            lock (_lockKey)
            {
                // Snapshot and clear under the lock, then remove from the cache outside it so the
                // cache calls do not hold the lock. Keys stored after the snapshot survive.
                keys = new List<string>(CacheKeys);
                CacheKeys.Clear();
            }

            foreach (var key in keys)
            {
                CacheManager.Remove(key);
            }

            _logger.Information("Local cache removed.");
        }

        /// <summary>
        /// handler for Event that removes all local cache items, does not reraise event
        /// </summary>
        /// <param name="sender">object - event sender</param>
        /// <param name="e">EventNotificationEventArgs</param>
        protected void DumpCacheHandler(object sender, EventNotificationEventArgs e)
        {
            RemoveLocal();
        }

        /// <summary>
        /// handler for Event that removes a specificied cache key, does not reraise event
        /// </summary>
        /// <param name="sender">object - event sender</param>
        /// <param name="e">EventNotificationEventArgs</param>
        protected void UpdateCacheKeyHandler(object sender, EventNotificationEventArgs e)
        {            
            // A null or non-string Param reaches BuildCacheKey and throws.
            RemoveLocal(e.Param as string);
        }

        /// <summary>
        /// Manages the cache contents via broadcasts.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected void GetCacheKeysHandler(object sender, EventNotificationEventArgs e)
        {
            CacheBroadcastInfo broadcastInfo = null;
            CacheContentResponse responseInfo = null;
            var serializer = new XmlSerializer(typeof(CacheBroadcastInfo));
            // A null Param makes StringReader throw. DTDs are prohibited, so a payload with a
            // document type declaration fails while reading.
            var reader = new XmlTextReader(new StringReader(e.Param as string));
            reader.DtdProcessing = DtdProcessing.Prohibit;

            if (serializer.CanDeserialize(reader))
            {
                _logger.Debug("Deserialize data: {0}.", reader);
                broadcastInfo = (CacheBroadcastInfo)serializer.Deserialize(reader);
            }
            else
            {
                // Cache Content Response
                serializer = new XmlSerializer(typeof(CacheContentResponse));

                if (serializer.CanDeserialize(reader))
                {
                    _logger.Debug("Deserialize data: {0}.", reader);
                    responseInfo = (CacheContentResponse)serializer.Deserialize(reader);
                }
            }

            // Only requests are answered, and replies are only stored, so a reply never triggers
            // another broadcast.
            if (broadcastInfo != null)
            {
                _logger.Debug("Cache broadcast existed by: {0}, at: {1}.", broadcastInfo.BroadcastRequestedBy, broadcastInfo.BroadcastRequestedAt.ToString("s"));
                var contents = CacheContents;

                // store a local copy of the broadcast info
                contents.BroadcastRequest = broadcastInfo;
                contents.BroadcastSentAt = DateTime.Now;
                CacheContents = contents;

                // respond with this cache contents
                var broadcastResponse = new CacheContentResponse
                {
                    Created = DateTime.Now,
                    Keys = CacheKeys,
                    Server = ServerIdentity
                };

                serializer = new XmlSerializer(broadcastResponse.GetType());
                var content = new StringWriter();

                // Keys is the live shared list. Serializing it under the lock keeps StoreKey and
                // RemoveKey from changing it mid-enumeration, which would throw.
                lock (_lockKey)
                {
                    serializer.Serialize(content, broadcastResponse);
                }

                Event.Get(CacheEventType.GetCacheKeys).Raise(Guid.NewGuid(), content.ToString());

                return;
            }

            if (responseInfo != null)
            {
                _logger.Debug("Cache broadcast not existed.");

                var contents = CacheContents;

                responseInfo.Received = DateTime.Now;

                // keep an up to date copy of each node's contents
                var existing = contents.Where(item => item.Server == responseInfo.Server).FirstOrDefault();
                // At most one response per server; a newer one replaces the old one.
                if (existing != null)
                {
                    contents.Remove(existing);
                }

                contents.Add(responseInfo);

                CacheContents = contents;

                return;
            }

            _logger.Debug("CacheEvent has no CacheBroadcastInfo nor CacheContentResponse.");
        }

        /// <summary>
        /// creates cache key with prefix
        /// </summary>
        /// <param name="cacheKey">
        /// The key.
        /// </param>
        protected string BuildCacheKey(string cacheKey)
        {
            // Null or empty keys throw ArgumentNullException.
            if (string.IsNullOrEmpty(cacheKey))
            {
                throw new ArgumentNullException(cacheKey);    
            }

            // The prefix test has no separator, so with prefix "vg" the key "vgx" is used
            // unchanged rather than becoming "vg::vgx".
            return !cacheKey.StartsWith(_cacheKeyPrefix) ? string.Format("{0}::{1}", _cacheKeyPrefix, cacheKey) : cacheKey;
        }

        /// <summary>
        /// Stored key in CacheKeys - Adds item to CacheKeys if not there, otherwise does nothing.
        /// </summary>
        /// <param name="key">key (cacheKey in most cases) to attempt to add CacheKeys</param>
        private void StoreKey(string key)
        {
            lock (_lockKey)
            {
                // Keeps each key once; Contains is a linear scan.
                if (!_cacheKeys.Contains(key))
                {
                    _cacheKeys.Add(key);
                }
            }
        }

        /// <summary>
        /// Removes specified key from CacheKeys
        /// </summary>
        /// <param name="key">key to remove, if exists</param>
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
    }
}
