/*
 * Admin controller for the global settings and the connector instances. Index sends visitors to
 * Connectors. The settings GET reads the current settings through the connector manager and
 * exposes their data-store id to the form. The settings POST looks that record up again by the
 * posted id, creates or updates it, then replaces the cached copy and raises the settings-changed
 * event with the same object. The connector pages build one view model from the manager's
 * installed and active connectors. RemoveConnector re-renders that list instead of redirecting, so
 * its message reaches the view.
 */
using System;
using System.Linq;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Events;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Framework.Services;
using Episerver.Marketing.Connector.Internal.Models;
using EPiServer.Framework.Localization;
using EPiServer.Shell;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Episerver.Marketing.Connector.Internal.Controllers
{
    /// <summary>
    /// The Marketing Automation admin pages the menu links to: the global settings and the connectors.
    /// </summary>
    [Authorize(Policy = "episerver:cmsadmin")]
    public class DefaultController : Controller
    {
        private readonly IMarketingConnectorManager _marketingConnectorManager;
        private readonly IDataStoreService _dataStoreService;
        private readonly IDynamicDataStoreHelper _dynamicDataStoreHelper;
        private readonly ICacheHelper _cacheHelper;
        private readonly MarketingConnectorEvents _marketingConnectorEvents;
        private readonly LocalizationService _localizationService;

        public DefaultController(IMarketingConnectorManager marketingConnectorManager, IDataStoreService dataStoreService,
            IDynamicDataStoreHelper dynamicDataStoreHelper, ICacheHelper cacheHelper, MarketingConnectorEvents marketingConnectorEvents,
            LocalizationService localizationService)
        {
            _marketingConnectorManager = marketingConnectorManager;
            _dataStoreService = dataStoreService;
            _dynamicDataStoreHelper = dynamicDataStoreHelper;
            _cacheHelper = cacheHelper;
            _marketingConnectorEvents = marketingConnectorEvents;
            _localizationService = localizationService;
        }

        /// <summary>
        /// The start page of the section: the connectors page.
        /// </summary>
        [HttpGet]
        public IActionResult Index()
        {
            return RedirectToAction(nameof(Connectors));
        }

        /// <summary>
        /// Shows the global settings.
        /// </summary>
        [HttpGet]
        public IActionResult GlobalSettings()
        {
            var settings = _marketingConnectorManager.GetGlobalSettings();

            return View(new GlobalSettingsViewModel
            {
                Id = _dynamicDataStoreHelper.GetExternalId(settings),
                EnableFormAutoFill = settings.EnableFormAutoFill,
                HideSubmissionError = settings.HideSubmissionError,
                FormSubmissionFailureMessage = settings.FormSubmissionFailureMessage,
                LastUpdated = settings.LastUpdated
            });
        }

        /// <summary>
        /// Saves the global settings, updates the cached settings and raises the global settings changed event.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public IActionResult GlobalSettings(GlobalSettingsViewModel model)
        {
            // model.Id comes from the posted form; when no stored record has that id, the null
            // branch below creates one.
            var settings = _dataStoreService.GetData<GlobalSettings>(Constants.GlobalSettingsStoreName, model.Id);
            // The time is taken before Update runs, so the stored settings and the redisplayed
            // model carry the same LastUpdated.
            model.LastUpdated = DateTime.UtcNow;

            if (settings == null)
            {
                settings = new GlobalSettings();
                Update(settings, model);
                // StoreData returns the new record's id. Putting it into the model makes the
                // redisplayed form post it back, so the next save updates this record instead of
                // creating another.
                model.Id = _dataStoreService.StoreData(Constants.GlobalSettingsStoreName, settings);
            }
            else
            {
                Update(settings, model);
                _dataStoreService.UpdateData<GlobalSettings>(Constants.GlobalSettingsStoreName, model.Id, settings);
            }

            // The cache entry and the event get the saved object itself. This happens after the
            // store call, so a failed store leaves the cache and listeners unchanged.
            _cacheHelper.SetCacheValue(Constants.GlobalSettingCacheKey, settings);
            _marketingConnectorEvents.RaiseMarketingConnectorEvent(MarketingConnectorEvents.GlobalSettingsChangedEvent, new GlobalSettingsEventArgs { Settings = settings });

            ViewData["Message"] = _localizationService.GetString("/episerver/marketing/connectors/admin/globalsettings/savesuccessful");
            // The view is returned directly rather than redirected, so the success message set in
            // ViewData is shown.
            return View(model);
        }

        /// <summary>
        /// Lists the active connector instances and the installed connectors whose forms add one.
        /// </summary>
        [HttpGet]
        public IActionResult Connectors()
        {
            return View(GetConnectorsViewModel());
        }

        /// <summary>
        /// Removes a connector instance.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public IActionResult RemoveConnector(Guid connectorId, Guid instanceId)
        {
            // The message is set only when RemoveCredentials reports success; the list is rendered
            // either way.
            if (_marketingConnectorManager.RemoveCredentials(connectorId.ToString(), instanceId.ToString()))
            {
                ViewData["Message"] = _localizationService.GetString("/episerver/marketing/connectors/common/removedmessage");
            }

            // Rendering the Connectors view here keeps ViewData; a redirect would lose the
            // message.
            return View(nameof(Connectors), GetConnectorsViewModel());
        }

        /// <summary>
        /// Copies the four editable fields; the record id stays with the data store.
        /// </summary>
        private static void Update(GlobalSettings settings, GlobalSettingsViewModel model)
        {
            settings.EnableFormAutoFill = model.EnableFormAutoFill;
            settings.HideSubmissionError = model.HideSubmissionError;
            settings.FormSubmissionFailureMessage = model.FormSubmissionFailureMessage;
            settings.LastUpdated = model.LastUpdated;
        }

        private ConnectorsViewModel GetConnectorsViewModel()
        {
            // The installed connectors are read once and reused both for the type names of active
            // instances and for the add list.
            var installed = _marketingConnectorManager.GetConnectors();

            // An active instance's Type is the Name of the installed connector with the same Id;
            // First throws InvalidOperationException when no installed connector has that Id. The
            // add list holds only installed connectors that have a form URL, each with Guid.Empty
            // as instance id and the URL as the item value, and GetFormUrl runs twice for each of
            // them.
            return new ConnectorsViewModel
            {
                ActiveConnectors = _marketingConnectorManager.GetActiveConnectors().Select(c => new ActiveConnectorModel
                {
                    Id = c.Id,
                    Type = installed.First(i => i.Id == c.Id).Name,
                    InstanceId = c.InstanceId,
                    Name = c.Name,
                    FormUrl = GetFormUrl(c, c.InstanceId)
                }).ToList(),
                Connectors = installed.Where(c => GetFormUrl(c, Guid.Empty) != null)
                    .Select(c => new SelectListItem(c.Name, GetFormUrl(c, Guid.Empty))).ToList()
            };
        }

        /// <summary>
        /// The URL of the connector's form (its definition's FormUrl, under the connector's module) for the instance, or null when it has none.
        /// </summary>
        private static string GetFormUrl(IMarketingConnector connector, Guid instanceId)
        {
            // The null-conditional gives null when the connector type has no definition, and the
            // connector then gets no form link.
            var formUrl = connector.GetType().GetDefinition()?.FormUrl;

            // With FormUrl "MarketoConnector/GetConnectorForm", the path is resolved under the
            // connector type's module by Paths.ToResource, and "?connectorId=" plus the connector
            // Id and "&instanceId=" plus the given instance id are appended.
            return formUrl == null ? null : Paths.ToResource(connector.GetType(), formUrl) + "?connectorId=" + connector.Id + "&instanceId=" + instanceId;
        }
    }
}
