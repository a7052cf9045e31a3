using EPiServer.Framework.Cache;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    /// <summary>
    /// Wraps the Episerver synchronized object cache. The loader overloads use double-checked
    /// locking, so a miss runs the loader once while concurrent callers for that lock wait.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CacheHelper : ICacheHelper
    {
        /// <summary>
        /// EpiServer Cache Interface
        /// </summary>
        private readonly ISynchronizedObjectInstanceCache _epiCache;

        /// <summary>
        /// Lock object used for the getValue method with the empty cache policy.
        /// </summary>
        private readonly object _cacheLockEmptyPolicy = new object();
        /// <summary>
        /// Lock object used for the getValue method with the Absolute Time policy.
        /// </summary>
        private readonly object _cacheLockAbsolutePolicy = new object();
        /// <summary>
        /// Lock object used for the getValue method for the policy based methods.
        /// </summary>
        private readonly object _cacheLockPolicy = new object();

        public CacheHelper(ISynchronizedObjectInstanceCache epiCache)
        {
            _epiCache = epiCache;
        }

        /// <inheritdoc />
        public object GetCachedValue(string key)
        {
            return _epiCache.Get(key);
        }

        /// <inheritdoc />
        public void SetCacheValue(string key, object Value)
        {
            _epiCache.Insert(key, Value, CacheEvictionPolicy.Empty);
        }

        /// <inheritdoc />
        public void SetAbsoluteCacheValue(string key, object Value, long minutes)
        {
            // minutes is narrowed to int before building the TimeSpan. For example, 90 becomes an
            // absolute lifetime of 1h30m.
            CacheEvictionPolicy policy = new CacheEvictionPolicy(new TimeSpan(0, (int)minutes, 0), CacheTimeoutType.Absolute);
            _epiCache.Insert(key, Value, policy);
        }

        /// <summary>
        /// Gets a cached value.  
        /// If the value is not in the cache it will call the function to get the value,
        /// and then store it in the cache under the given key with the empty policy (no evictions).
        /// </summary>
        /// <param name="key">The key to the cached item.</param>
        /// <param name="getFunction">The function to use if the value is not in the cache.</param>
        /// <returns></returns>
        public object GetCachedValue(string key, Func<object> getFunction)
        {
            //using the lock in here to ensure that only one call is in this method at a time.
            //This ensures that the second call to the cache to check to see it has been stored still.
            object o = GetCachedValue(key);
            // A null read counts as a miss. Only misses take the lock, so hits stay lock-free.
            if (o == null)
            {
                // This lock is separate from the absolute and policy locks, so loaders of
                // different overloads do not block each other. Loaders of this overload serialize
                // across all keys.
                lock (_cacheLockEmptyPolicy)
                {
                    // Re-read inside the lock. Another caller may have filled the key while this
                    // one waited.
                    o = GetCachedValue(key);
                    if (o == null)
                    {
                        o = getFunction();
                        SetCacheValue(key, o);
                    }
                }
            }
            return o;
        }

        /// <summary>
        /// Gets a cached value.  
        /// If the value is not in the cache it will call the function to get the value,
        /// and then store it in the cache under the given key with an absolute expiration.
        /// </summary>
        /// <param name="cacheKey">The key to the cached item.</param>
        /// <param name="getFunction">The function to use if the value is not in the cache.</param>
        /// <param name="minutes">The number of minutes between forced cache refreshes.</param>
        /// <returns></returns>

        public object GetCachedValue(string cacheKey, Func<object> getFunction, long minutes)
        {
            //using the lock in here to ensure that only one call is in this method at a time.
            //This ensures that the second call to the cache to check to see it has been stored still.
            object o = GetCachedValue(cacheKey);
            if (o == null)
            {
                // This lock is only shared by callers of this overload.
                lock (_cacheLockAbsolutePolicy)
                {
                    // Re-check after acquiring the lock, so the loader runs once per miss.
                    o = GetCachedValue(cacheKey);
                    if (o == null)
                    {
                        o = getFunction();
                        SetAbsoluteCacheValue(cacheKey, o, minutes);
                    }
                }
            }
            return o;
        }

        /// <inheritdoc />
        public void Remove(string key)
        {
            _epiCache.Remove(key);
        }

        /// <inheritdoc />
        public void RemoveLocal(string key)
        {
            _epiCache.RemoveLocal(key);
        }

        /// <inheritdoc />
        public void RemoveRemote(string key)
        {
            _epiCache.RemoveRemote(key);
        }

        /// <summary>
        /// Gets a cached value.  
        /// </summary>
        /// <param name="key">The key to the cached item.</param>
        /// <param name="getFunction">The function to use if the value is not in the cache.</param>
        /// <param name="policy">The MemoryCacheEntryOptions policy for the inserted value.</param>
        /// <returns></returns>
        public object GetValue(string key, Func<object> getFunction = null, MemoryCacheEntryOptions policy = null)
        {
            //using the lock in here to ensure that only one call is in this method at a time.
            //This ensures that the second call to the cache to check to see it has been stored still.
            object o = _epiCache.Get(key);
            // Without a loader this is a plain read and never locks.
            if (o == null && getFunction != null)
            {
                // Shared with the CacheEvictionPolicy overload of GetValue, so both overloads
                // serialize their loaders against each other.
                lock (_cacheLockPolicy)
                {
                    o = _epiCache.Get(key);
                    if (o == null && getFunction != null)
                    {
                        o = getFunction();
                        // A null result is not stored, so a loader returning null runs again on
                        // every call.
                        if (o != null)
                        {
                            // Options with no expiration set map to CacheEvictionPolicy.Empty,
                            // meaning no timed eviction.
                            SetValueWithPolicy(key, o, policy == null ? new MemoryCacheEntryOptions() : policy);
                        }
                    }
                }
            }
            return o;
        }


        /// <summary>
        /// Gets a cached value.  
        /// </summary>
        /// <param name="key">The key to the cached item.</param>
        /// <param name="getFunction">The function to use if the value is not in the cache.</param>
        /// <param name="policy">The EPi cache policy for the inserted value.</param>
        /// <returns></returns>
        public object GetValue(string key, Func<object> getFunction = null, CacheEvictionPolicy policy = null)
        {
            // Unlike the other loaders, this locks even on a hit. Every read through this overload
            // is serialized.
            lock (_cacheLockPolicy)
            {
                object o = _epiCache.Get(key);
                if (o == null && getFunction != null)
                {
                    o = getFunction();
                    if (o != null)
                    {
                        _epiCache.Insert(key, o, policy);
                    }
                }
                return o;
            }
        }

        /// <inheritdoc />
        public void SetValueWithPolicy(string key, object value, MemoryCacheEntryOptions policy)
        {
            var evictionPolicy = CacheEvictionPolicy.Empty;
            // Only one expiration is applied. Sliding wins, then an absolute date, then a relative
            // span.
            if (policy.SlidingExpiration.HasValue)
            {
                evictionPolicy = new CacheEvictionPolicy(policy.SlidingExpiration.Value, CacheTimeoutType.Sliding);
            }
            else if (policy.AbsoluteExpiration.HasValue)
            {
                // The absolute date becomes the time remaining from now. For example, a date ten
                // minutes ahead becomes a 10-minute absolute timeout.
                evictionPolicy = new CacheEvictionPolicy(policy.AbsoluteExpiration.Value - DateTimeOffset.Now, CacheTimeoutType.Absolute);
            }
            else if (policy.AbsoluteExpirationRelativeToNow.HasValue)
            {
                evictionPolicy = new CacheEvictionPolicy(policy.AbsoluteExpirationRelativeToNow.Value, CacheTimeoutType.Absolute);
            }

            _epiCache.Insert(key, value, evictionPolicy);
        }

    }
}
