namespace EPiServer.MarketingAutomationIntegration.Silverpop
{
    /// <summary>
    /// Constants of the Silverpop provider
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The cache key of the OAuth access token the provider's services call Engage with
        /// </summary>
        public const string OAUTH_TOKEN_CACHE_KEY = "MAI_Silverpop_OAuthToken";
    }
}
