/*
 * Describes one REST call by its URL, query string, content type and method.
 */
namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public interface IRESTAPIRequest
    {
        string QueryString { get; }
        string RequestUrl { get; }
        string ContentType { get; }
        string Method { get; }
    }
}
