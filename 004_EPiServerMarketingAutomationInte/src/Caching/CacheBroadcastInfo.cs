/*
 * Holds who requested a cache broadcast and when; CacheContents carries one as its
 * BroadcastRequest.
 */
using System;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Caching
{
    public class CacheBroadcastInfo
    {
        public string BroadcastRequestedBy { get; set; }
        public DateTime BroadcastRequestedAt { get; set; }
    }
}
