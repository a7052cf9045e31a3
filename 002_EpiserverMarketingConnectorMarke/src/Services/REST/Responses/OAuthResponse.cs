/*
 * Receives the token endpoint's JSON reply. System.Text.Json binds each snake_case field through
 * JsonPropertyName, so renaming a C# property does not break deserialization.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses
{
    public class OAuthResponse
    {
        [JsonPropertyName("access_token")]
        public string Access_Token { get; set; }

        [JsonPropertyName("token_type")]
        public string Token_Type { get; set; }

        /// <summary>
        /// Token lifetime in seconds, as OAuth 2.0 defines expires_in.
        /// </summary>
        [JsonPropertyName("expires_in")]
        public int Expires_In { get; set; }

        [JsonPropertyName("scope")]
        public string Scope { get; set; }

        [JsonPropertyName("request_id")]
        public string RequestId { get; set; }

        [JsonPropertyName("success")]
        public string Success { get; set; }

        [JsonPropertyName("errors")]
        public List<object> Errors { get; set; }
    }
}
