/*
 * Supplies an OAuth token string, and its ignoreCache flag lets callers say whether a cached token
 * may be used.
 */
namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IAuthenticationService
    {
        string GetOAuthToken(bool ignoreCache);
    }
}
