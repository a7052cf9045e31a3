/*
 * Names record creation sources; implicit values run 0 to 3 in declaration order.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum CreationSource
	{
		IMPORTED,
		MANUAL,
		OPTED_IN,
		TRACKING_DATABASE
	}
}
