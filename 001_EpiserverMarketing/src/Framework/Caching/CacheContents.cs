namespace Episerver.Marketing.Framework.Caching
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Contents of the local cache.
    /// </summary>
    public class CacheContents : List<CacheContentResponse>
    {
        /// <summary>
        /// Gets or sets BroadcastRequest.
        /// </summary>
        public CacheBroadcastInfo BroadcastRequest { get; set; }

        /// <summary>Gets or sets CurrentServer</summary>
        public string CurrentServer { get; set; }

        /// <summary>Gets or sets BroadcastSentAt</summary>
        public DateTime BroadcastSentAt { get; set; }
   }
}
