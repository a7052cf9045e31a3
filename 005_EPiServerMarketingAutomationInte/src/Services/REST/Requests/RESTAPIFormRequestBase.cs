/*
 * Base for form-encoded REST requests: subclasses add pairs to Params and supply RequestUrl, and
 * the body text is the collection's URL-encoded string. POST is the default method.
 */
using System.Collections.Specialized;
using System.Web;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public abstract class RESTAPIFormRequestBase : IRESTAPIRequest
    {
        public abstract string RequestUrl
        {
            get;
        }

        public string QueryString
        {
            get
            {
                return Params.ToString();
            }
        }

        public string ContentType
        {
            get
            {
                return "application/x-www-form-urlencoded";
            }
        }

        public virtual string Method
        {
            get
            {
                return "POST";
            }
        }

        /// <summary>
        /// ParseQueryString on an empty string gives an empty collection whose ToString writes
        /// encoded key=value pairs joined by &amp;.
        /// </summary>
        protected NameValueCollection Params = HttpUtility.ParseQueryString(string.Empty);
    }
}
