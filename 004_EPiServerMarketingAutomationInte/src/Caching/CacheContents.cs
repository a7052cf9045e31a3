/*
 * A list of per-server cache key replies, plus the broadcast request behind them, the current
 * server and when the broadcast was sent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EPiServer.MarketingAutomationIntegration.Caching
{
    public class CacheContents : List<CacheContentResponse>
    {
        public CacheBroadcastInfo BroadcastRequest { get; set; }
        public string CurrentServer { get; set; }
        public DateTime BroadcastSentAt { get; set; }
    }
}
