namespace Episerver.Marketing.Connector.Silverpop.Services.Apis
{
    /// <summary>
    /// The OAuth access token Engage grants for a refresh token.
    /// </summary>
    public class AuthenticationResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public string refresh_token { get; set; }
        public int expires_in { get; set; }
    }
}
