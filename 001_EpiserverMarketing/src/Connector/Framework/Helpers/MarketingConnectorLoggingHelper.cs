/*
 * Wraps an EPiServer ILogger behind ILoggingHelper: each method passes the message and optional
 * exception straight to the logger method of the same level, so the chosen logger decides
 * filtering and output.
 */
using EPiServer.Logging;
using System;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    /// <summary>
    /// Helper class around ILogger.  Used mostly for unit testing.
    /// </summary>
    public class MarketingConnectorLoggingHelper : ILoggingHelper
    {
        private readonly ILogger _logger;

        /// <summary>
        /// With no type given, entries are logged under the MarketingConnectorManager logger name.
        /// </summary>
        public MarketingConnectorLoggingHelper()
        {
            _logger = LogManager.GetLogger(typeof(MarketingConnectorManager));
        }

        /// <summary>
        /// Lets a caller log under its own type's name instead.
        /// </summary>
        public MarketingConnectorLoggingHelper(Type loggerType)
        {
            _logger = LogManager.GetLogger(loggerType);
        }

        /// <inheritdoc />
        public void Critical(string msg, Exception e = null)
        {
            _logger.Critical(msg, e);
        }

        /// <inheritdoc />
        public void Debug(string msg, Exception e = null)
        {
            _logger.Debug(msg, e);
        }

        /// <inheritdoc />
        public void Error(string msg, Exception e = null)
        {
            _logger.Error(msg, e);
        }

        /// <inheritdoc />
        public void Information(string msg, Exception e = null)
        {
            _logger.Information(msg, e);
        }

        /// <inheritdoc />
        public void Warning(string msg, Exception e = null)
        {
            _logger.Warning(msg, e);
        }
    }
}
