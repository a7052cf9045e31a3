/*
 * Generic envelope for REST replies, where T is the record type; NextPageToken is passed back to
 * fetch the next page.
 */
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses
{
    public class RESTAPIResponse<T>
    {
        public string RequestId { get; set; }
        public bool Success { get; set; }
        public List<T> Result { get; set; }
        public List<RESTAPIError> Errors { get; set; }
        public List<string> Warnings { get; set; }
        public string NextPageToken { get; set; }
    }
}
