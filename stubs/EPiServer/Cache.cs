// Stand-in for Episerver CMS: the object instance cache (EPiServer.Framework.Cache) and the CMS 11 CacheManager.
// A plain in-process cache with absolute and sliding expiry and dependency/master keys.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;

namespace EPiServer.Framework.Cache
{
    public enum CacheTimeoutType { Undefined, Sliding, Absolute }

    public enum ReadStrategy { Immediate, Wait }

    public class CacheEvictionPolicy
    {
        public static readonly CacheEvictionPolicy Empty = new CacheEvictionPolicy();

        public CacheEvictionPolicy() { }

        public CacheEvictionPolicy(TimeSpan expiration, CacheTimeoutType timeoutType)
        {
            Expiration = expiration;
            TimeoutType = timeoutType;
        }

        public CacheEvictionPolicy(TimeSpan expiration, CacheTimeoutType timeoutType, IEnumerable<string> cacheKeys, IEnumerable<string> masterKeys)
            : this(expiration, timeoutType)
        {
            CacheKeys = cacheKeys?.ToArray();
            MasterKeys = masterKeys?.ToArray();
        }

        public TimeSpan Expiration { get; }
        public CacheTimeoutType TimeoutType { get; }
        public string[] CacheKeys { get; }
        public string[] MasterKeys { get; }
    }

    public interface IObjectInstanceCache
    {
        object Get(string key);
        void Insert(string key, object value, CacheEvictionPolicy evictionPolicy);
        void Remove(string key);
        void Clear();
    }

    public interface ISynchronizedObjectInstanceCache : IObjectInstanceCache
    {
        void RemoveLocal(string key);
        void RemoveRemote(string key);
    }

    public static class ObjectInstanceCacheExtensions
    {
        public static bool TryGet<T>(this IObjectInstanceCache cache, string key, ReadStrategy readStrategy, out T instance)
        {
            // The read strategy is ignored in this stub, so Wait reads at once; in the CMS, Wait
            // makes the read wait while another thread is filling the same key.
            var value = cache.Get(key);
            if (value is T typed)
            {
                instance = typed;
                return true;
            }
            instance = default(T);
            return false;
        }
    }

    /// <summary>The cache of one site; there is no other server, so remote removal is local removal.</summary>
    public class ObjectInstanceCache : ISynchronizedObjectInstanceCache
    {
        private class Entry
        {
            public object Value;
            public DateTime Expires = DateTime.MaxValue;
            public TimeSpan Sliding;
            public string[] DependsOn = new string[0];
        }

        private readonly ConcurrentDictionary<string, Entry> _entries = new ConcurrentDictionary<string, Entry>();

        public object Get(string key)
        {
            if (key == null || !_entries.TryGetValue(key, out var entry))
                return null;
            if (entry.Expires <= DateTime.UtcNow)
            {
                Remove(key);
                return null;
            }
            if (entry.Sliding > TimeSpan.Zero)
                entry.Expires = DateTime.UtcNow + entry.Sliding;
            return entry.Value;
        }

        public void Insert(string key, object value, CacheEvictionPolicy evictionPolicy)
        {
            if (value == null)
            {
                Remove(key);
                return;
            }
            var policy = evictionPolicy ?? CacheEvictionPolicy.Empty;
            var entry = new Entry { Value = value };
            if (policy.Expiration > TimeSpan.Zero)
            {
                entry.Expires = DateTime.UtcNow + policy.Expiration;
                if (policy.TimeoutType == CacheTimeoutType.Sliding)
                    entry.Sliding = policy.Expiration;
            }
            foreach (var master in policy.MasterKeys ?? new string[0])
                _entries.GetOrAdd(master, _ => new Entry { Value = new object() });
            entry.DependsOn = (policy.CacheKeys ?? new string[0]).Concat(policy.MasterKeys ?? new string[0]).ToArray();
            _entries[key] = entry;
        }

        public void Remove(string key)
        {
            if (key == null || !_entries.TryRemove(key, out _))
                return;
            foreach (var dependent in _entries.Where(e => e.Value.DependsOn.Contains(key)).Select(e => e.Key).ToList())
                Remove(dependent);
        }

        public void RemoveLocal(string key) => Remove(key);

        public void RemoveRemote(string key) => Remove(key);

        public void Clear() => _entries.Clear();
    }
}

namespace EPiServer
{
    /// <summary>The CMS 11 static cache API, over the site's object instance cache.</summary>
    public static class CacheManager
    {
        private static ISynchronizedObjectInstanceCache Cache => ServiceLocator.Current.GetInstance<ISynchronizedObjectInstanceCache>();

        public static object Get(string key) => Cache.Get(key);

        public static void Insert(string key, object value) => Cache.Insert(key, value, CacheEvictionPolicy.Empty);

        public static void Insert(string key, object value, CacheEvictionPolicy evictionPolicy) => Cache.Insert(key, value, evictionPolicy);

        public static void Remove(string key) => Cache.Remove(key);
    }
}
