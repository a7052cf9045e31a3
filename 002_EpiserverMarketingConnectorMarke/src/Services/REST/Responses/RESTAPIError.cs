/*
 * One error entry from a REST reply: a typed code and its message.
 */
namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses
{
    public class RESTAPIError
    {
        public ErrorCodes Code;
        public string Message;
    }
}
