using System;
using System.Net;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Helpers
{
    /// <summary>
    /// Container object to pass a webresponse back to a caller
    /// </summary>
    public class ApiCallWebResponse
    {

        /// <summary>
        /// Reponse content based on content type
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Exception being returned from services if an error occurs
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// HttpStatusCode being reported from services
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Message details reported by services
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
