/*
 * Declares five logging methods, one per severity level. Each takes a message and an optional
 * exception that defaults to null, so callers can log without one.
 */
using System;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    /// <summary>
    /// Interface for Logging helper
    /// </summary>
    public interface ILoggingHelper
    {
        void Information(string msg, Exception e = null);
        void Debug(string msg, Exception e = null);
        void Error(string msg, Exception e = null);
        void Warning(string msg, Exception e = null);
        void Critical(string msg, Exception e = null);
    }
}
