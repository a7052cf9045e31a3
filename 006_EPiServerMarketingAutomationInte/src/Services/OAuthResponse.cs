/*
 * Holds the OAuth token endpoint's JSON reply; property names match its field names.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
	public class OAuthResponse
	{
		public string access_token { get; set; }
		public string token_type { get; set; }
		public string refresh_token { get; set; }
		public int expires_in { get; set; }
	}
}
