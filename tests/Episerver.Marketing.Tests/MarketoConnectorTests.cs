/*
 * Tests the Marketo connector of the connector framework against a ServiceHost that is seeded from
 * seed.json. The tests cover the connector form controller, the manager's lists, fields and leads,
 * OAuth token renewal, tracking-code injection and the schema updater. xUnit creates a new class
 * instance for each test, so each test gets its own host, and the host is disposed afterwards.
 * Changes made through _marketo.State therefore stay within one test. Each test builds a fresh
 * TestSite and adds a connector either by posting Model to the controller or by saving credentials
 * through AddConnector. It calls site.NextRequest where a later step must run in a new request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.DataClasses;
using Episerver.Marketing.Connector.Marketo;
using Constants = Episerver.Marketing.Connector.Marketo.Constants;
using Episerver.Marketing.Connector.Marketo.Internal;
using Episerver.Marketing.Connector.Marketo.Services;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Web.Resources;
using MarketingServices;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Episerver.Marketing.Tests
{
    public class MarketoConnectorTests : IDisposable
    {
        /// <summary>
        /// This must match the controller's BadRequest value word for word, because the theory at
        /// ConnectorForm_RefusedPost compares the two strings exactly.
        /// </summary>
        private const string ErrorSavingConfig = "The Marketo connector could not be saved. Check that every field is filled in and that Marketo accepts the REST API endpoint URL, client ID and client secret.";

        // The seed file is named: the test runner shadow-copies the stand-in's assembly away from it.
        private readonly ServiceHost _marketo = new ServiceHost(new ServiceOptions { SeedFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();

        /// <summary>
        /// xUnit calls this after each test, so no host outlives the test that started it.
        /// </summary>
        public void Dispose() => _marketo.Dispose();

        /// <summary>
        /// Each call builds a separate site with its own connectors and data. Passing the connector
        /// assembly as an add-on lets site.Get and GetServices resolve IMarketoService and the
        /// Marketo schema updater.
        /// </summary>
        private static TestSite NewSite() =>
            new TestSite(new Dictionary<string, string> { ["MAICryptoKey"] = "test-key" }, addOns: typeof(MarketoConnector).Assembly);

        /// <summary>
        /// Every call gets a new ConnectorInstanceId, so two posts make two connectors unless their
        /// names collide. A null secret falls back to the host's valid secret, while any other
        /// string is refused by the host.
        /// </summary>
        private MarketoModel Model(string name, string secret = null) => new MarketoModel
        {
            ConnectorId = Constants.MarketoConnectorId, ConnectorInstanceId = Guid.NewGuid(), ConnectorName = name, WorkspaceNames = "Default", UpdateEntity = true,
            RESTEndpointUrl = _marketo.MarketoRestUrl, RESTClientId = _marketo.Options.MarketoClientId, RESTClientSecret = secret ?? _marketo.Options.MarketoClientSecret
        };

        /// <summary>
        /// This saves through the manager, not the controller. The connector is then found by the
        /// ConnectorInstanceId that the credentials carry after the save.
        /// </summary>
        private IMarketingConnector AddConnector(TestSite site, string name = "Marketo", string secret = null, bool updateEntity = true,
            string workspaceNames = "", bool useTrackingCode = false, string webTrackingCode = "")
        {
            // The CredentialFields keys are the connector's setting names. UpdateEntity and
            // UseTrackingCode go in as boxed bools, not strings.
            var credentials = new ConnectorCredentials
            {
                ConnectorId = Constants.MarketoConnectorId, ConnectorName = name,
                CredentialFields = new Dictionary<string, object>
                {
                    ["RESTEndpointUrl"] = _marketo.MarketoRestUrl, ["RESTClientId"] = _marketo.Options.MarketoClientId,
                    ["RESTClientSecret"] = secret ?? _marketo.Options.MarketoClientSecret, ["WorkspaceNames"] = workspaceNames,
                    ["UpdateEntity"] = updateEntity, ["UseTrackingCode"] = useTrackingCode, ["WebTrackingCode"] = webTrackingCode
                }
            };
            var manager = site.Get<IMarketingConnectorManager>();
            // A wrong secret still passes this save. The "Refused" connector in the token test
            // gets through here and fails only when it calls the service.
            Assert.True(manager.SaveConnectorCredentials(credentials));
            return manager.GetActiveConnectors().Single(c => c.InstanceId == credentials.ConnectorInstanceId);
        }

        [Fact] // M1
        public void ConnectorForm_ValidPostIsSaved_AndTheFormShowsIt()
        {
            var site = NewSite();
            var controller = ActivatorUtilities.CreateInstance<MarketoConnectorController>(site.Services);
            var model = Model("Marketo");
            model.UseTrackingCode = true;
            model.WebTrackingCode = "<script>Munchkin.init('123-ABC-456');</script>";

            // A valid post returns a bare OkResult, not a view.
            Assert.IsType<OkResult>(controller.CreateOrUpdate(model));

            // Single proves that exactly one connector exists after the post, and that it is a
            // MarketoConnector.
            Assert.IsType<MarketoConnector>(site.Get<IMarketingConnectorManager>().GetActiveConnectors().Single());
            var saved = (MarketoModel)((ViewResult)controller.GetConnectorForm(Constants.MarketoConnectorId, model.ConnectorInstanceId)).Model;
            // The form shows the saved secret as it was posted. WorkspaceNames, UpdateEntity and
            // the tracking code also round-trip.
            Assert.Equal((model.ConnectorName, model.RESTEndpointUrl, model.RESTClientSecret, "Default", true, true, model.WebTrackingCode),
                (saved.ConnectorName, saved.RESTEndpointUrl, saved.RESTClientSecret, saved.WorkspaceNames, saved.UpdateEntity, saved.UseTrackingCode, saved.WebTrackingCode));
            // Without an instance id the form gives a blank model for a new connector: it has a
            // fresh instance id and no name.
            var blank = (MarketoModel)((ViewResult)controller.GetConnectorForm(Constants.MarketoConnectorId)).Model;
            Assert.Equal(Constants.MarketoConnectorId, blank.ConnectorId);
            Assert.NotEqual(model.ConnectorInstanceId, blank.ConnectorInstanceId);
            Assert.Null(blank.ConnectorName);
        }

        [Theory] // M1: an empty name, refused credentials, a name in use
        [InlineData(" ", null, ErrorSavingConfig)]
        [InlineData("Marketo", "wrong secret", ErrorSavingConfig)]
        [InlineData("Existing", null, "A connector with this name already exists.")]
        public void ConnectorForm_RefusedPost_Gives400WithTheLocalizedMessage(string name, string secret, string message)
        {
            var site = NewSite();
            var controller = ActivatorUtilities.CreateInstance<MarketoConnectorController>(site.Services);
            // "Existing" is saved first so that the third case collides with it. In the other
            // cases, the Single check at the end shows that the refused post added nothing beside
            // it.
            Assert.IsType<OkResult>(controller.CreateOrUpdate(Model("Existing")));

            Assert.Equal(message, Assert.IsType<BadRequestObjectResult>(controller.CreateOrUpdate(Model(name, secret))).Value);
            Assert.Single(site.Get<IMarketingConnectorManager>().GetActiveConnectors());
        }

        [Theory] // M2: with UpdateEntity the visitor's lead is updated, without it each post adds a lead
        [InlineData(true)]
        [InlineData(false)]
        public void Manager_ListsListsAndLeadFields_AndSavesTheVisitorsLead(bool updateEntity)
        {
            var site = NewSite();
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = AddConnector(site, updateEntity: updateEntity);
            // State is the host's live data, so changes the connector makes show up in it.
            var state = _marketo.State.Marketo;

            var lists = manager.GetDataSources(connector).ToList();
            // The data sources come back in the host's list order, with each int list id widened
            // to long.
            Assert.Equal(state.Lists.Select(l => (long)l.Id), lists.Select(l => l.Id));
            Assert.Equal(state.Lists.Select(l => l.Name), lists.Select(l => l.Name));
            Assert.Contains(manager.GetDataSourceFields(connector, lists[1]), f => (f.Name, f.DisplayName, f.IsReadOnly) == ("firstName", "First Name", false));

            var email = Guid.NewGuid().ToString("N") + "@example.com";
            // The lead id comes back as a string.
            var created = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = lists[1] }, new Dictionary<string, string> { ["email"] = email, ["firstName"] = "Ann" });
            // The second save runs in a new request of the same visitor.
            site.NextRequest();
            var saved = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = lists[1] }, new Dictionary<string, string> { ["email"] = email, ["firstName"] = "Anna" });

            // With updateEntity true, the same email gives back the first lead's id. With false,
            // the second save adds a new lead and returns a different id.
            Assert.Equal(updateEntity, created == saved);
            // Lead ids are numeric strings, and the saved lead is added to the list it was saved
            // through (lists[1]).
            Assert.Contains(int.Parse(saved), state.Lists[1].LeadIds);
            site.NextRequest();
            // The current entity is the visitor's last saved lead, so it has "Anna".
            var lead = manager.GetCurrentEntity(connector, lists[1]);
            Assert.Equal((saved, "Anna", email), (lead.Id, lead.Fields["firstName"], lead.Fields["email"]));
            // Example: with updateEntity false, the first lead keeps "Ann" because the second post
            // became a separate lead.
            Assert.Equal(updateEntity ? "Anna" : "Ann", manager.GetEntity(connector, lists[1], created).Fields["firstName"]);
            // An unknown id gives null rather than an exception.
            Assert.Null(manager.GetEntity(connector, lists[1], "987654"));
        }

        [Fact] // M2: only the lists of the named workspaces
        public void DataSources_AreTheListsOfTheNamedWorkspaces()
        {
            // The list must be added before the site and connector exist.
            _marketo.State.Marketo.Lists.Add(new MktList { Id = 2001, Name = "Sales leads", WorkspaceName = "Sales" });
            var site = NewSite();
            var connector = AddConnector(site, workspaceNames: "Sales, Partners");

            // The names are split on the comma and trimmed. "Partners" has no list, and no seeded
            // list is returned, so only lists whose workspace is named count.
            Assert.Equal(new[] { "Sales leads" }, site.Get<IMarketingConnectorManager>().GetDataSources(connector).Select(d => d.Name));
        }

        [Fact] // M2: the OAuth token is renewed when Marketo says it expired; refused credentials are an invalid configuration
        public void Service_RenewsAnExpiredToken_AndRefusedCredentialsAreInvalidConfiguration()
        {
            var site = NewSite();
            var connector = AddConnector(site);
            var service = site.Get<IMarketoService>();
            var token = service.GetOAuthToken(connector.InstanceId, false);

            // This invalidates every token the host has issued, including the one just fetched.
            _marketo.ExpireTokens();

            // Describe still succeeds, so the service renewed the token after the host refused the
            // old one.
            Assert.NotEmpty(service.Describe(connector.InstanceId));
            Assert.NotEqual(token, service.GetOAuthToken(connector.InstanceId, false));
            var refused = AddConnector(site, "Refused", secret: "wrong secret");
            // Refused credentials surface as ConfigurationInvalidException when the service is
            // first used, not when they are saved.
            Assert.Throws<ConfigurationInvalidException>(() => refused.GetDataSourceFields(1001));
        }

        [Theory] // M3: the Munchkin code of each connector with tracking on, not on the CMS's own pages nor for the page picker
        [InlineData("/", "", true)]
        [InlineData("/EPiServer/CMS/", "", false)]
        [InlineData("/", "?idkeep=true", false)]
        public void WebTracking_InjectsTheMunchkinCodeInTheHeader(string path, string query, bool injected)
        {
            var site = NewSite();
            AddConnector(site, "Tracked", useTrackingCode: true, webTrackingCode: "<script>Munchkin.init('123-ABC-456');</script>");
            AddConnector(site, "Untracked", useTrackingCode: false, webTrackingCode: "<script>Munchkin.init('999-XYZ-999');</script>");
            // NextRequest gives the new request's HttpContext, and its URL is then set for each
            // case.
            var request = site.NextRequest().Request;
            (request.Scheme, request.Host, request.Path, request.QueryString) = ("http", new HostString("127.0.0.1"), path, new QueryString(query));
            var resources = new RequiredClientResourceList();

            ActivatorUtilities.CreateInstance<WebTrackingInjection>(site.Services).RegisterResources(resources);

            // Only the connector with UseTrackingCode on contributes, and it goes to the "Header"
            // area. The CMS path and the idkeep=true query give no resources at all.
            var expected = injected ? new[] { ("<script>Munchkin.init('123-ABC-456');</script>", "Header") } : new (string, string)[0];
            Assert.Equal(expected, resources.Resources.Select(r => (r.InlineContent, r.Area)));
        }

        [Fact] // M4
        public void SchemaUpdater_CreatesTheVersionTable_AndRecordsTheConnectorsVersion()
        {
            var site = NewSite();
            // OfType picks the Marketo updater out of every registered ISchemaUpdater.
            var updater = site.Services.GetServices<ISchemaUpdater>().OfType<Connector.Marketo.SchemaUpdater.SchemaUpdater>().Single();
            var connection = site.Get<ConnectionStringOptions>();
            var before = updater.GetStatus(new[] { connection });
            // On a new database, the recorded version is below the one the application requires.
            Assert.True(before.DatabaseVersion < before.ApplicationRequiredVersion);

            updater.Update(connection);

            var after = updater.GetStatus(new[] { connection });
            // After Update, the required version and the recorded version are both 4.1.0.
            Assert.Equal((new Version(4, 1, 0), new Version(4, 1, 0)), (after.ApplicationRequiredVersion, after.DatabaseVersion));
        }
    }
}
