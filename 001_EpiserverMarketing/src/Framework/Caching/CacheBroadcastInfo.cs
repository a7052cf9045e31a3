namespace Episerver.Marketing.Framework.Caching
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Imformation of broadcasting cache.
    /// </summary>
    public class CacheBroadcastInfo
    {
        /// <summary>
        /// Gets or sets BroadcastRequestedBy.
        /// </summary>
        public string BroadcastRequestedBy { get; set; }

        /// <summary>
        /// Gets or sets BroadcastRequestedAt.
        /// </summary>
        public DateTime BroadcastRequestedAt { get; set; }
    }
}
