/*
 * Describes one server's reply to a cache broadcast: the server, when the reply was created and
 * received, and its cache keys.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Caching
{
    public class CacheContentResponse
    {
        public string Server { get; set; }
        public DateTime Created { get; set; }
        public DateTime Received { get; set; }
        public List<string> Keys { get; set; }
    }
}
