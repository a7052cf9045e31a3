using System;
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Caching
{
    public interface ICacheService
    {
        /// <summary>
        /// Gets the result from cache, or creates it using the resultFactory. The result of the resultFactory is stored in cache.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="resultFactory"></param>
        /// <returns></returns>
        T GetOrCreate<T>(string key, Func<T> resultFactory, double absoluteCacheMinutes);

        /// <summary>
        /// Insert value into cache.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Insert(string key, object value, double absoluteCacheMinutes);


        void Insert(string key, object value);
        /// <summary>
        /// Returns value from cache.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        T Get<T>(string key);

        /// <summary>
        /// Get all cache keys
        /// </summary>
        List<string> CacheKeys { get; }

        /// <summary>
        /// Get all cache content
        /// </summary>
        CacheContents CacheContents { get; }

        /// <summary>
        /// Dirties all cache items.
        /// </summary>
        /// <remarks>Explicitly clears local and remote caches.</remarks>
        void Dirty();

        /// <summary>
        /// Dirties by the specified key.
        /// </summary>
        /// <remarks>Explicitly clears local and remote caches for the given key.</remarks>
        /// <param name="cacheKey">Object key of cache item to dirty</param>
        void Dirty(string cacheKey);

        /// <summary>
        /// Explicit call to update the cache of contents, so all servers will have their serialized index up to date.
        /// </summary>
        void RefreshCacheContents();

        string ServerIdentity { get; }

    }
}
