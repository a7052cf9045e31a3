using System.Linq;
using EPiServer.Framework.DataAnnotations;
using EPiServer.Framework.Web.Resources;
using EPiServer.Web;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;


namespace Episerver.Marketing.Connector.Marketo
{
    [ClientResourceRegistrator]
    public class WebTrackingInjection : IClientResourceRegistrator
    {
        public const string MODULENAME = "Episerver.Marketing.Connector.Marketo";

        private readonly ILoggingHelper _logger;
        private readonly IMarketingConnectorManager _manager;
        private readonly IHttpContextAccessor _httpContextAccessor;

        /// <summary>
        /// When false, IsSystem always returns false, so tracking is injected even on edit and
        /// picker requests.
        /// </summary>
        internal bool _doSystemCheck = true;

        public WebTrackingInjection(IMarketingConnectorManager manager,
                                    ILoggingHelper logger,
                                    IHttpContextAccessor httpContextAccessor)
        {
            _manager = manager;
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
        }

        private bool IsSystem()
        {
            // We only care if this flag is true
            // This makes sure we don't accidently let something slip that should be
            // an authenticated user.

            if (_doSystemCheck && _httpContextAccessor.HttpContext != null)
            {
                // See if this appears to be an EditUrl.  If so.. the user can see this code, since they have access to the page
                if (UIPathResolver.Instance.IsSystemPath(_httpContextAccessor.HttpContext.Request.GetDisplayUrl()))
                {
                    return true;
                }

                // See if they are one of our picker type idkeep is only appended by the marketing web tracking page picker
                if (_httpContextAccessor.HttpContext.Request.Query.TryGetValue("idkeep", out var idKeep))
                {
                    // Only the exact value "true" counts as system. Any other idkeep value returns
                    // false here without further checks.
                    return idKeep.Equals("true");
                }
            }

            return false;
        }

        /// <summary>
        /// This is the entry point for CMS to insert resources for a page
        /// </summary>
        /// <param name="requiredResources"></param>
        public void RegisterResources(IRequiredClientResourceList requiredResources)
        {
            // Do not inject anything when running as an admin
            if (IsSystem()) return;

            // Get any connectors that are applicable
            try
            {
                var connectors = _manager.GetActiveConnectors().OfType<MarketoConnector>();
                foreach(var connector in connectors)
                {
                    // Each connector gets its own try so that one bad set of credentials does not
                    // stop the others from injecting.
                    try
                    {
                        var settings = _manager.GetConnectorCredentials(connector.Id.ToString(), connector.InstanceId.ToString());
                        // Convert.ToBoolean accepts only "true" or "false" in any case, so other
                        // text throws, as does a null field value. The inner catch logs it and
                        // skips only this connector.
                        var useTracking = settings.CredentialFields.ContainsKey("UseTrackingCode") ? System.Convert.ToBoolean(settings.CredentialFields["UseTrackingCode"].ToString()) : false;
                        if (useTracking)
                        {
                            // A non-string value becomes null through "as" and is skipped by the
                            // whitespace check below.
                            var trackingCode = (settings.CredentialFields.ContainsKey("WebTrackingCode") ? settings.CredentialFields["WebTrackingCode"] as string : "");
                            if (!string.IsNullOrWhiteSpace(trackingCode))
                            {
                                requiredResources.RequireHtmlInline(trackingCode, MODULENAME).AtHeader();
                            }
                        }
                    }
                    catch(System.Exception ex)
                    {
                        _logger.Warning($"Failed to inject Web Tracking Code for {connector.Name}", ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Reached only when loading the connector list fails, in which case nothing is
                // injected.
                _logger.Warning("Failed to load connectors of type MarketoConnector", ex);
            }
        }
    }
}
