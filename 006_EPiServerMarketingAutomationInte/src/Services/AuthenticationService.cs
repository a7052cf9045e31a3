using System;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using xmla = EPiServer.MarketingAutomationIntegration.Silverpop.APIs;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Silverpop;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using EPiServer.MarketingAutomationIntegration.Silverpop.Properties;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Silverpop.Implementation;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    [ServiceConfiguration(typeof(IAuthenticationService))]
    public class AuthenticationService : ServiceBase, IAuthenticationService
    {
        private static readonly ILogger _logger = LogManager.GetLogger();
        private static readonly object _lock = new object();
        /// <summary>
        /// With no SOAPService, ServiceBase creates a new one on every access.
        /// </summary>
        public AuthenticationService() : base(null) { }

        /// <summary>
        /// To initialize AuthenticationService with specific SOAPService
        /// </summary>
        /// <param name="soapService">SOAPService instance to call the SOAP api</param>
        public AuthenticationService(xmla.SOAPService soapService) : base(soapService) { }

        /// <summary>
        /// To get the OAUTH token from api, or cache
        /// </summary>
        /// <param name="ignoreCache">Determine to use cache, or make the api call every time</param>
        /// <returns>OAUTH token value</returns>
        public string GetOAuthToken(bool ignoreCache)
        {
            var store = DynamicDataStoreFactory.Instance.CreateStore(typeof(AccessToken));

            string accessToken = CacheService.Get<string>(Constants.OAUTH_TOKEN_CACHE_KEY);
            // ignoreCache forces a new login even while a cached token exists.
            if (accessToken == null || ignoreCache)
            {
                // This lock serializes refreshes only within this process. Servers in a farm
                // coordinate through the shared store.
                lock (_lock)
                {
                    // If no token comes back, the cache stays cleared. The method then returns the
                    // token it held before, or null if nothing was cached.
                    CacheService.Dirty(Constants.OAUTH_TOKEN_CACHE_KEY);
                    _logger.Debug("Currently, we don't have the token from cache, or need to refresh it (ignoreCache={0})", ignoreCache);
                    var result = OAuthLogin();
                    var serializer = new JavaScriptSerializer();
                    var oAuthResponse = serializer.Deserialize<OAuthResponse>(result.Content);

                    var utcNow = DateTime.UtcNow;
                    if (oAuthResponse != null)
                    {
                        // expire 5 mins before the token does, or in 10 seconds if the token lives 5 mins or less
                        var expireAt = utcNow.AddSeconds(oAuthResponse.expires_in > 300 ? oAuthResponse.expires_in - 300 : 10);
                        accessToken = oAuthResponse.access_token;

                        // shared the latest updated token with other server in a farm
                        // 1. The other server will not use outdated token from its cache when try to access the resource, because it always get the latest token from Store
                        // 2. If the other server is about to refresh the token, it will get the latest one from Store if there have
                        var latestToken = store.LoadAll<AccessToken>().FirstOrDefault();
                        if (latestToken == null)
                        {
                            latestToken = new AccessToken()
                            {
                                LastUpdated = utcNow,
                                Value = accessToken
                            };
                            store.Save(latestToken);
                        }

                        if (latestToken.Value == accessToken)
                        {
                            _logger.Debug("Stored OAUTH TOKEN in DDS already matches one from API...");
                        }
                        else if (latestToken.LastUpdated < utcNow)
                        {
                            _logger.Debug("Stored OAUTH TOKEN to DDS, because this server {0} has newer value", CacheService.ServerIdentity);
                            latestToken.LastUpdated = utcNow;
                            latestToken.Value = accessToken;
                            store.Save(latestToken);
                        }
                        else
                        {
                            // The stored record was written at or after this refresh began, so the
                            // token from the other server wins.
                            accessToken = latestToken.Value;
                        }

                        _logger.Debug("Cache the OAUTH TOKEN till {0}", expireAt);
                        // Insert takes minutes: 3300 seconds is passed as 55.
                        CacheService.Insert(Constants.OAUTH_TOKEN_CACHE_KEY, accessToken, (expireAt - utcNow).TotalMinutes);
                    }
                    else
                    {
                        _logger.Debug("Cannot get new OAuth AccessToken from {0}, {1}", APIUrl.Replace("XMLAPI", "oauth/token"), Settings.ClientId);
                    }
                }
            }

            return accessToken;
        }

        internal ApiCallWebResponse OAuthLogin()
        {
            return OAuthLogin(APIUrl.Replace("XMLAPI", "oauth/token"), Settings.ClientId, Settings.ClientSecret, Settings.OAuthRefreshToken);
        }

        public ApiCallWebResponse OAuthLogin(string oAuthApiUrl, string clientId, string clientSecret, string oAuthRefreshToken)
        {
            // Uses a refresh-token grant, so no user credentials are sent. A new access token
            // comes from the configured refresh token.
            var parameters = string.Format("grant_type=refresh_token&client_id={0}&client_secret={1}&refresh_token={2}", clientId, clientSecret, oAuthRefreshToken);
            var result = SilverpopHelper.MakeHttpWebRequest(oAuthApiUrl, parameters, null, "application/x-www-form-urlencoded");
            _logger.Debug("Try to login by OAuth against {0}", oAuthApiUrl);

            return result;
        }

        public LoginResponse Login(LoginRequest request)
        {
            return CallAPIMethod<LoginResponse>(request);
        }
    }
}
