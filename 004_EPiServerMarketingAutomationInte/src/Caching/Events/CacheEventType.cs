/*
 * Fixed GUIDs that identify three kinds of cache event: dumping the cache, updating one key and
 * asking for the key list. Each is static readonly and built from a constant string, so every
 * process that loads this class gets the same values.
 */
using System;

namespace EPiServer.MarketingAutomationIntegration.Caching.Events
{
    public class CacheEventType
    {
        // Events
        public static readonly Guid DumpCache = new Guid("7C6E4BC0-DB95-48F9-B5C3-F13E7EF24451");
        public static readonly Guid UpdateCacheKey = new Guid("1FC3ECB6-B0C7-4179-BE21-EE3197E8ADE0");
        public static readonly Guid GetCacheKeys = new Guid("36E405C1-5991-4AB9-B92E-68BC1261B13F");
    }
}
