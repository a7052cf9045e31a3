/*
 * Names tracking levels numbered from 1, so Unique is 4 and default(TrackingLevel) matches no
 * member.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum TrackingLevel
	{
		None = 1,
		OpensOnly,
		Aggregate,
		Unique,
	}
}
