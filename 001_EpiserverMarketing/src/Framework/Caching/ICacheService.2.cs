using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Framework.Caching
{
    public interface ICacheService
    {
        /// <summary>
        /// Get Cache by a cache key, if missing, create cache with a resultFactory function.
        /// </summary>
        T GetOrCreate<T>(string key, Func<T> resultFactory, double absoluteCacheMinutes);

        /// <summary>
        /// Insert a key/value, overwrite if it exists.
        /// </summary>
        void Insert(string key, object value, double absoluteCacheMinutes);

        /// <summary>
        /// Insert a key/value with default cache expiration time, overwrite if it exists.
        /// </summary>
        void Insert(string key, object value);

        /// <summary>
        /// Get cache.
        /// </summary>
        T Get<T>(string key);
        
        /// <summary>
        /// Returns a list of cache keys
        /// </summary>
        List<string> CacheKeys{ get; }

        /// <summary>
        /// Returns a list of cache contents
        /// </summary>
        CacheContents CacheContents { get; }

        /// <summary>
        /// Invalidate all local cache including all servers.
        /// </summary>
        void Dirty();

        /// <summary>
        /// Invalidate local cache and all other servers on a specific cache key.
        /// </summary>
        void Dirty(string cacheKey);

        /// <summary>
        /// Update cache contents with the current cache items
        /// </summary>
        void RefreshCacheContents();

        /// <summary>
        /// Uniquely identifies the specific server we are running on.
        /// Used for notifications from other servers to prevent
        /// triggering the current server.
        /// </summary>
        string ServerIdentity { get; }

        /// <summary>
        /// Remove local cache via a cache key.
        /// </summary>
        void RemoveLocal(string key);
    }
}
