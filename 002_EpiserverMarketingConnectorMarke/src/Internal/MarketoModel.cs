/*
 * Holds one Marketo connector's settings on top of the base connector model: the REST endpoint and
 * client credentials, workspace names, and web tracking code options.
 */
using Episerver.Marketing.Connector.Internal;

namespace Episerver.Marketing.Connector.Marketo.Internal
{
    public class MarketoModel : BaseConnectorModel
    {
        public string RESTEndpointUrl { get; set; }
        public string RESTClientId { get; set; }
        public string RESTClientSecret { get; set; }
        public string WorkspaceNames { get; set; }
        public bool UseTrackingCode { get; set; }
        public bool UpdateEntity { get; set; }
        public string WebTrackingCode { get; set; }
    }
}
