/*
 * Reason pairs a numeric code with a message. ListOperationResult carries a string Id rather than
 * an int, a status and any such reasons.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results
{
    public class Reason
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public class ListOperationResult
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public List<Reason> Reasons { get; set; }
    }
}
