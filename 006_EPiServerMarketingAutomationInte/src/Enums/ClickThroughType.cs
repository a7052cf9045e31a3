/*
 * Names click-through kinds with fixed, non-contiguous integer values; casting gives exactly these
 * numbers.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum ClickThroughType
	{
		NotTracked = 1,
		RegularClickThrough = 2,
		ClickstreamLink = 5,
		OneClickOptOut = 14,
		CustomOptOut = 19
	}
}
