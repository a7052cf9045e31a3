/*
 * Serves the Silverpop connector settings form and handles its submission. GetConnectorForm builds
 * a SilverpopModel with defaults and, for an existing instance, fills it from the stored
 * credentials plus a freshly fetched default tracking script. CreateOrUpdate turns the posted
 * model into a ConnectorCredentials field dictionary, checks the required fields, and
 * authenticates against Silverpop with those credentials. It saves them only when authentication
 * succeeds. The dictionary keys written here are the ones GetConnectorForm reads back and
 * HasValidFields looks up, so all three must stay in step.
 */
using EPiServer.Framework.DataAnnotations;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Internal;
using Episerver.Marketing.Connector.Silverpop.Services;
using EPiServer.Framework.Localization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Silverpop.Internal
{
    /// <summary>
    /// API controller for the Silverpop connector form.
    /// </summary>
    [ValidateAntiForgeryReleaseToken]
    public class SilverpopConnectorController : BaseConnectorFormController
    {
        /// <summary>
        /// Used both to fetch the default web tracking script and to test credentials by
        /// authenticating.
        /// </summary>
        private readonly ISilverpopService _silverpopService;

        public SilverpopConnectorController(IMarketingConnectorManager marketingConnectorManager, ISilverpopService silverpopService, LocalizationService localizationService) 
            : base(marketingConnectorManager, localizationService)
        {
            _silverpopService = silverpopService;
        }

        /// <summary>
        /// Gets the connector form to be displayed on the connectors page.
        /// </summary>
        /// <param name="connectorId">The connector identifier.</param>
        /// <param name="instanceId">The instance identifier.</param>
        /// <returns>Returns form for connector.</returns>
        [HttpGet]
        public override IActionResult GetConnectorForm([FromQuery] Guid connectorId, [FromQuery] Guid instanceId = default)
        {
            // Defaults for a new connector: a freshly generated instance id, all lists included
            // and no scripts. ConnectorId comes from the constant, not from the connectorId query
            // value.
            var model = new SilverpopModel()
            {
                ConnectorId = Constants.SilverpopConnectorId,
                ConnectorInstanceId = Guid.NewGuid(),
                IncludeAllLists = true,
                SelectedScriptOption = ScriptOption.NoScripts.ToString()
            };

            // Guid.Empty is the parameter's default, so a request without instanceId gets the
            // blank defaults.
            if (instanceId != Guid.Empty)
            {
                // If no credentials are found, the model keeps its defaults, including the newly
                // generated instance id.
                var credentials = GetConnectorCredentials(connectorId, instanceId);
                if (credentials != null)
                {
                    model.ConnectorInstanceId = credentials.ConnectorInstanceId;
                    model.ConnectorName = credentials.ConnectorName;
                    model.EngagePodNumber = credentials.GetStringValue("EngagePodNumber");
                    model.IncludeAllLists = credentials.GetBoolValue("IncludeAllLists");
                    // The folder id is blanked when all lists are included, mirroring
                    // CreateOrUpdate, which stores DatabaseFolderId only when IncludeAllLists is
                    // false.
                    model.DatabaseFolderId = model.IncludeAllLists ? "" : credentials.GetStringValue("DatabaseFolderId");
                    model.RefreshToken = credentials.GetStringValue("RefreshToken");
                    model.ClientId = credentials.GetStringValue("ClientId");
                    model.ClientSecret = credentials.GetStringValue("ClientSecret");

                    // Tracking script

                    model.SelectedScriptOption = credentials.GetStringValue("SelectedScriptOption");
                    // The default script is requested from the service on each form load for an
                    // existing instance, using the stored instance id.
                    model.DefaultTrackingScript = _silverpopService.GetDefaultWebTrackingCode(model.ConnectorInstanceId);
                    // The stored TrackingScript is shown as the custom script only when the saved
                    // option is CustomScripts; otherwise the field is empty.
                    model.CustomTrackingScript = model.SelectedScriptOption.Equals(ScriptOption.CustomScripts.ToString()) ? credentials.GetStringValue("TrackingScript") : "";

                }
            }
            return View(model);
        }

        /// <summary>
        /// Creates or updates the Silverpop connector.
        /// </summary>
        /// <param name="model">The connector form model.</param>
        /// <returns>Returns result of the action</returns>
        [HttpPost]
        public ActionResult CreateOrUpdate([FromForm] SilverpopModel model)
        {
            // Overwritten through ref by HasValidFields, which first sets the generic message and
            // may then replace it with the connector-name error.
            var errorString = string.Empty;

            // The dictionary keys match SilverpopModel property names, because HasValidFields
            // looks them up with nameof and would throw KeyNotFoundException if a key were
            // missing.
            var credentials = new ConnectorCredentials()
            {
                ConnectorId = model.ConnectorId,
                ConnectorInstanceId = model.ConnectorInstanceId,
                ConnectorName = model.ConnectorName,
                CredentialFields = new Dictionary<string, object>
                    {
                        {"EngagePodNumber", model.EngagePodNumber},
                        {"RefreshToken", model.RefreshToken},
                        {"IncludeAllLists", model.IncludeAllLists },
                        {"SelectedScriptOption", model.SelectedScriptOption },
                        {"ClientId", model.ClientId},
                        {"ClientSecret", model.ClientSecret}
                    }
            };

            // The folder id is stored only when all lists are not included; a null id stays null
            // through the ?. operator.
            if (!model.IncludeAllLists)
            {
                credentials.CredentialFields.Add("DatabaseFolderId", model.DatabaseFolderId?.Trim());
            }

            // The option string can equal at most one option name, so at most one TrackingScript
            // key is added and Dictionary.Add never sees a duplicate. With NoScripts, no
            // TrackingScript key is stored.
            if (ScriptOption.DefaultScripts.ToString().Equals(model.SelectedScriptOption))
            {
                credentials.CredentialFields.Add("TrackingScript", model.DefaultTrackingScript);
            }
            if (ScriptOption.CustomScripts.ToString().Equals(model.SelectedScriptOption))
            {
                credentials.CredentialFields.Add("TrackingScript", model.CustomTrackingScript);
            }

            // The order is validation, then a live authentication, then the save, so invalid or
            // rejected credentials are never persisted.
            if (HasValidFields(credentials, ref errorString))
            {
                try
                {
                    if (TestCredentials(credentials))
                    {
                        _marketingConnectorManager.SaveConnectorCredentials(credentials);
                        return Ok();
                    }
                    else
                    {
                        return BadRequest(_localizationService.GetString("/episerver/silverpop/admin/error_saving_config"));
                    }
                }
                catch (Exception e)
                {
                    // An exception from authentication or saving becomes a 400 response whose
                    // localized message is formatted with the exception text.
                    return BadRequest(_localizationService.GetString("/episerver/silverpop/admin/error_saving_config", e.Message));
                }
            }
            else
            {
                return BadRequest(errorString);
            }
        }

        private bool TestCredentials(ConnectorCredentials credentials)
        {
            // Any non-null response counts as success.
            return _silverpopService.Authenticate(credentials) != null;
        }

        private bool HasValidFields(ConnectorCredentials credentials, ref string errorString)
        {
            errorString = _localizationService.GetString("/episerver/silverpop/admin/error_saving_config");

            // A blank or whitespace-only value fails because of Trim. The || short-circuits, so
            // the connector-name check runs only when every required field is filled.
            // IncludeAllLists and DatabaseFolderId are not checked here.
            if (string.IsNullOrEmpty(credentials.ConnectorName?.Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields[nameof(SilverpopModel.RefreshToken)]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields[nameof(SilverpopModel.EngagePodNumber)]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields[nameof(SilverpopModel.SelectedScriptOption)]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields[nameof(SilverpopModel.ClientId)]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields[nameof(SilverpopModel.ClientSecret)]?.ToString().Trim()) ||
                !IsConnectorNameValid(credentials, ref errorString))
            {
                return false;
            }

            return true;
        }
    }
}
