using System;
using EPiServer.Scheduler;
using EPiServer.PlugIn;
using Episerver.Marketing.Connector.Framework.Helpers;

namespace Episerver.Marketing.Connector.Framework
{
    /// <summary>
    /// This job class fetches data from the active connectors.
    /// </summary>
    [ScheduledPlugIn(DisplayName = "Fetch Data From Marketing Connectors",
        DefaultEnabled = true, IntervalLength = 120, IntervalType = EPiServer.DataAbstraction.ScheduledIntervalType.Minutes)]
    public class MarketingConnectorJob : ScheduledJobBase
    {
        private bool _stopSignaled;
        private readonly IMarketingConnectorManager _mcManager;
        private readonly ILoggingHelper _logger;

        public MarketingConnectorJob(IMarketingConnectorManager mcManager, ILoggingHelper logger)
        {
            IsStoppable = false;
            _mcManager = mcManager;
            _logger = logger;
        }

        /// <summary>
        /// Called when a user clicks on Stop for a manually started job, or when ASP.NET shuts down.
        /// </summary>
        public override void Stop()
        {
            _stopSignaled = true;
        }

        /// <summary>
        /// Called when a scheduled job executes
        /// </summary>
        /// <returns>A status message to be stored in the database log and and visible in admin mode</returns>
        public override string Execute()
        {
            // _stopSignaled is checked only once, before the fetch starts, so a stop arriving
            // during CacheActiveConnectorData does not interrupt it.
            try
            {
                //Call OnStatusChanged to periodically notify progress of job for manually started jobs
                if (_stopSignaled) return "The operation was canceled.";
                OnStatusChanged(String.Format("Starting execution of {0}", GetType()));

                //Get Data from connectors
                _mcManager.CacheActiveConnectorData();

                return "Data from marketing connectors updated successfully";
            }
            catch(Exception ex)
            {
                // The flag is never cleared here, so after one failed run any later Execute on
                // this same instance returns the canceled message without fetching.
                _stopSignaled = true;
                _logger.Error("An exception occurred while running the job to fetch data from connectors", ex);
                // Rethrowing makes the run end with the exception instead of a status message.
                throw;
            }
        }
    }
}
