/*
 * Names cookie fields; members are lowercase, so ToString() yields these exact names.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum CookieFields
	{
		recipient_id,
		last_visited_page,
		imawebcookie_synced
	}
}
