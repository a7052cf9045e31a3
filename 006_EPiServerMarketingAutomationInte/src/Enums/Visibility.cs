/*
 * Private is 0 and Shared is 1, so default(Visibility) is Private.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum Visibility
	{
		Private = 0,
		Shared,
	}
}
