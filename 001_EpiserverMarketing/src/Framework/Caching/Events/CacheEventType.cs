namespace Episerver.Marketing.Framework.Caching.Events
{
    using System;

    /// <summary>
    /// Defines Guids for Cache Events.
    /// </summary>
    public class CacheEventType
    {
        /// <summary>Dump Cache Guid</summary>
        public static readonly Guid DumpCache = new Guid("7C6E4BC0-DB95-48F9-B5C3-F13E7EF24451");

        /// <summary>Update Cache Key Guid</summary>
        public static readonly Guid UpdateCacheKey = new Guid("1FC3ECB6-B0C7-4179-BE21-EE3197E8ADE0");

        /// <summary>Get Cache Keys Guid</summary>
        public static readonly Guid GetCacheKeys = new Guid("36E405C1-5991-4AB9-B92E-68BC1261B13F");
    }
}
