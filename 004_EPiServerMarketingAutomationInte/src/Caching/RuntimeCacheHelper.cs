using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Caching;
using EPiServer.Logging;

namespace EPiServer.MarketingAutomationIntegration.Caching
{
    /// <summary>
    /// Wraps the .NET Memory Cache class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RuntimeCacheHelper
    {
        private ObjectCache cache = MemoryCache.Default;
        private static readonly ILogger _logger = LogManager.GetLogger();

        /// <summary>
        /// Inserts the specified item into runtime cache using the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="absoluteCacheMinutes">The absoluteCache minutes.</param>
        public virtual void Insert(string key, object value, double absoluteCacheMinutes, string[] dependencies)
        {
            _logger.Debug("Insert into cache, cache key: {0}", key);
            cache.Remove(key);

            var policy = new CacheItemPolicy();
            policy.AbsoluteExpiration = DateTime.Now.AddMinutes(absoluteCacheMinutes);
            if (dependencies != null && dependencies.Length > 0)
            {
                policy.ChangeMonitors.Add(MemoryCache.Default.CreateCacheEntryChangeMonitor(dependencies));
            }

            cache.Add(key, value, policy);
        }

        /// <summary>
        /// Gets item from cache that has the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual T Get<T>(string key)
        {
            _logger.Debug("Get item from cache, cache key: {0}", key);

            return (T)cache.Get(key);
        }
    }
}
