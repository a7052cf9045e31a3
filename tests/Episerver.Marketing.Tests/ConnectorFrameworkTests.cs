using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.DataClasses;
using Episerver.Marketing.Connector.Framework.Services;
using Episerver.Marketing.Connector.Framework.Services.Encryption;
using Episerver.Marketing.Connector.VisitorGroups;
using Episerver.Marketing.Connector.VisitorGroups.Profile;
using EPiServer.Data.Dynamic;
using EPiServer.DataAbstraction;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Scheduler;
using Xunit;

namespace Episerver.Marketing.Tests
{
    public class ConnectorFrameworkTests
    {
        private static readonly Dictionary<string, string> AesKey = new Dictionary<string, string> { ["MAICryptoKey"] = "test-key" };

        private static ConnectorCredentials AddTestConnector(TestSite site, string name = "Test CRM", string password = "secret")
        {
            var credentials = new ConnectorCredentials
            {
                ConnectorId = TestConnector.ConnectorId,
                ConnectorName = name,
                CredentialFields = new Dictionary<string, object> { ["Password"] = password }
            };
            Assert.True(site.Get<IMarketingConnectorManager>().SaveConnectorCredentials(credentials));
            return credentials;
        }

        private static IMarketingConnector ActiveConnector(TestSite site) =>
            site.Get<IMarketingConnectorManager>().GetActiveConnectors().Single(c => c.Id == TestConnector.ConnectorId);

        [Fact] // C1
        public void Start_CreatesSettings_MovesLegacySettings_AndDeletesLegacyJobs()
        {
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
            Assert.Empty(data.GetAllData<GlobalSettings>("Marketing_Automation_Global_Settings"));
            var settings = data.GetAllData<GlobalSettings>("Marketing_Automation_Settings").ToList();
            Assert.Contains(settings, s => s.EnableFormAutoFill && s.HideSubmissionError);
            Assert.Contains(settings, s => !s.EnableFormAutoFill && s.HideSubmissionError && s.FormSubmissionFailureMessage == "");
            var jobs = site.Get<IScheduledJobRepository>().List().ToList();
            Assert.DoesNotContain(jobs, j => j.TypeName.StartsWith("EPiServer.MarketingAutomationIntegration"));
            Assert.Contains(jobs, j => j.Name == "Fetch Data From Marketing Connectors");
        }

        [Fact] // C1: the active connectors' data is cached at start
        public void Start_CachesTheActiveConnectorsDataSourcesAndFields()
        {
            AddTestConnector(new TestSite(AesKey));
            TestConnector.DataSourceCalls = 0;

            var site = new TestSite(AesKey, emptyDatabase: false);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            Assert.Equal(new[] { "Contacts", "Leads" }, manager.GetDataSources(connector).Select(d => d.Name));
            Assert.Equal("Email (2)", manager.GetDataSourceFields(connector, new ConnectorDataSource { Id = 2 }).First().DisplayName);
            Assert.Equal(1, TestConnector.DataSourceCalls);
        }

        [Fact] // C3
        public void Credentials_AreStoredEncrypted_ReadBack_AndRemoved()
        {
            var site = new TestSite(AesKey);
            var added = new List<Guid>();
            site.Get<Connector.Framework.Events.MarketingConnectorEvents>().ConnectorAdded += (s, e) => added.Add(e.Connector.InstanceId);
            var credentials = AddTestConnector(site);
            var manager = site.Get<IMarketingConnectorManager>();

            var stored = site.Get<IDataStoreService>().GetAllData<ConnectorCredentialStoreData>("Marketing_Automation_Connector_Credentials").Single();
            Assert.StartsWith("!!=!encrypt!=!!", stored.EncryptedCredentials);
            Assert.DoesNotContain("secret", stored.EncryptedCredentials);
            site.Get<EPiServer.Framework.Cache.ISynchronizedObjectInstanceCache>().Clear();
            var read = manager.GetConnectorCredentials(TestConnector.ConnectorId.ToString(), credentials.ConnectorInstanceId.ToString());
            Assert.Equal("Test CRM", read.ConnectorName);
            Assert.Equal("secret", read.CredentialFields["Password"]);
            SpinWait.SpinUntil(() => added.Count > 0, 2000);
            Assert.Equal(new[] { credentials.ConnectorInstanceId }, added);

            Assert.True(manager.RemoveCredentials(TestConnector.ConnectorId.ToString(), credentials.ConnectorInstanceId.ToString()));
            Assert.Empty(manager.GetActiveConnectors());
            Assert.Null(manager.GetConnectorCredentials(TestConnector.ConnectorId.ToString(), credentials.ConnectorInstanceId.ToString()));
        }

        [Fact] // C3: AES with MAICryptoKey, else Data Protection; each decrypts only its own
        public void Encryption_UsesAesWhenTheKeyIsSet_ElseDataProtection()
        {
            var aes = new TestSite(AesKey).Get<IEncryptionProviderFactory>().GetEncrytpionProvider("id");
            var protection = new TestSite().Get<IEncryptionProviderFactory>().GetEncrytpionProvider("id");
            Assert.IsType<AESEncryption>(aes);
            Assert.IsType<MachineKeyEncryption>(protection);
            Assert.Equal("text", aes.Decrypt(aes.Encrypt("text")));
            Assert.Equal("text", protection.Decrypt(protection.Encrypt("text")));
            Assert.NotEqual(aes.Encrypt("text"), protection.Encrypt("text"));
        }

        [Fact] // C4
        public void Data_ListsConnectorsDataSourcesFieldsAndTargets_FromTheCache()
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site, "Renamed");
            var manager = site.Get<IMarketingConnectorManager>();
            TestConnector.DataSourceCalls = 0;

            Assert.Contains(manager.GetConnectors(), c => c is TestConnector);
            var connector = ActiveConnector(site);
            Assert.Equal("Renamed", connector.Name);
            Assert.Equal(2, manager.GetDataSources(connector).Count());
            Assert.Equal(new[] { "Email", "FirstName", "Age" }, manager.GetDataSourceFields(connector, new ConnectorDataSource { Id = 1 }).Select(f => f.Name));
            Assert.Equal("Newsletter", manager.GetSubmissionTargets(connector, 1).Single().Name);
            Assert.Empty(manager.GetSubmissionTargets(connector, 2));
            Assert.Equal(0, TestConnector.DataSourceCalls);
        }

        [Fact] // C4: refused credentials leave the connector's data sources empty
        public void Data_RefusedCredentials_CacheNoDataSources()
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site, password: "wrong");
            Assert.Empty(site.Get<IMarketingConnectorManager>().GetDataSourceFields(ActiveConnector(site), new ConnectorDataSource { Id = 1 }));
        }

        [Fact] // C5
        public void SaveEntity_CreatesThenUpdatesTheVisitorsEntity_ThroughTheTrackingCookie()
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            var contacts = manager.GetDataSources(connector).First();

            var id = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = contacts }, new Dictionary<string, string> { ["Email"] = "ann@example.com", ["FirstName"] = "Ann" });
            Assert.Contains(".MaiTracking_", site.HttpContext.Response.Headers["Set-Cookie"].ToString());

            site.NextRequest();
            Assert.Equal("Ann", manager.GetCurrentEntity(connector, contacts).Fields["FirstName"]);
            var updated = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = contacts }, new Dictionary<string, string> { ["FirstName"] = "Anna", ["Email"] = " " });
            Assert.Equal(id, updated);

            site.NextRequest();
            var entity = manager.GetCurrentEntity(connector, contacts);
            Assert.Equal("Anna", entity.Fields["FirstName"]);
            Assert.Equal("ann@example.com", entity.Fields["Email"]);
            Assert.Equal("Anna", manager.GetEntity(connector, contacts, id).Fields["FirstName"]);
            Assert.True(manager.GetGlobalSettings().EnableFormAutoFill);
        }

        [Fact] // C5: an entity the connector no longer has is dropped from the cookie
        public void GetEntity_UnknownEntity_RemovesItFromTheCookie()
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            var contacts = manager.GetDataSources(connector).First();
            var id = manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = contacts }, new Dictionary<string, string> { ["Email"] = "bob@example.com" });
            TestConnector.Entities.Remove(id);

            site.NextRequest();
            Assert.Null(manager.GetEntity(connector, contacts, id));
            site.NextRequest();
            Assert.Null(manager.GetCurrentEntity(connector, contacts));
            Assert.Empty(site.Get<Common.Helpers.ICookieHelper>().GetTrackingCookie(connector.Id.ToString(), connector.InstanceId.ToString()));
        }

        [Fact] // C6
        public void ScheduledJob_FetchesTheConnectorsDataAgain()
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site);
            TestConnector.DataSourceCalls = 0;

            var message = site.Get<ScheduledJobExecutor>().Run("Fetch Data From Marketing Connectors");

            Assert.Equal("Data from marketing connectors updated successfully", message);
            Assert.Equal(1, TestConnector.DataSourceCalls);
        }

        [Theory] // C7
        [InlineData("FirstName", DatabaseCompareCondition.Equals, "ann", true)]
        [InlineData("FirstName", DatabaseCompareCondition.NotEqualTo, "Ann", false)]
        [InlineData("Email", DatabaseCompareCondition.BeginsWith, "ANN@", true)]
        [InlineData("Email", DatabaseCompareCondition.EndsWith, ".org", false)]
        [InlineData("Email", DatabaseCompareCondition.Contains, "example", true)]
        [InlineData("Email", DatabaseCompareCondition.DoesNotContain, "example", false)]
        [InlineData("Age", DatabaseCompareCondition.GreaterThan, "30", true)]
        [InlineData("Age", DatabaseCompareCondition.LessThan, "30", false)]
        [InlineData("Age", DatabaseCompareCondition.GreaterThanOrEqualTo, "42", true)]
        [InlineData("Age", DatabaseCompareCondition.LessThanOrEqualTo, "41", false)]
        [InlineData("Age", DatabaseCompareCondition.IsNotNull, "", true)]
        [InlineData("*", DatabaseCompareCondition.Equals, "42", true)]
        [InlineData("*", DatabaseCompareCondition.Equals, "43", false)]
        public void ProfileCriterion_ComparesTheVisitorsField(string field, DatabaseCompareCondition condition, string value, bool match)
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site);
            var manager = site.Get<IMarketingConnectorManager>();
            var connector = ActiveConnector(site);
            manager.SaveEntity(connector, new SaveEntityCriteria { Datasource = manager.GetDataSources(connector).First() },
                new Dictionary<string, string> { ["Email"] = "ann@example.com", ["FirstName"] = "Ann", ["Age"] = "42" });
            site.NextRequest();

            Assert.Equal(match, IsMatch(site, connector, field, condition, value));
        }

        [Fact] // C7: a visitor with no entity matches only "is null"
        public void ProfileCriterion_WithoutEntity_MatchesOnlyIsNull()
        {
            var site = new TestSite(AesKey);
            AddTestConnector(site);
            var connector = ActiveConnector(site);
            Assert.True(IsMatch(site, connector, "Email", DatabaseCompareCondition.IsNull, ""));
            Assert.False(IsMatch(site, connector, "Email", DatabaseCompareCondition.IsNotNull, ""));
        }

        private static bool IsMatch(TestSite site, IMarketingConnector connector, string field, DatabaseCompareCondition condition, string value)
        {
            var criterion = (ProfileCriteria)Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(site.Services, typeof(ProfileCriteria));
            criterion.Initialize(new ProfileModel { ConnectorId = connector.Id + ":" + connector.InstanceId, DataSource = "1", Field = field, Condition = condition, Value = value });
            return criterion.IsMatch(null, site.HttpContext);
        }

        [Fact] // C7: the criterion's drop-downs
        public void ProfileCriterion_OffersTheActiveConnectorsAndTheirDataSourcesAndFields()
        {
            var site = new TestSite(AesKey);
            var criterion = (ProfileCriteria)Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(site.Services, typeof(ProfileCriteria));
            Assert.False(criterion.AvailableForCreation);
            AddTestConnector(site);
            var connector = ActiveConnector(site);
            var connectorId = connector.Id + ":" + connector.InstanceId;

            Assert.True(criterion.AvailableForCreation);
            var item = ((ISelectionFactory)new ConnectorsSelectionFactory()).GetSelectListItems(typeof(string)).Single();
            Assert.Equal(("Test CRM", connectorId), (item.Text, item.Value));
            var controller = (ProfileController)Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(site.Services, typeof(ProfileController));
            var dataSources = ((IEnumerable<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem>)controller.GetDatabaseRecords(connectorId).Value).ToList();
            Assert.Equal(new[] { "Contacts (1)", "Leads (2)", "Newsletter (11)" }, dataSources.Select(d => d.Text));
            var columns = ((IEnumerable<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem>)controller.GetDatabaseColumnRecords(connectorId, "1").Value).ToList();
            Assert.Equal(new[] { "*", "Age", "Email", "FirstName" }, columns.Select(c => c.Value));
        }
    }
}
