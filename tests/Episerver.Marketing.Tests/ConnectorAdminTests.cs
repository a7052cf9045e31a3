/*
 * Tests the connector admin controller in process. Each test builds a TestSite with an AES key and
 * the Marketo add-on assembly, creates a DefaultController from the site's services and reads the
 * models of the views it returns. One test saves the global settings and checks the change event,
 * the manager's cache, the data store and a second site over the same database. The other saves
 * Marketo credentials, then lists and removes that instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Events;
using Episerver.Marketing.Connector.Framework.Services;
using Episerver.Marketing.Connector.Internal.Controllers;
using Episerver.Marketing.Connector.Internal.Models;
using Episerver.Marketing.Connector.Marketo;
using Constants = Episerver.Marketing.Connector.Marketo.Constants;
using MarketingServices;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Episerver.Marketing.Tests
{
    public class ConnectorAdminTests
    {
        /// <summary>
        /// With emptyDatabase false the site keeps what an earlier site stored, so a second site
        /// can read it back.
        /// </summary>
        private static TestSite NewSite(bool emptyDatabase = true) =>
            new TestSite(new Dictionary<string, string> { ["MAICryptoKey"] = "test-key" }, emptyDatabase, addOns: typeof(MarketoConnector).Assembly);

        /// <summary>
        /// Fails the test unless the action returned a view, then returns that view's model.
        /// </summary>
        private static object Page(IActionResult result) => Assert.IsType<ViewResult>(result).Model;

        [Fact] // C2: default/GlobalSettings
        public void GlobalSettings_AreSaved_CachedAnnounced_AndShownBack()
        {
            var site = NewSite();
            var controller = ActivatorUtilities.CreateInstance<DefaultController>(site.Services);
            var shown = (GlobalSettingsViewModel)Page(controller.GlobalSettings());
            // A new installation shows both form autofill and the hiding of submission errors
            // switched on.
            Assert.True(shown.EnableFormAutoFill && shown.HideSubmissionError);
            GlobalSettings announced = null;
            site.Get<MarketingConnectorEvents>().GlobalSettingsChanged += (s, e) => announced = e.Settings;

            // Only Id and two fields are posted, so EnableFormAutoFill takes the bool default
            // false, which the read-back below expects.
            var saved = controller.GlobalSettings(new GlobalSettingsViewModel { Id = shown.Id, HideSubmissionError = false, FormSubmissionFailureMessage = "Please try again." });

            Assert.Equal("The global settings were saved.", ((ViewResult)saved).ViewData["Message"]);
            // Waits up to two seconds for GlobalSettingsChanged instead of assuming it was raised
            // before the action returned.
            Assert.True(SpinWait.SpinUntil(() => announced != null, 2000));
            // Assert.Same requires the manager to hand out the very instance that was announced,
            // not an equal copy.
            Assert.Same(announced, site.Get<IMarketingConnectorManager>().GetGlobalSettings());
            // Exactly one stored record shows that saving replaced the settings rather than adding
            // a second record.
            Assert.Single(site.Get<IDataStoreService>().GetAllData<GlobalSettings>("Marketing_Automation_Settings"));
            // A second site over the same database has to read the settings from the store, not
            // from the first site's memory.
            var readBack = (GlobalSettingsViewModel)Page(ActivatorUtilities.CreateInstance<DefaultController>(NewSite(false).Services).GlobalSettings());
            Assert.Equal((shown.Id, false, false, "Please try again."),
                (readBack.Id, readBack.EnableFormAutoFill, readBack.HideSubmissionError, readBack.FormSubmissionFailureMessage));
        }

        [Fact] // C2: default/Connectors
        public void Connectors_ListsInstancesWithTheirForms_AndRemovesThem()
        {
            var site = NewSite();
            ConnectorCredentials credentials;
            // The service host runs only while the credentials are saved; listing and removing
            // below work after it has been disposed.
            using (var marketo = new ServiceHost(new ServiceOptions { SeedFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start())
            {
                credentials = new ConnectorCredentials
                {
                    ConnectorId = Constants.MarketoConnectorId, ConnectorName = "Our Marketo",
                    CredentialFields = new Dictionary<string, object>
                    {
                        ["RESTEndpointUrl"] = marketo.MarketoRestUrl, ["RESTClientId"] = marketo.Options.MarketoClientId,
                        ["RESTClientSecret"] = marketo.Options.MarketoClientSecret, ["WorkspaceNames"] = ""
                    }
                };
                Assert.True(site.Get<IMarketingConnectorManager>().SaveConnectorCredentials(credentials));
            }
            var controller = ActivatorUtilities.CreateInstance<DefaultController>(site.Services);
            const string form = "/EPiServer/Episerver.Marketing.Connector.Marketo/MarketoConnector/GetConnectorForm?connectorId=";

            var page = (ConnectorsViewModel)Page(controller.Connectors());

            var listed = Assert.Single(page.ActiveConnectors);
            // The edit link of a saved instance carries that instance's id.
            Assert.Equal(("Our Marketo", "Marketo", form + Constants.MarketoConnectorId + "&instanceId=" + credentials.ConnectorInstanceId),
                (listed.Name, listed.Type, listed.FormUrl));
            // The add link for a connector type carries Guid.Empty as its instance id.
            Assert.Contains(page.Connectors, c => c.Text == "Marketo" && c.Value == form + Constants.MarketoConnectorId + "&instanceId=" + Guid.Empty);

            // Removal returns the list view again, already without the removed instance.
            var removed = Assert.IsType<ViewResult>(controller.RemoveConnector(listed.Id, listed.InstanceId));
            Assert.Equal("The connector was removed.", removed.ViewData["Message"]);
            Assert.Empty(((ConnectorsViewModel)removed.Model).ActiveConnectors);
            Assert.Empty(site.Get<IMarketingConnectorManager>().GetActiveConnectors());
        }
    }
}
