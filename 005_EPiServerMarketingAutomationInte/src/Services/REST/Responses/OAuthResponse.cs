/*
 * Plain data holder for a token response, with no behavior. Unlike the generic response, Success
 * is text here and Errors is an untyped object list.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses
{
    public class OAuthResponse
    {
        public string Access_Token { get; set; }
        public string Token_Type { get; set; }
        public int Expires_In { get; set; }
        public string Scope { get; set; }
        public string RequestId { get; set; }
        public string Success { get; set; }
        public List<object> Errors { get; set; }
    }
}
