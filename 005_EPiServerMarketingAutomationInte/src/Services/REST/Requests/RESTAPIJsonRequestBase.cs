/*
 * Base for JSON REST requests: subclasses set members on the dynamic Params object and supply
 * RequestUrl. The body is Params turned into JSON. Method, content type and body can each be
 * overridden.
 */
using EPiServer.MarketingAutomationIntegration.Helpers;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    using System.Dynamic;

    public abstract class RESTAPIJsonRequestBase : IRESTAPIRequest
    {
        public abstract string RequestUrl
        {
            get;
        }

        public virtual string QueryString
        {
            get
            {
                // The cast to object lets the ToJson extension method bind, because extension
                // methods cannot be called on a dynamic receiver.
                return ((object)Params).ToJson();
            }
        }

        public virtual string ContentType
        {
            get
            {
                return "application/json";
            }
        }

        public virtual string Method
        {
            get
            {
                return "POST";
            }
        }

        protected dynamic Params = new ExpandoObject();
    }
}
