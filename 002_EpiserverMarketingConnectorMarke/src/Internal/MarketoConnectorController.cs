/*
 * Serves the admin form for a Marketo connector instance and saves what the form posts back.
 * GetConnectorForm builds a model with a new instance id and fills it from stored credentials when
 * an existing instance id is given. CreateOrUpdate packs the posted model into
 * ConnectorCredentials, checks the required fields and name, and signs in to Marketo through the
 * service. Credentials are saved only after both checks pass, and every failure path returns
 * BadRequest with a localized message.
 */
using System;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Marketo.Services;
using Microsoft.AspNetCore.Mvc;
using Episerver.Marketing.Connector.Framework.Data;
using System.Collections.Generic;
using Episerver.Marketing.Connector.Internal;
using EPiServer.Framework.Localization;

namespace Episerver.Marketing.Connector.Marketo.Internal
{
    [ValidateAntiForgeryReleaseToken]
    public class MarketoConnectorController : BaseConnectorFormController
    {
        /// <summary>
        /// Used only to test posted credentials by signing in to Marketo before they are saved.
        /// </summary>
        private readonly IMarketoService _marketoService;

        /// <summary>
        /// Instantiates a connector controller
        /// </summary>
        /// <param name="marketingConnectorManager">Passed in object for services layer for the connector</param>
        /// <param name="marketoService">Service layer passed in </param>
        public MarketoConnectorController(IMarketingConnectorManager marketingConnectorManager, IMarketoService marketoService, LocalizationService localizationService)
            : base(marketingConnectorManager, localizationService)
        {
            _marketoService = marketoService;
        }

        [HttpGet]
        public override IActionResult GetConnectorForm(
            [FromQuery] System.Guid connectorId,
            [FromQuery] System.Guid instanceId = default(System.Guid))
        {
            // The model starts with a new random instance id, so a blank form creates a new
            // instance on save. ConnectorId comes from the constant, not from the query.
            var model = new MarketoModel()
            {
                ConnectorId = Constants.MarketoConnectorId,
                ConnectorInstanceId = System.Guid.NewGuid()
            };

            // Only a supplied instance id loads stored values; when it is omitted the blank
            // new-instance model is shown.
            if (instanceId != default(System.Guid))
            {
                // The lookup uses the connectorId from the query string, not the constant set on
                // the model.
                var credentials = GetConnectorCredentials(connectorId, instanceId);
                // When nothing is stored, the form still opens blank with the random instance id.
                if (credentials != null)
                {
                    model.RESTClientId = credentials.GetStringValue("RESTClientId");
                    model.RESTClientSecret = credentials.GetStringValue("RESTClientSecret");
                    model.RESTEndpointUrl = credentials.GetStringValue("RESTEndpointUrl");
                    // Replaces the random id with the stored one, so saving updates the existing
                    // record instead of adding another.
                    model.ConnectorInstanceId = credentials.ConnectorInstanceId;
                    model.ConnectorName = credentials.ConnectorName;
                    model.UpdateEntity = credentials.GetBoolValue("UpdateEntity");
                    model.UseTrackingCode = credentials.GetBoolValue("UseTrackingCode");
                    model.WebTrackingCode = credentials.GetStringValue("WebTrackingCode");
                    model.WorkspaceNames = credentials.GetStringValue("WorkspaceNames");
                }
            }

            // The field keys read here must match the keys CreateOrUpdate writes, or saved values
            // will not reload.
            return View(model);
        }


        /// <summary>
        /// Create/update a connector
        /// </summary>
        /// <param name="model"></param>
        [HttpPost]
        public ActionResult CreateOrUpdate([FromForm] MarketoModel model)
        {
            // Exceptions from building, validating, signing in or saving all end in the catch and
            // become BadRequest.
            try
            {
                // Overwritten through ref by HasValidFields with the message to return if
                // validation fails.
                string errorString = string.Empty;
                var cred = new ConnectorCredentials
                {
                    ConnectorId = model.ConnectorId,
                    ConnectorInstanceId = model.ConnectorInstanceId,
                    ConnectorName = model.ConnectorName,
                    CredentialFields = new Dictionary<string, object>()
                    {
                        {"RESTEndpointUrl", model.RESTEndpointUrl},
                        {"RESTClientId", model.RESTClientId},
                        {"RESTClientSecret", model.RESTClientSecret},
                        {"WorkspaceNames", model.WorkspaceNames},
                        {"UpdateEntity", model.UpdateEntity},
                        {"UseTrackingCode", model.UseTrackingCode}
                        
                    }
                };

                // Adding an empty code when tracking is off clears any code saved earlier for this
                // instance.
                if (model.UseTrackingCode)
                {
                    cred.CredentialFields.Add("WebTrackingCode", model.WebTrackingCode);
                }
                else
                {
                    cred.CredentialFields.Add("WebTrackingCode", string.Empty);
                }

                //check field values before testing credentials
                if (HasValidFields(cred, ref errorString))
                {
                    // Sign-in is tried before saving so credentials Marketo rejects are never
                    // stored.
                    if (TestCredentials(cred))
                    {
                        _marketingConnectorManager.SaveConnectorCredentials(cred);
                        return Ok();
                    }
                    
                    // A failed sign-in gets the generic message, since the service result is only
                    // a bool.
                    return BadRequest(_localizationService.GetString("/episerver/marketo/admin/error_saving_config"));
                }

                // errorString holds the generic message, or the text IsConnectorNameValid set
                // through ref.
                return BadRequest(errorString);
            }
            catch (Exception ex)
            {
                // The exception message is passed to GetString as a format argument for the
                // localized text.
                return BadRequest(_localizationService.GetString("/episerver/marketo/admin/error_saving_config", ex.Message));
            }
        }

        private bool TestCredentials(ConnectorCredentials credentials)
        {
            return _marketoService.IsAuthenticated(credentials);
        }

        private bool HasValidFields(ConnectorCredentials credentials, ref string errorString)
        {
            // Preset so a missing required field reports the generic message; IsConnectorNameValid
            // may overwrite it.
            errorString = _localizationService.GetString("/episerver/marketo/admin/error_saving_config");
            // Trim makes whitespace-only values count as empty; for example, a client id of "  "
            // fails. Through short-circuiting, the name rule runs only after every required field
            // is present.
            if (string.IsNullOrEmpty(credentials.ConnectorName?.Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["RESTEndpointUrl"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["RESTClientId"]?.ToString().Trim()) ||
                string.IsNullOrEmpty(credentials.CredentialFields["RESTClientSecret"]?.ToString().Trim()) ||
                !IsConnectorNameValid(credentials, ref errorString))
                return false;
            return true;
        }
    }
}
