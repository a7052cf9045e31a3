using System;
using System.Linq;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using EPiServer.Framework.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Episerver.Marketing.Connector.Internal
{
    /// <summary>
    /// Base of the connectors' form controllers, which add and edit connector instances.
    /// </summary>
    [Authorize(Policy = "episerver:cmsadmin")]
    public abstract class BaseConnectorFormController : Controller
    {
        protected readonly IMarketingConnectorManager _marketingConnectorManager;
        protected readonly LocalizationService _localizationService;

        protected BaseConnectorFormController(IMarketingConnectorManager marketingConnectorManager, LocalizationService localizationService)
        {
            _marketingConnectorManager = marketingConnectorManager;
            _localizationService = localizationService;
        }

        /// <summary>
        /// Gets the form of a new connector instance, or of an existing one.
        /// </summary>
        public abstract IActionResult GetConnectorForm(Guid connectorId, Guid instanceId = default(Guid));

        /// <summary>
        /// Gets the stored credentials of a connector instance.
        /// </summary>
        protected ConnectorCredentials GetConnectorCredentials(Guid connectorId, Guid instanceId)
        {
            return _marketingConnectorManager.GetConnectorCredentials(connectorId.ToString(), instanceId.ToString());
        }

        /// <summary>
        /// Checks that no other active connector instance has the proposed name.
        /// </summary>
        protected bool IsConnectorNameValid(ConnectorCredentials credentials, ref string errorString)
        {
            var proposedName = credentials.ConnectorName.Trim();

            if (_marketingConnectorManager.GetActiveConnectors()
                .Any(c => c.InstanceId != credentials.ConnectorInstanceId && c.Name == proposedName))
            {
                errorString = _localizationService.GetString("/episerver/marketing/connectors/common/uniquenameerror");
                return false;
            }

            return true;
        }
    }
}
