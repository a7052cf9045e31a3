/*
 * Tests the Silverpop connector against a ServiceHost seeded from seed.json. The tests cover the
 * connector form, data sources and recipients, session renewal, mailing templates, the mailing
 * page validator, the encoding editor and the schema updater. Every test builds its own TestSite
 * whose SilverpopPodUrl setting is the host's pod URL pattern, which is how the connector reaches
 * the host. Connectors are added by posting to the controller, so each one has passed the
 * controller's checks before a test uses it. The publishing test also starts PageRenderer, a
 * one-request HTTP listener that serves the page's HTML at a temporary site URL while the publish
 * runs, and then restores the site URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.DataClasses;
using Episerver.Marketing.Connector.Silverpop;
using Episerver.Marketing.Connector.Silverpop.Internal;
using EPiServer;
using EPiServer.Core;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.DataAccess;
using EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;
using EPiServer.Security;
using EPiServer.Shell.ObjectEditing;
using EPiServer.Templates.Alloy.Models.Pages;
using EPiServer.Validation;
using EPiServer.Web;
using MarketingServices;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Constants = Episerver.Marketing.Connector.Silverpop.Constants;

namespace Episerver.Marketing.Tests
{
    public class SilverpopConnectorTests : IDisposable
    {
        /// <summary>
        /// The trailing space is part of the controller's message, and the theory compares the two
        /// strings exactly.
        /// </summary>
        private const string ErrorSavingConfig = "The Silverpop connector could not be saved. Check the pod, the client ID and secret and the refresh token. ";

        /// <summary>
        /// The static constructor runs once, before the first test builds a site, so the AppDomain
        /// data is set before SilverpopInitializationModule runs.
        /// </summary>
        static SilverpopConnectorTests()
        {
            // SilverpopInitializationModule registers a virtual path provider, as a hosted System.Web application (the CMS 11 site) allows.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // BaseDirectory is used as it is, without adding a separator.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// xUnit creates one instance per test, so every test gets a new host with the seed data.
        /// </summary>
        private readonly ServiceHost _engage = new ServiceHost(new ServiceOptions { SeedFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();

        public void Dispose() => _engage.Dispose();

        /// <summary>
        /// This has to be an instance method because the pod URL pattern comes from this test's
        /// host.
        /// </summary>
        private TestSite NewSite() => new TestSite(new Dictionary<string, string> { ["MAICryptoKey"] = "test-key", ["SilverpopPodUrl"] = _engage.SilverpopPodUrlPattern },
            addOns: typeof(SilverpopConnector).Assembly);

        /// <summary>
        /// IncludeAllLists makes every list a data source. A null secret takes the host's valid
        /// one, while any other string is refused. The custom script is what the form should give
        /// back.
        /// </summary>
        private SilverpopModel Model(string name, string secret = null) => new SilverpopModel
        {
            ConnectorId = Constants.SilverpopConnectorId, ConnectorInstanceId = Guid.NewGuid(), ConnectorName = name, EngagePodNumber = "3", IncludeAllLists = true,
            ClientId = _engage.Options.SilverpopClientId, ClientSecret = secret ?? _engage.Options.SilverpopClientSecret, RefreshToken = _engage.Options.SilverpopRefreshToken,
            SelectedScriptOption = "CustomScripts", CustomTrackingScript = "<script>track()</script>"
        };

        /// <summary>
        /// The post must succeed here. The connector is then looked up by the model's instance id
        /// and typed as SilverpopConnector for the connector-specific calls.
        /// </summary>
        private SilverpopConnector AddConnector(TestSite site, string name = "Engage")
        {
            var model = Model(name);
            Assert.IsType<OkResult>(ActivatorUtilities.CreateInstance<SilverpopConnectorController>(site.Services).CreateOrUpdate(model));
            return site.Get<IMarketingConnectorManager>().GetActiveConnectors().OfType<SilverpopConnector>().Single(c => c.InstanceId == model.ConnectorInstanceId);
        }

        [Fact] // S1
        public void ConnectorForm_ValidPostIsSaved_AndTheFormShowsIt()
        {
            var site = NewSite();
            var controller = ActivatorUtilities.CreateInstance<SilverpopConnectorController>(site.Services);
            var model = Model("Engage");

            Assert.IsType<OkResult>(controller.CreateOrUpdate(model));

            // The saved form is read back by the instance id the model was posted with.
            var saved = (SilverpopModel)((ViewResult)controller.GetConnectorForm(Constants.SilverpopConnectorId, model.ConnectorInstanceId)).Model;
            Assert.Equal(new[] { "Engage", "3", model.ClientSecret, "CustomScripts", "<script>track()</script>" },
                new[] { saved.ConnectorName, saved.EngagePodNumber, saved.ClientSecret, saved.SelectedScriptOption, saved.CustomTrackingScript });
            // The default tracking script is filled in even though CustomScripts is selected.
            Assert.Contains("www.pages03.net", saved.DefaultTrackingScript);
            var blank = (SilverpopModel)((ViewResult)controller.GetConnectorForm(Constants.SilverpopConnectorId)).Model;
            Assert.Equal(Constants.SilverpopConnectorId, blank.ConnectorId);
            Assert.NotEqual(model.ConnectorInstanceId, blank.ConnectorInstanceId);
        }

        [Theory] // S1: refused credentials, a missing field and a name in use are refused with a message
        [InlineData("Other", "wrong-secret", ErrorSavingConfig)]
        [InlineData("", null, ErrorSavingConfig)]
        [InlineData("Engage", null, "A connector with this name already exists.")]
        public void ConnectorForm_RefusesThePost(string name, string secret, string message)
        {
            // "Engage" already exists, so the third case collides with it. The other cases fail on
            // the credentials and on the empty name.
            var site = NewSite();
            AddConnector(site);
            var controller = ActivatorUtilities.CreateInstance<SilverpopConnectorController>(site.Services);

            Assert.Equal(message, Assert.IsType<BadRequestObjectResult>(controller.CreateOrUpdate(Model(name, secret))).Value);
        }

        [Fact] // S3
        public void Connector_ListsDataSourcesAndFields_SavesAndGetsRecipients_AndGivesItsMailingsAndTrackingCode()
        {
            var site = NewSite();
            var connector = AddConnector(site);
            var manager = site.Get<IMarketingConnectorManager>();

            var sources = manager.GetDataSources(connector).ToList();
            // These are the seeded lists in the order the connector returns them. Index 0 is the
            // master database.
            Assert.Equal(new[] { "Master Database", "Event Registrations", "Newsletter Contacts", "VIP Customers" }, sources.Select(s => s.Name));
            var master = sources[0];
            Assert.Contains("First Name", manager.GetDataSourceFields(connector, master).Select(f => f.Name));

            // The first save carries EMAIL and returns the recipient id.
            var id = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = master }, new Dictionary<string, string> { ["EMAIL"] = "carol@example.com", ["First Name"] = "Carol" });
            site.NextRequest();
            // The second save, in a new request, has no EMAIL but returns the same id. The
            // recipient is therefore matched from the visitor's earlier save, not from the fields.
            Assert.Equal(id, manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = master }, new Dictionary<string, string> { ["First Name"] = "Caroline" }));
            var recipient = manager.GetEntity(connector, master, id).Fields;
            // The email from the first save is kept, and only First Name changes.
            Assert.Equal(new[] { "carol@example.com", "Caroline" }, new[] { recipient["EMAIL"], recipient["First Name"] });

            Assert.Contains("www.pages03.net", connector.GetDefaultWebTrackingCode());
            // Both sides are sorted, so only the set of template names is checked, not their
            // order.
            Assert.Equal(_engage.State.Silverpop.MailingTemplates.Select(t => t.Name).OrderBy(n => n), connector.GetMailingService().GetMailingTemplates().Select(t => t.Name).OrderBy(n => n));
        }

        [Fact] // S3: an expired session is renewed once; a recipient not in the list is not found
        public void Connector_RenewsAnExpiredSession_AndReportsAMissingRecipient()
        {
            var site = NewSite();
            var connector = AddConnector(site);
            // The data source is built by hand, so nothing calls the host between ExpireTokens and
            // GetEntity.
            var master = new ConnectorDataSource { Id = 5001, Name = "Master Database" };
            // This invalidates the session the controller post obtained.
            _engage.ExpireTokens();

            Assert.Equal("alice@example.com", connector.GetEntity(master, "100000001").Fields["EMAIL"]);
            // Unlike the Marketo connector, an unknown recipient throws EntityNotFoundException
            // instead of returning null.
            Assert.Throws<EntityNotFoundException>(() => connector.GetEntity(master, "42"));
            // The connector is built directly from the credentials with a null second argument. A
            // refused secret makes GetDataSources throw ConfigurationInvalidException.
            Assert.Throws<ConfigurationInvalidException>(() => new SilverpopConnector(ToCredentials(Model("x", "wrong-secret")), null).GetDataSources());
        }

        /// <summary>
        /// Only the pod number, the client id, the client secret and the refresh token are passed.
        /// </summary>
        private static ConnectorCredentials ToCredentials(SilverpopModel model) => new ConnectorCredentials
        {
            CredentialFields = new Dictionary<string, object> { ["EngagePodNumber"] = model.EngagePodNumber, ["ClientId"] = model.ClientId, ["ClientSecret"] = model.ClientSecret, ["RefreshToken"] = model.RefreshToken }
        };

        [Fact] // S4
        public void PublishingAMailingPage_SendsItToSilverpopAsAMailingTemplate()
        {
            // The "Engage" connector must exist, because MailingPage names it in
            // ConnectorInstanceName.
            var site = NewCms11Site(out var repository);
            var page = MailingPage(repository, "Spring offer");
            repository.Save(page, SaveAction.Save, AccessLevel.NoAccess);
            // The renderer is started before the publish and is disposed only after the asserts.
            // The links are made absolute against renderer.Url, which shows the page was rendered
            // at that address during the publish.
            using (var renderer = new PageRenderer(repository))
            {
                repository.Save(page, SaveAction.Publish, AccessLevel.NoAccess);

                var published = repository.Get<SilverpopMailingPage>(page.ContentLink);
                var template = _engage.State.Silverpop.MailingTemplates.Single(t => t.Name == "Spring offer");
                // The publish writes the new template's id back onto the page.
                Assert.Equal(template.Id, published.MailingTemplateID);
                // ProfileSource "5001" becomes the template's long ListId, and the page's subject
                // becomes the template subject.
                Assert.Equal(new object[] { "Save 20%", 5001L, 6 }, new object[] { template.Subject, template.ListId, template.Encoding });
                // The relative /offer link is made absolute and marked with xt="SPCLICK".
                Assert.Contains("<a xt=\"SPCLICK\" href=\"" + renderer.Url + "offer\">Offer</a>", template.HtmlBody);
                // Each link becomes a click-through named by its text.
                Assert.Contains(new KeyValuePair<string, string>("Offer", renderer.Url + "offer"), template.ClickThroughs);
            }
        }

        [Fact] // S4: a mailing page may not take the name of another mailing template; the encoding editor lists Engage's encodings
        public void MailingPageValidator_RefusesTheNameOfAnotherMailingTemplate()
        {
            var site = NewCms11Site(out var repository);

            // Even a plain save, not a publish, is refused when the name belongs to an existing
            // template.
            var error = Assert.Throws<ValidationException>(() => repository.Save(MailingPage(repository, "Welcome Email"), SaveAction.Save, AccessLevel.NoAccess));
            Assert.Equal("The name \"Welcome Email\" is already used by another Silverpop mailing template.", error.Message);
            var own = MailingPage(repository, "Welcome Email");
            // Once MailingTemplateID is set, the same name saves without error.
            own.MailingTemplateID = 9002;
            repository.Save(own, SaveAction.Save, AccessLevel.NoAccess);

            var metadata = new ExtendedMetadata();
            // The descriptor puts the encoding choices into EditorConfiguration["selections"].
            new MessageEncodingEditorDescriptor().ModifyMetadata(metadata, new Attribute[0]);
            Assert.Equal(8, ((IEnumerable<ISelectItem>)metadata.EditorConfiguration["selections"]).Count());
        }

        [Fact] // S5
        public void SchemaUpdater_RecordsTheConnectorsSchemaVersion()
        {
            var site = NewSite();
            var updater = site.Services.GetServices<ISchemaUpdater>().Single(u => u is Connector.Silverpop.SchemaUpdater.SchemaUpdater);
            var connection = site.Get<ConnectionStringOptions>();
            // A new database reports 0.0.0.
            Assert.Equal(new Version("0.0.0"), updater.GetStatus(new[] { connection }).DatabaseVersion);

            // The runner returns one status for each updater it is given, so Single applies.
            var status = SchemaUpdaterRunner.Run(new[] { updater }, connection).Single();

            // After the run, the required version and the recorded version are both
            // ConfigurationProvider.SilverpopVersion.
            Assert.Equal(new[] { new Version(ConfigurationProvider.SilverpopVersion), new Version(ConfigurationProvider.SilverpopVersion) }, new[] { status.ApplicationRequiredVersion, status.DatabaseVersion });
        }

        private TestSite NewCms11Site(out IContentRepository repository)
        {
            var site = NewSite();
            AddConnector(site);
            repository = site.Get<IContentRepository>();
            return site;
        }

        private static SilverpopMailingPage MailingPage(IContentRepository repository, string name)
        {
            // The page is created under the empty reference and is not saved yet.
            var page = repository.GetDefault<SilverpopMailingPage>(ContentReference.EmptyReference);
            page.PageName = name;
            page.ConnectorInstanceName = "Engage";
            page.ProfileSource = "5001";
            page.Subject = "Save 20%";
            // The chained assignment sets FromName and ReplyTo to the same value.
            page.FromName = page.ReplyTo = "Alloy";
            page.FromAddress = "news@example.com";
            // The relative href is what the publish makes absolute and tracked.
            page.HTMLBody = new XhtmlString("<p>Spring is here.</p><a href=\"/offer\">Offer</a>");
            return page;
        }

        /// <summary>Renders the mailing pages at the site's address, as the CMS 11 site's template page does.</summary>
        private sealed class PageRenderer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// The site URL in effect before the renderer is kept, so Dispose can put it back.
            /// </summary>
            private readonly Uri _siteUrl = SiteDefinition.Current.SiteUrl;

            public PageRenderer(IContentRepository repository)
            {
                // Binding to port 0 makes the OS pick a free port. That port is read and released,
                // then given to the HttpListener.
                var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                port.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
                port.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // The site now points at the listener until Dispose.
                SiteDefinition.Current.SiteUrl = new Uri(Url);
                // The thread serves one request and then ends. As a background thread, it does not
                // hold the process open if no request comes.
                new Thread(() =>
                {
                    var context = _listener.GetContext();
                    // The page is found by the id query parameter of the request.
                    var page = repository.Get<SilverpopMailingPage>(new ContentReference(int.Parse(context.Request.QueryString["id"])));
                    // The response is the page's subject as a heading, followed by its HTML body,
                    // encoded as UTF-8.
                    var html = Encoding.UTF8.GetBytes("<html><body><h1>" + page.Subject + "</h1>" + page.HTMLBody + "</body></html>");
                    context.Response.OutputStream.Write(html, 0, html.Length);
                    context.Response.Close();
                }) { IsBackground = true }.Start();
            }

            public string Url { get; }

            public void Dispose()
            {
                // The site URL is restored before the listener closes.
                SiteDefinition.Current.SiteUrl = _siteUrl;
                _listener.Close();
            }
        }
    }
}
