/*
 * A numeric code and message explaining one result's status.
 */
namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses.Results
{
    public class Reason
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
