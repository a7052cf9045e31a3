/*
 * A scheduled job that, every five minutes, asks the current working context's active provider to
 * synchronize mailing templates and reports the outcome.
 */
namespace EPiServer.MarketingAutomationIntegration.Views.Admin
{
	using EPiServer.BaseLibrary.Scheduling;
	using EPiServer.DataAbstraction;
	using EPiServer.MarketingAutomationIntegration.Core;
	using EPiServer.PlugIn;

	[ScheduledPlugIn(
		DisplayName = "Connect for Marketing Automation Mailing Synchronize",
		DefaultEnabled = true,
		InitialTime = "0",                      // Time when the job should run. 0 means at the server restart
		IntervalLength = 5,                     // Interval in minutes
		IntervalType = ScheduledIntervalType.Minutes,
		LanguagePath = "/episerver/mai/admin/mailingtemplatesynchronizejob")]
	public class MailingTemplateSynchronizeJob : JobBase
	{
		public override string Execute()
		{
			// A missing working context and a context without an active provider both end in the
			// same not-installed message.
			var provider = WorkingContext.Current != null ? WorkingContext.Current.ActiveProvider : null;
			if (provider == null)
			{
				return "There is no provider package installed.";
			}
			// The string the provider returns is passed through unchanged as this job's result
			// text.
			return provider.SynchronizeMailingTemplates();
		}
	}
}
