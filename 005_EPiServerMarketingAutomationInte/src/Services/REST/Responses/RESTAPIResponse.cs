/*
 * Generic envelope for API replies: a request id, a boolean Success, a list of T results, typed
 * errors, warnings and a next-page token string.
 */
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses;
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses
{
    public class RESTAPIError
    {
        /// <summary>
        /// These are public fields, not properties, and Code is typed as ErrorCodes rather than a
        /// raw number.
        /// </summary>
        public ErrorCodes Code;
        public string Message;
    }
    /// <summary>
    /// Standard REST API response
    /// </summary>
    public class RESTAPIResponse<T>
    {
        public string RequestId { get; set; }
        public bool Success { get; set; }
        /// <summary>
        /// Result is always a list of T, so a reply carrying a single item still arrives as a
        /// one-element list.
        /// </summary>
        public List<T> Result { get; set; }
        public List<RESTAPIError> Errors { get; set; }
        public List<string> Warnings { get; set; }
        public string NextPageToken { get; set; }
    }
}
