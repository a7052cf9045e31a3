using EPiServer.Framework.Cache;
using Microsoft.Extensions.Caching.Memory;
using System;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    /// <summary>
    /// Interface for the wrapper class abstracting all of the Caching methods.
    /// </summary>
    public interface ICacheHelper
    {
        /// <summary>
        /// Returns the String stored in the cache
        /// </summary>
        /// <param name="key">The Key used to store the String in the Cache</param>
        /// <returns>Returns that String object corresponding to the key from the cache</returns>
        object GetCachedValue(string key);

        /// <summary>
        /// Returns the String stored in the cache
        /// </summary>
        /// <param name="key">Key used to store the connector MetadataList</param>
        /// <param name="getFunction">Callback method to reset the connector MetadataList</param>
        /// <returns>Returns that MetadataList object corresponding to the key from the cache</returns>
        object GetCachedValue(string key, Func<object> getFunction);

        /// <summary>
        /// Returns the String stored in the cache
        /// </summary>
        /// <param name="key">Key used to store the connector MetadataList</param>
        /// <param name="getFunction">Callback method to reset the connector MetadataList</param>
        /// <param name="minutes">Number of minutes to persist the cache</param>
        /// <returns>Returns that MetadataList object corresponding to the key from the cache</returns>
        object GetCachedValue(string key, Func<object> getFunction, long minutes);

        /// <summary>
        /// Stores the Metdata List in the Cache
        /// </summary>
        /// <param name="key">Key to store the Cached MetadataList</param>
        /// <param name="Value">MetadataList object to be stored in Cache</param>
        void SetCacheValue(string key, object Value);

        /// <summary>
        /// Stores the Metdata List in the Cache with a absolute expiration
        /// </summary>
        /// <param name="cacheKey">Key used to store the Cached MetadataList</param>
        /// <param name="Value">MetadataList object to be stored in Cache</param>
        /// <param name="minutes">Number of minutes until the cached value expires</param>
        void SetAbsoluteCacheValue(string cacheKey, object Value, long minutes);

        /// <summary>
        /// This function will remove the cache value from both local and remote cache managers.
        /// </summary>
        /// <param name="key">string value key index.</param>
        void Remove(string key);

        /// <summary>
        /// This function will remove the cache value from local cache managers.
        /// </summary>
        /// <param name="key">string value key index.</param>
        void RemoveLocal(string key);

        /// <summary>
        /// This function will remove the cache value from remote cache managers.
        /// </summary>
        /// <param name="key">string value key index.</param>
        void RemoveRemote(string key);

        /// <summary>
        /// This function will get a value from the cache or set it if not present.  Will also use a policy on the set
        /// </summary>
        /// <param name="key">Key to store and identify the value</param>
        /// <param name="getFunction">If null will not set any data if nothing there, else will use this method</param>
        /// <param name="policy">Cache policy, can be null</param>
        /// <returns></returns>
        object GetValue(string key, Func<object> getFunction = null, CacheEvictionPolicy policy = null);

        /// <summary>
        /// This function will assign the value to the cache using the defined policy passed in.
        /// </summary>
        /// <param name="key">Key which is used to identify the item to be stored</param>
        /// <param name="value">Object to be stored initially</param>
        /// <param name="policy">Cache policy – i.e. timeout, eviction types, etc.</param>
        void SetValueWithPolicy(string key, object value, MemoryCacheEntryOptions policy);
    }
}
