/*
 * Names the numeric REST error codes 600 to 612: token, access, timeout, rate, quota, availability
 * and format failures.
 */
namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST
{
    public enum ErrorCodes
    {
        /// <summary>
        /// Explicit values let a code cast to its member, e.g. 602 becomes AccessTokenExpired.
        /// </summary>
        EmptyAccessToken = 600,
        AccessTokenInvalid = 601,
        AccessTokenExpired = 602,
        AccessDenied = 603,
        RequestTimedOut = 604,
        HTTPMethodNotSupported = 605,
        MaxRateLimitExceeded = 606,
        DailyQuotaReached = 607,
        APITemporaryUnavailable = 608,
        InvalidJSON = 609,
        RequestedResourceNotFound = 610,
        SystemError = 611,
        InvalidContentType = 612        
    }
}
