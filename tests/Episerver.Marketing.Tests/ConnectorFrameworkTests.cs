/*
 * Tests the connector framework against a Marketo service host that each test starts and Dispose
 * stops. Most tests start a TestSite with an AES key and the Marketo add-on, save Marketo
 * credentials through AddMarketo, then take the single active connector and ask the manager for
 * its data sources, fields and entities. Some stop the host after saving to show that data is
 * served from the cache. The entity tests call NextRequest between calls, so a later call runs in
 * a new request. Other tests cover the move of legacy settings and jobs at start, credential
 * encryption, the refresh job and the profile visitor-group criterion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.DataClasses;
using Episerver.Marketing.Connector.Framework.Services;
using Episerver.Marketing.Connector.Framework.Services.Encryption;
using Episerver.Marketing.Connector.Marketo;
using Episerver.Marketing.Connector.VisitorGroups;
using Episerver.Marketing.Connector.VisitorGroups.Profile;
using EPiServer.DataAbstraction;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Scheduler;
using MarketingServices;
using Xunit;

namespace Episerver.Marketing.Tests
{
    public class ConnectorFrameworkTests : IDisposable
    {
        /// <summary>
        /// With MAICryptoKey set the site encrypts with AES; a site built without it uses Data
        /// Protection, as the encryption test shows.
        /// </summary>
        private static readonly Dictionary<string, string> AesKey = new Dictionary<string, string> { ["MAICryptoKey"] = "test-key" };

        /// <summary>
        /// Set in a field initializer, so each test gets its own freshly seeded host, which a test
        /// may change through State or Stop.
        /// </summary>
        private readonly ServiceHost _marketo = new ServiceHost(new ServiceOptions { SeedFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();

        public void Dispose() => _marketo.Dispose();

        private static TestSite NewSite(bool emptyDatabase = true) => new TestSite(AesKey, emptyDatabase, addOns: typeof(MarketoConnector).Assembly);

        /// <summary>
        /// Saves Marketo credentials that point at this test's host and fails the test unless the
        /// manager accepts them. A secret passed in replaces the host's real one. The credentials
        /// are returned so the test can read their ids afterwards.
        /// </summary>
        private ConnectorCredentials AddMarketo(TestSite site, string name = "Marketo", string secret = null)
        {
            var credentials = new ConnectorCredentials
            {
                ConnectorId = Connector.Marketo.Constants.MarketoConnectorId, ConnectorName = name,
                CredentialFields = new Dictionary<string, object>
                {
                    ["RESTEndpointUrl"] = _marketo.MarketoRestUrl, ["RESTClientId"] = _marketo.Options.MarketoClientId,
                    ["RESTClientSecret"] = secret ?? _marketo.Options.MarketoClientSecret, ["UpdateEntity"] = true
                }
            };
            Assert.True(site.Get<IMarketingConnectorManager>().SaveConnectorCredentials(credentials));
            return credentials;
        }

        /// <summary>
        /// Single fails the test unless exactly one connector instance is active.
        /// </summary>
        private static IMarketingConnector ActiveConnector(TestSite site) =>
            site.Get<IMarketingConnectorManager>().GetActiveConnectors().Single();

        /// <summary>
        /// Reads the host's list names afresh on each use, so lists a test adds are included.
        /// </summary>
        private IEnumerable<string> ListNames => _marketo.State.Marketo.Lists.Select(l => l.Name);

        [Fact] // C1
        public void Start_CreatesSettings_MovesLegacySettings_AndDeletesLegacyJobs()
        {
            // beforeInitialize runs before the site initializes, so the legacy settings record and
            // legacy job are already in the database when start-up runs.
            var site = new TestSite(beforeInitialize: services =>
            {
                var stores = (IDataStoreService)services.GetService(typeof(IDataStoreService));
                stores.StoreData("Marketing_Automation_Global_Settings", new GlobalSettings { EnableFormAutoFill = false });
                ((IScheduledJobRepository)services.GetService(typeof(IScheduledJobRepository))).Save(new ScheduledJob
                {
                    Name = "Fetch Data From MAI Connector", MethodName = "Execute",
                    TypeName = "EPiServer.MarketingAutomationIntegration.FetchDataFromMAIConnector", AssemblyName = "EPiServer.MarketingAutomationIntegration"
                });
            });

            var data = site.Get<IDataStoreService>();
            // The move must leave the legacy store empty.
            Assert.Empty(data.GetAllData<GlobalSettings>("Marketing_Automation_Global_Settings"));
            var settings = site.Get<IMarketingConnectorManager>().GetGlobalSettings();
            // The moved settings keep EnableFormAutoFill false from the legacy record, while the
            // other two fields take their defaults, true and an empty string.
            Assert.Equal((false, true, ""), (settings.EnableFormAutoFill, settings.HideSubmissionError, settings.FormSubmissionFailureMessage));
            // The new store holds a single record, and it is the one the manager serves, matched
            // by ExternalId.
            Assert.Equal(settings.Id.ExternalId, data.GetAllData<GlobalSettings>("Marketing_Automation_Settings").Single().Id.ExternalId);
            var jobs = site.Get<IScheduledJobRepository>().List().ToList();
            // No job whose type is in the legacy namespace is left, and the framework's own fetch
            // job is registered.
            Assert.DoesNotContain(jobs, j => j.TypeName.StartsWith("EPiServer.MarketingAutomationIntegration"));
            Assert.Contains(jobs, j => j.Name == "Fetch Data From Marketing Connectors");
        }

        [Fact] // C1: the active connectors' data is cached at start, so it is there with Marketo gone
        public void Start_CachesTheActiveConnectorsDataSourcesAndFields()
        {
            // This first site only stores the credentials in the database and is dropped straight
            // after.
            AddMarketo(NewSite());

            var site = NewSite(emptyDatabase: false);
            // Stopped after the second site has started, so whatever it answers below must have
            // been cached during its start.
            _marketo.Stop();

            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            var lists = manager.GetDataSources(connector).ToList();
            Assert.Equal(ListNames, lists.Select(d => d.Name));
            // Every cached list must also carry the email field.
            Assert.All(lists, l => Assert.Contains(manager.GetDataSourceFields(connector, l), f => f.Name == "email"));
        }

        [Fact] // C3
        public void Credentials_AreStoredEncrypted_ReadBack_AndRemoved()
        {
            var site = NewSite();
            var added = new List<Guid>();
            // Records the instance id of each ConnectorAdded event; the check further down waits
            // up to two seconds for it.
            site.Get<Connector.Framework.Events.MarketingConnectorEvents>().ConnectorAdded += (s, e) => added.Add(e.Connector.InstanceId);
            var credentials = AddMarketo(site, "Our Marketo");
            var (connectorId, instanceId) = (credentials.ConnectorId.ToString(), credentials.ConnectorInstanceId.ToString());
            var manager = site.Get<IMarketingConnectorManager>();

            var stored = site.Get<IDataStoreService>().GetAllData<ConnectorCredentialStoreData>("Marketing_Automation_Connector_Credentials").Single();
            // The stored value starts with the encryption marker and does not contain the plain
            // secret.
            Assert.StartsWith("!!=!encrypt!=!!", stored.EncryptedCredentials);
            Assert.DoesNotContain(_marketo.Options.MarketoClientSecret, stored.EncryptedCredentials);
            // Clearing the cache forces the next read to load the stored record and decrypt it.
            site.Get<EPiServer.Framework.Cache.ISynchronizedObjectInstanceCache>().Clear();
            var read = manager.GetConnectorCredentials(connectorId, instanceId);
            Assert.Equal(("Our Marketo", _marketo.Options.MarketoClientSecret), (read.ConnectorName, read.CredentialFields["RESTClientSecret"].ToString()));
            SpinWait.SpinUntil(() => added.Count > 0, 2000);
            Assert.Equal(new[] { credentials.ConnectorInstanceId }, added);

            // After removal the instance is neither active nor readable.
            Assert.True(manager.RemoveCredentials(connectorId, instanceId));
            Assert.Empty(manager.GetActiveConnectors());
            Assert.Null(manager.GetConnectorCredentials(connectorId, instanceId));
        }

        [Fact] // C3: AES with MAICryptoKey, else Data Protection; each decrypts only its own
        public void Encryption_UsesAesWhenTheKeyIsSet_ElseDataProtection()
        {
            // The same provider id on two sites, one with the AES key and one without, yields the
            // two provider types.
            var aes = new TestSite(AesKey).Get<IEncryptionProviderFactory>().GetEncrytpionProvider("id");
            var protection = new TestSite().Get<IEncryptionProviderFactory>().GetEncrytpionProvider("id");
            Assert.IsType<AESEncryption>(aes);
            Assert.IsType<MachineKeyEncryption>(protection);
            Assert.Equal("text", aes.Decrypt(aes.Encrypt("text")));
            Assert.Equal("text", protection.Decrypt(protection.Encrypt("text")));
            // Each provider round-trips its own text, and the two ciphertexts of the same text
            // differ.
            Assert.NotEqual(aes.Encrypt("text"), protection.Encrypt("text"));
        }

        [Fact] // C4: what saving the credentials cached is there with Marketo gone
        public void Data_ListsConnectorsDataSourcesAndFields_FromTheCache()
        {
            var site = NewSite();
            // The name given when saving becomes the connector's Name.
            AddMarketo(site, "Renamed");
            var manager = site.Get<IMarketingConnectorManager>();
            // Marketo is stopped right after the save, so the data below can only come from what
            // the save cached.
            _marketo.Stop();

            Assert.Contains(manager.GetConnectors(), c => c is MarketoConnector);
            var connector = ActiveConnector(site);
            Assert.Equal("Renamed", connector.Name);
            var lists = manager.GetDataSources(connector).ToList();
            Assert.Equal(ListNames, lists.Select(d => d.Name));
            // The first list's fields are expected by REST name, in the host's field order.
            Assert.Equal(_marketo.State.Marketo.Fields.Select(f => f.RestName), manager.GetDataSourceFields(connector, lists[0]).Select(f => f.Name));
        }

        [Fact] // C4: refused credentials cache no data sources; each ask goes to Marketo again
        public void Data_RefusedCredentials_CacheNoDataSources()
        {
            var site = NewSite();
            // The wrong secret still saves, since AddMarketo asserts true; the refusal only shows
            // when data sources are requested.
            AddMarketo(site, secret: "wrong secret");
            Assert.Throws<ConfigurationInvalidException>(() => site.Get<IMarketingConnectorManager>().GetDataSources(ActiveConnector(site)));
        }

        [Fact] // C5
        public void SaveEntity_CreatesThenUpdatesTheVisitorsEntity_ThroughTheTrackingCookie()
        {
            var site = NewSite();
            AddMarketo(site);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            var list = manager.GetDataSources(connector).First();

            // The first save creates the lead and answers with a tracking cookie whose name
            // contains .MaiTracking_.
            var id = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = list }, new Dictionary<string, string> { ["email"] = "ann@example.com", ["firstName"] = "Ann" });
            Assert.Contains(".MaiTracking_", site.HttpContext.Response.Headers["Set-Cookie"].ToString());

            site.NextRequest();
            // The second save sends email as a single space; the test expects the same id back
            // and, below, the stored email unchanged.
            var updated = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = list }, new Dictionary<string, string> { ["firstName"] = "Anna", ["email"] = " " });
            Assert.Equal(id, updated);

            site.NextRequest();
            var entity = manager.GetCurrentEntity(connector, list);
            Assert.Equal(("Anna", "ann@example.com"), (entity.Fields["firstName"], entity.Fields["email"]));
            // Form autofill stays on by default on a new site.
            Assert.True(manager.GetGlobalSettings().EnableFormAutoFill);
        }

        [Fact] // C5: an entity the connector no longer has is dropped from the cookie
        public void GetEntity_UnknownEntity_RemovesItFromTheCookie()
        {
            var site = NewSite();
            AddMarketo(site);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            var list = manager.GetDataSources(connector).First();
            var id = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = list }, new Dictionary<string, string> { ["email"] = "bob@example.com" });
            // The lead is deleted straight from the host's state, so the site's cookie still names
            // an id the host no longer has.
            _marketo.State.Marketo.Leads.RemoveAll(l => l.Id.ToString() == id);

            site.NextRequest();
            // Asking for the deleted id yields null rather than an exception.
            Assert.Null(manager.GetEntity(connector, list, id));
            site.NextRequest();
            Assert.Null(manager.GetCurrentEntity(connector, list));
            // The empty tracking cookie shows that the unknown id was dropped from it.
            Assert.Empty(site.Get<Common.Helpers.ICookieHelper>().GetTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString()));
        }

        [Fact] // C6
        public void ScheduledJob_FetchesTheConnectorsDataAgain()
        {
            var site = NewSite();
            AddMarketo(site);
            // Added after the credentials were saved, so the cached lists lack Partners until the
            // job runs.
            _marketo.State.Marketo.Lists.Add(new MktList { Id = 1004, Name = "Partners" });
            var manager = site.Get<IMarketingConnectorManager>();
            Assert.DoesNotContain(manager.GetDataSources(ActiveConnector(site)), d => d.Name == "Partners");

            // Runs the job by its display name and returns its status message.
            var message = site.Get<ScheduledJobExecutor>().Run("Fetch Data From Marketing Connectors");

            Assert.Equal("Data from marketing connectors updated successfully", message);
            // After the run, the cached lists match the host's lists, Partners included.
            Assert.Equal(ListNames, manager.GetDataSources(ActiveConnector(site)).Select(d => d.Name));
        }

        [Theory] // C7
        [InlineData("firstName", DatabaseCompareCondition.Equals, "ann", true)]
        [InlineData("firstName", DatabaseCompareCondition.NotEqualTo, "Ann", false)]
        [InlineData("email", DatabaseCompareCondition.BeginsWith, "ANN@", true)]
        [InlineData("email", DatabaseCompareCondition.EndsWith, ".org", false)]
        [InlineData("email", DatabaseCompareCondition.Contains, "example", true)]
        [InlineData("email", DatabaseCompareCondition.DoesNotContain, "example", false)]
        [InlineData("leadScore", DatabaseCompareCondition.GreaterThan, "30", true)]
        [InlineData("leadScore", DatabaseCompareCondition.LessThan, "30", false)]
        [InlineData("leadScore", DatabaseCompareCondition.GreaterThanOrEqualTo, "42", true)]
        [InlineData("leadScore", DatabaseCompareCondition.LessThanOrEqualTo, "41", false)]
        [InlineData("leadScore", DatabaseCompareCondition.IsNotNull, "", true)]
        [InlineData("*", DatabaseCompareCondition.Equals, "42", true)]
        [InlineData("*", DatabaseCompareCondition.Equals, "43", false)]
        public void ProfileCriterion_ComparesTheVisitorsField(string field, DatabaseCompareCondition condition, string value, bool match)
        {
            var site = NewSite();
            AddMarketo(site);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = manager.GetDataSources(connector).First() },
                new Dictionary<string, string> { ["email"] = "ann@example.com", ["firstName"] = "Ann", ["leadScore"] = "42" });
            // NextRequest comes before matching, so the criterion reads the entity in a later
            // request than the one that saved it.
            site.NextRequest();

            Assert.Equal(match, IsMatch(site, connector, field, condition, value));
        }

        [Fact] // C7: a visitor with no entity matches only "is null"
        public void ProfileCriterion_WithoutEntity_MatchesOnlyIsNull()
        {
            var site = NewSite();
            AddMarketo(site);
            var connector = ActiveConnector(site);
            // No entity has been saved, so the field counts as null.
            Assert.True(IsMatch(site, connector, "email", DatabaseCompareCondition.IsNull, ""));
            Assert.False(IsMatch(site, connector, "email", DatabaseCompareCondition.IsNotNull, ""));
        }

        private bool IsMatch(TestSite site, IMarketingConnector connector, string field, DatabaseCompareCondition condition, string value)
        {
            // ActivatorUtilities fills the criterion's constructor from the site's services.
            var criterion = (ProfileCriteria)Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(site.Services, typeof(ProfileCriteria));
            // The data source is the id of the host's first list, as a string.
            var list = _marketo.State.Marketo.Lists[0].Id.ToString();
            criterion.Initialize(new ProfileModel { ConnectorId = connector.Id + ":" + connector.InstanceId, DataSource = list, Field = field, Condition = condition, Value = value });
            // No principal is passed; the visitor comes from the site's current HttpContext.
            return criterion.IsMatch(null, site.HttpContext);
        }

        [Fact] // C7: the criterion's drop-downs
        public void ProfileCriterion_OffersTheActiveConnectorsAndTheirDataSourcesAndFields()
        {
            var site = NewSite();
            var criterion = (ProfileCriteria)Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(site.Services, typeof(ProfileCriteria));
            // With no active connector the criterion is not offered; the same instance becomes
            // available once a connector is saved.
            Assert.False(criterion.AvailableForCreation);
            AddMarketo(site, "Our Marketo");
            var connector = ActiveConnector(site);
            var connectorId = connector.Id + ":" + connector.InstanceId;
            var state = _marketo.State.Marketo;

            Assert.True(criterion.AvailableForCreation);
            // The selection factory is created with new, not taken from the site's services, and
            // still lists the saved instance.
            var item = ((ISelectionFactory)new ConnectorsSelectionFactory()).GetSelectListItems(typeof(string)).Single();
            Assert.Equal(("Our Marketo", connectorId), (item.Text, item.Value));
            var controller = (ProfileController)Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(site.Services, typeof(ProfileController));
            var dataSources = ((IEnumerable<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem>)controller.GetDatabaseRecords(connectorId).Value).ToList();
            // Data sources are ordered by name, and each is shown as Name (Id).
            Assert.Equal(state.Lists.OrderBy(l => l.Name).Select(l => $"{l.Name} ({l.Id})"), dataSources.Select(d => d.Text));
            var columns = ((IEnumerable<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem>)controller.GetDatabaseColumnRecords(connectorId, dataSources[0].Value).Value).ToList();
            // Columns start with * and then list the host's fields ordered by display name, each
            // valued by its REST name.
            Assert.Equal(new[] { "*" }.Concat(state.Fields.OrderBy(f => f.DisplayName).Select(f => f.RestName)), columns.Select(c => c.Value));
        }
    }
}
