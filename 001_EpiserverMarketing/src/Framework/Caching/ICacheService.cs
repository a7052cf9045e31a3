namespace Episerver.Marketing.Framework.Caching
{
    using System;

    /// <summary>
    /// Defines an interface for cache service.
    /// </summary>
    public partial interface ICacheService
    {
        /// <summary>Gets CacheKeys</summary>
        System.Collections.Generic.List<string> CacheKeys { get; }

        /// <summary>Gets CacheContents</summary>
        CacheContents CacheContents { get; }

        /// <summary>
        /// Inserts an item to the cache with a cache key and a string dependency.
        /// </summary>
        /// <param name="key">A unique identifier of an item.</param>
        /// <param name="value">An item that will be stored in the cache.</param>
        /// <param name="absoluteCacheMinutes">double-typed absoluteCacheMinutes</param>
        void Insert(string key, object value, double absoluteCacheMinutes);

        /// <summary>
        /// Inserts an item to the cache with a cache key and a string dependency.
        /// </summary>
        /// <param name="key">A unique identifier of an item.</param>
        /// <param name="value">An item that will be stored in the cache.</param>
        void Insert(string key, object value);

        /// <summary>
        /// Gets strong type Value by Key object from cache.
        /// </summary>
        /// <typeparam name="T">Type of object to get from Cache.</typeparam>
        /// <param name="key">Key of object to get from Cache</param>
        /// <returns>Object from Cache by Key</returns>
        T Get<T>(string key);

        /// <summary>
        /// Gets Value by Key object from cache.
        /// </summary>
        /// <typeparam name="TResult">Type of object to get from Cache</typeparam>
        /// <param name="key">Key of object to get from Cache</param>
        /// <param name="resultFactory">Func to Invoke if item not found in cache</param>
        /// <param name="absoluteCacheMinutes">Time for item to stay in cache</param>
        /// <returns>Object from Cache by Key</returns>
        TResult GetOrCreate<TResult>(string key, Func<TResult> resultFactory, double absoluteCacheMinutes);

        /// <summary>
        /// The refresh cache contents.
        /// </summary>
        void RefreshCacheContents();

        /// <summary>
        /// Dirties the whole cache.
        /// </summary>
        void Dirty();

        /// <summary>
        /// Dirties the cache by key.
        /// </summary>
        /// <param name="key">The key.</param>
        void Dirty(string key);

        /// <summary>
        /// Removes the local.
        /// </summary>
        void RemoveLocal();

        /// <summary>
        /// Removes the local.
        /// </summary>
        /// <param name="key">The key.</param>
        void RemoveLocal(string key);
    }
}
