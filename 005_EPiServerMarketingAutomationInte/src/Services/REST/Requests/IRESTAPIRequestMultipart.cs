/*
 * Extends a REST request with a named, described content body, a boundary and a key-value folder.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public interface IRESTAPIRequestMultipart : IRESTAPIRequest
    {
        string Name { get; }
        string Content { get; }
        string Boundary { get;}
        string Description { get; }
        Dictionary<string, object> Folder { get; }
    }
}
