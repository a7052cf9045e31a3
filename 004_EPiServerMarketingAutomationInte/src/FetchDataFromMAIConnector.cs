/*
 * Scheduled job, run every 120 minutes by default, that reads the active marketing automation
 * provider's databases, each database's columns and its contact lists, and stores them in the
 * runtime cache under provider-specific keys. Execute resolves the provider through the service
 * provider held in _locator. It returns early when no provider is registered or the provider is
 * not ready, and it logs and rethrows any failure. Stop only sets a flag, which Execute checks
 * between databases and again before it builds its status message.
 */
namespace EPiServer.MarketingAutomationIntegration
{
	using System;
	using System.Linq;

	using EPiServer.DataAbstraction;
	using EPiServer.Logging;
	using EPiServer.MarketingAutomationIntegration.Caching;
	using EPiServer.MarketingAutomationIntegration.Core;
	using EPiServer.MarketingAutomationIntegration.Helpers;
	using EPiServer.PlugIn;
	using EPiServer.Scheduler;
	using EPiServer.ServiceLocation;
	using EPiServer.Web.Routing;

	[ScheduledPlugIn(
		DisplayName = "Fetch Data From MAI Connector",
		DefaultEnabled = true,
		IntervalLength = 120,
		IntervalType = ScheduledIntervalType.Minutes)]
	public class FetchDataFromMAIConnector : ScheduledJobBase
	{
		private static readonly ILogger _logger = LogManager.GetLogger();

		/// <summary>
		/// Set by the constructors; the internal one takes a caller-supplied service provider
		/// instead of ServiceLocator.Current.
		/// </summary>
		private IServiceProvider _locator;

		/// <summary>
		/// Set by Stop and read between database iterations, so a stop skips the remaining column
		/// fetches, but the contact lists are still fetched and cached afterwards.
		/// </summary>
		private bool _stopSignaled;

		public FetchDataFromMAIConnector()
		{
			this.IsStoppable = true;
			_locator = ServiceLocator.Current;
		}

		internal FetchDataFromMAIConnector(IServiceProvider locator)
		{
			_locator = locator;
		}

		/// <summary>
		/// This method is called when a user stops the execution of this job.
		/// </summary>
		public override void Stop()
		{
			_stopSignaled = true;
		}

		/// <summary>
		/// Called when a scheduled job executes
		/// </summary>
		/// <returns>A status message to be stored in the database log and visible in admin mode</returns>
		public override string Execute()
		{
			//Call OnStatusChanged to periodically notify progress of job for manually started jobs
			OnStatusChanged(string.Format("Starting execution of {0}", this.GetType()));
			string providerName = string.Empty;
			try
			{
				var provider = _locator.GetInstance<IProvider>();
				if (provider == null)
				{
					_logger.Error("There is no Marketing Automation provider package installed. Halt MA Initialization.");
					return string.Empty;
				}
				providerName = provider.Name;
				var globalSettings = GlobalSettingsHelper.GetGlobalSettings();
				// Falls back to 10 when no global settings exist; the same duration applies to the
				// database, column and contact list entries.
				double cacheDuration = globalSettings != null ? globalSettings.CacheDuration : 10;
				string databaseKey = string.Format("forms_MAI_Integration_Databases_{0}", providerName);
				string contactListKey = string.Format("forms_MAI_Integration_ContactLists_{0}", providerName);
				if (provider.IsReady())
				{
					var helper = new RuntimeCacheHelper();
					var databases = provider.Services.ListService.GetDatabases();
					if (databases != null && databases.Any())
					{
						helper.Insert(databaseKey, databases, cacheDuration, null);
						string dataColumnsKey = string.Empty;
						foreach (var database in databases)
						{
							if (_stopSignaled)
							{
								break;
							}
							var columns = provider.Services.ListService.GetListColumns(database.Id);
							if (columns != null && columns.Any())
							{
								// Keyed by the provider's type name with "Provider" removed rather
								// than by provider.Name, e.g. type XProvider and database 7 give
								// forms_MAI_Integration_DataColumns_X_7.
								dataColumnsKey = string.Format("forms_MAI_Integration_DataColumns_{0}_{1}", provider.GetType().Name.Replace("Provider", string.Empty), database.Id);
								helper.Insert(dataColumnsKey, columns, cacheDuration, null);
							}
						}
					}

					var contactLists = provider.Services.ListService.GetLists();
					if (contactLists != null && contactLists.Any())
					{
						helper.Insert(contactListKey, contactLists, cacheDuration, null);
					}
				}
				else
				{
					return string.Format("{0} is not ready, no data was fetched", providerName);
				}
			}
			catch (Exception ex)
			{
				_logger.Error("MAI Data Fetch Job error", ex);
				// Rethrown after logging, so the failure reaches the caller of Execute instead of
				// a status message.
				throw;
			}
			if (_stopSignaled)
			{
				return "Stop of job was called";
			}
			return string.Format("Data from {0} updated successfully", providerName);
		}
	}
}
