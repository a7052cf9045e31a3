namespace Episerver.Marketing.Framework.Caching
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Response to broadcast about cache contents
    /// </summary>
    public class CacheContentResponse
    {
        /// <summary>Gets or sets Server</summary>
        public string Server { get; set; }

        /// <summary>Gets or sets Created</summary>
        public DateTime Created { get; set; }

        /// <summary>Gets or sets Received</summary>
        public DateTime Received { get; set; }

        /// <summary>Gets or sets Keys</summary>
        public List<string> Keys { get; set; }
    }
}
