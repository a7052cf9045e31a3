using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.DataAbstraction;
using EPiServer.MarketingAutomationIntegration;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Database;
using EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Program;
using EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring;
using EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.ScoringRank;
using EPiServer.MarketingAutomationIntegration.Views.Admin;
using EPiServer.MarketingAutomationIntegration.Views.Edit.DynamicContent;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;
using EPiServer.UI.Edit;
using EPiServer.XForms;
using EPiServer.XForms.Util;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ScoringModel = EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring.ScoringModel;

namespace Episerver.Marketing.Tests
{
    public class MaiCoreTests
    {
        private static Dictionary<string, object> Columns() =>
            new Dictionary<string, object> { ["Email"] = "Anna@Example.com", ["Score"] = "42", ["Created"] = "2020-01-02", ["Phone"] = "" };

        /// <summary>Starts the site with MAI and the test provider, in a request whose visitor has the given profile.</summary>
        private static TestProvider Start(Dictionary<string, object> profile = null, string query = "")
        {
            // A hosted System.Web application has these; its configuration (JavaScriptSerializer, MemoryCache) needs them.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            var site = new TestSite(addOns: new[] { typeof(InitializationModule).Assembly, typeof(TestProvider).Assembly });
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", query), new HttpResponse(TextWriter.Null));
            var provider = (TestProvider)site.Get<IProvider>();
            provider.Profile = profile == null ? null : new Profile { Id = 1, Columns = profile };
            return provider;
        }

        private static bool Match<T>(CriterionBase<T> criterion) where T : class, ICriterionModel, new() =>
            criterion.IsMatch(null, new HttpContextWrapper(HttpContext.Current));

        private static string Options(JsonResult result) => JsonConvert.SerializeObject(JObject.FromObject(result.Data)["Options"]);

        [Fact] // A1
        public void Start_InitializesTheActiveProvider_AndRegistersTheCacheService()
        {
            var provider = Start();

            Assert.True(provider.Initialized);
            Assert.Same(provider, WorkingContext.Current.ActiveProvider);
            Assert.Same(provider, provider.Services);
            var cache = ServiceLocator.Current.GetInstance<ICacheService>();
            cache.Insert("settings", "saved", 5);
            Assert.Equal("saved", cache.Get<string>("settings"));
            Assert.Contains("EPiServer.ConnectForMarketingAutomation::settings", cache.CacheKeys);
        }

        [Theory] // A2
        [InlineData("Email", DatabaseCompareCondition.Equals, "anna@example.com", true)]
        [InlineData("Email", DatabaseCompareCondition.BeginsWith, "ANNA", true)]
        [InlineData("Email", DatabaseCompareCondition.DoesNotContain, "example", false)]
        [InlineData("Score", DatabaseCompareCondition.GreaterThan, "5", true)]
        [InlineData("Score", DatabaseCompareCondition.LessThanOrEqualTo, "41.5", false)]
        [InlineData("Created", DatabaseCompareCondition.LessThan, "2021-01-01", true)]
        [InlineData("Email", DatabaseCompareCondition.GreaterThan, "5", false)]
        [InlineData("Phone", DatabaseCompareCondition.IsNull, "", true)]
        [InlineData("Fax", DatabaseCompareCondition.IsNull, "", false)]
        [InlineData("*", DatabaseCompareCondition.Equals, "42", true)]
        public void DatabaseCriterion_ComparesAColumnOfTheVisitorsProfile(string column, DatabaseCompareCondition condition, string value, bool expected)
        {
            Start(Columns());

            Assert.Equal(expected, Match(new DatabaseCriterion { Model = new DatabaseModel { Database = "0", Column = column, Condition = condition, Value = value } }));
        }

        [Fact] // A2
        public void DatabaseCriterion_WithoutProfile_MatchesOnlyIsNull()
        {
            Start();

            Assert.True(Match(new DatabaseCriterion { Model = new DatabaseModel { Database = "0", Column = "Email", Condition = DatabaseCompareCondition.IsNull } }));
            Assert.False(Match(new DatabaseCriterion { Model = new DatabaseModel { Database = "0", Column = "Email", Condition = DatabaseCompareCondition.Equals, Value = "" } }));
        }

        [Theory] // A2
        [InlineData(CompareCondition.Less, 43, true)]
        [InlineData(CompareCondition.LessOrEqual, 41, false)]
        [InlineData(CompareCondition.Equal, 42, true)]
        [InlineData(CompareCondition.MoreOrEqual, 42, true)]
        [InlineData(CompareCondition.More, 42, false)]
        public void ScoringCriterion_ComparesTheVisitorsScore(CompareCondition condition, int score, bool expected)
        {
            Start(Columns());

            Assert.Equal(expected, Match(new ScoringCriterion { Model = new ScoringModel { Model = "1", ScoreModelType = "TotalScore", Condition = condition, Score = score } }));
        }

        [Fact] // A2: the provider throws NotSupportedException for programs by profile and for scoring ranks
        public void Criteria_TheProviderCannotServe_AreNotOffered_AndDoNotThrowOnAVisitor()
        {
            Start(Columns());

            Assert.True(new DatabaseCriterion().AvailableForCreation);
            Assert.True(new ScoringCriterion().AvailableForCreation);
            Assert.False(new ScoringRankCriterion().AvailableForCreation);
            Assert.False(new ProgramCriterion().AvailableForCreation);
            Assert.False(Match(new ProgramCriterion { Model = new ProgramModel { Program = "3" } }));
        }

        [Fact] // A2
        public void CriterionControllers_ListTheProvidersDatabasesColumnsAndScoringModels()
        {
            Start();

            Assert.Equal("[{\"Key\":\"Main DB (0)\",\"Value\":\"0\"}]", Options(new DatabaseController().GetDatabaseRecords()));
            Assert.StartsWith("[{\"Key\":\"Any\",\"Value\":\"*\"},{\"Key\":\"Created\",\"Value\":\"Created\"}", Options(new DatabaseController().GetDatabaseColumnRecords("0")));
            Assert.Equal("[{\"Key\":\"Lead score\",\"Value\":\"1\"}]", Options(new ScoringRankController().GetScoringModels(null)));
        }

        [Fact] // A3
        public void ScheduledJobs_FetchTheProvidersDataIntoTheCache_AndSynchronizeMailings()
        {
            Start();
            DynamicDataStoreFactory.Instance.GetStore(typeof(GlobalSettings)).Save(new GlobalSettings { CacheDuration = 3 });
            Assert.Equal(3, GlobalSettingsHelper.GetGlobalSettings().CacheDuration);
            // 001 deletes these as legacy jobs at start; the CMS 11 site, without 001, keeps them.
            ServiceLocator.Current.GetInstance<IScheduledJobRepository>().RegisterJobs(new[] { typeof(FetchDataFromMAIConnector), typeof(MailingTemplateSynchronizeJob) });
            var jobs = ServiceLocator.Current.GetInstance<ScheduledJobExecutor>();
            var cache = new RuntimeCacheHelper();

            Assert.Equal("Data from Test MA updated successfully", jobs.Run("Fetch Data From MAI Connector"));
            Assert.Equal(new[] { 0, 5 }, cache.Get<IEnumerable<IDataList>>("forms_MAI_Integration_Databases_Test MA").Select(d => d.Id));
            Assert.Equal(Columns().Keys, cache.Get<IEnumerable<string>>("forms_MAI_Integration_DataColumns_Test_5"));
            Assert.Equal("Newsletter", cache.Get<IEnumerable<IDataList>>("forms_MAI_Integration_ContactLists_Test MA").Single().Name);
            Assert.Equal("Test MA has no mailing templates to synchronize.", jobs.Run("Connect for Marketing Automation Mailing Synchronize"));
        }

        [Theory] // A4: placeholders are matched case-insensitively; unresolved ones show in edit mode only
        [InlineData("", "hello Anna &amp; Co,<br/>score: 42 ")]
        [InlineData("epieditmode=true", "hello Anna &amp; Co,<br/>score: 42 %%Phone%%")]
        public void PersonalizationContent_ReplacesPlaceholdersWithTheVisitorsProfileValues(string query, string expected)
        {
            var profile = Columns();
            profile["FirstName"] = "Anna & Co";
            Start(profile, query);
            var state = new PersonalizationDynamicContent { Value = new PersonalizationContentValue { Database = "0", Text = "Hello %%firstname%%,%%new line%%score: %%SCORE%% %%Phone%%" } }.State;

            var html = new StringWriter();
            new PersonalizationDynamicContent { State = state }.Render(html);

            Assert.Equal(expected, html.ToString());
        }

        [Fact] // A5
        public void XForms_APostReachesTheProvider_AndTheSelectPageKeepsOneFolderPerDatabase()
        {
            var provider = Start();

            new XForm { CustomUrl = Constants.FormMAListPrefix + "0/7" }.SubmitPostedData(new Dictionary<string, string> { ["email"] = "anna@example.com" });
            new XForm { CustomUrl = "http://127.0.0.1/other" }.SubmitPostedData(new Dictionary<string, string>());
            Assert.Equal(new[] { "http://www.episerver.com?MAList=0/7", "" }, provider.Posts.Select(p => p.Key));
            Assert.Equal("anna@example.com", provider.Posts[0].Value.Data.SelectSingleNode("/instance/email").InnerText);

            var onInit = typeof(Control).GetMethod("OnInit", BindingFlags.NonPublic | BindingFlags.Instance);
            onInit.Invoke(new XFormSelectPage(), new object[] { EventArgs.Empty });
            onInit.Invoke(new XFormSelectPage(), new object[] { EventArgs.Empty });
            Assert.Equal(new[] { "MA DB: [0] Main DB", "MA DB: [5] Old-DB" }, XFormFolder.GetFolders().Select(f => f.Name));
        }

        [Fact] // A6
        public void SettingsScreen_ShowsTheProvidersSettingsControl_WhichSavesTheSettings()
        {
            var provider = Start();

            Assert.Equal("/EPiServer/Episerver.Marketing.Tests/Views/Test/Admin/Settings.ascx", provider.GetSettingsControlPath());
            provider.SaveSettings(new TestSettings { ApiKey = "first" });
            var settings = (TestSettings)provider.Settings;
            settings.ApiKey = "second";
            provider.SaveSettings(settings);
            Assert.Equal("second", ((TestSettings)provider.Settings).ApiKey);
        }
    }

    [EPiServerDataStore(AutomaticallyCreateStore = true)]
    public class TestSettings : IProviderSettings, IDynamicData
    {
        public Identity Id { get; set; }
        public string ApiKey { get; set; }
    }

    /// <summary>
    /// A marketing automation provider of the tests' own, with its databases, lists, visitor profile and score in memory.
    /// Like the Marketo provider, it serves no programs by profile and no scoring ranks (NotSupportedException).
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IProvider))]
    public class TestProvider : ProviderBase, IProviderServices, IListService, IProfileService, IProgramService, IScoringService, IAuthenticationService
    {
        public class DataList : IDataList, IProgram
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string ParentName { get; set; }
            public FeatureSupport FeatureSupport { get; set; }
            public string Notes { get; set; }
            public ProgramState State { get; set; }
            public int ListId { get; set; }
        }

        private static readonly IDataList[] Databases =
            { new DataList { Id = 0, Name = "Main DB" }, new DataList { Id = 5, Name = "Old_DB", FeatureSupport = new FeatureSupport { IsSupportedInVisitorGroups = false } } };

        public bool Initialized;
        public Profile Profile;
        public readonly List<KeyValuePair<string, XFormData>> Posts = new List<KeyValuePair<string, XFormData>>();

        public override string Name => "Test MA";
        public override IProviderSettings Settings => DynamicDataStoreFactory.Instance.GetStore(typeof(TestSettings)).LoadAll<TestSettings>().SingleOrDefault();
        public override bool IsReady() => true;
        public override string GetDashboardUrl() => throw new NotSupportedException();
        public override string GetWebTrackingCode() => string.Empty;
        public override object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 1, string formName = "") => throw new NotSupportedException();
        public override void UpsertTrackingCookie(string cookieValue, string objectType = "") => throw new NotSupportedException();

        public override void Init(ServiceConfigurationContext serviceConfigurationContext)
        {
            Initialized = true;
            serviceConfigurationContext.Services.AddSingleton<IProviderServices>(this);
        }

        public override void ProcessXFormData(object sender, XFormDataEventArgs e) =>
            Posts.Add(new KeyValuePair<string, XFormData>(GetMarketingAutomationDataFromXForm(e.FormData), e.FormData));

        public IListService ListService => this;
        public IProfileService ProfileService => this;
        public IProgramService ProgramService => this;
        public IScoringService ScoringService => this;
        public IAuthenticationService AuthenticationService => this;

        public IEnumerable<IDataList> GetDatabases() => Databases;
        public IEnumerable<IDataList> GetLists() => new[] { new DataList { Id = 7, Name = "Newsletter" } };
        public IEnumerable<string> GetListColumns(int listId) => ColumnNames;
        public IEnumerable<string> GetFilteredListColumns(int listId) => ColumnNames;
        public IEnumerable<KeyValuePair<string, string>> GetListColumnRecords(int listId) => ColumnNames.Select(c => new KeyValuePair<string, string>(c, c));
        private static IEnumerable<string> ColumnNames => new[] { "Email", "Score", "Created", "Phone" };

        public Profile GetCurrentProfileFromSource(int sourceId) => Databases.Any(d => d.Id == sourceId) ? Profile : null;
        public Profile GetCurrentProfile() => Profile;
        public bool AddProfileToList(int listId, long profileId) => throw new NotSupportedException();
        public string CreateProfile(Profile newProfile) => throw new NotSupportedException();
        public Profile GetProfile(int sourceId, long profileId) => throw new NotSupportedException();
        public bool UpdateProfile(int sourceId, long profileId, Dictionary<string, object> fieldsToUpdate, bool addMissingColumns) => throw new NotSupportedException();
        public bool RemoveProfile(int sourceId, long profileId) => throw new NotSupportedException();
        public bool OptInProfile(int sourceId, long profileId) => throw new NotSupportedException();
        public bool OptOutProfile(int sourceId, long profileId) => throw new NotSupportedException();

        public void CreateProgram(IProgram newProgram) => throw new NotSupportedException();
        public IEnumerable<IProgram> GetAllPrograms() => throw new NotSupportedException();
        public IEnumerable<IProgram> GetProgramsByStatus(ProgramStatus status) => new[] { new DataList { Id = 3, Name = "Welcome", ListId = 0 } };
        public IEnumerable<IInProgram> GetProgramsByProfileAndStatus(Profile profile, ProgramStatus status) => throw new NotSupportedException();

        public IEnumerable<EPiServer.MarketingAutomationIntegration.Domain.ScoringModel> GetAllScoringModels() =>
            new[] { new EPiServer.MarketingAutomationIntegration.Domain.ScoringModel { Id = 1, Name = "Lead score" } };
        public IEnumerable<KeyValuePair<string, string>> GetAllScoringTypes() => new[] { new KeyValuePair<string, string>("TotalScore", "Total score") };
        public IEnumerable<ScoringModelValues> GetScoringForProfile(Profile profile, int modelId) => profile == null ? new ScoringModelValues[0] : new[]
        {
            new ScoringModelValues { Id = modelId, ScoreComponents = new[] { new ScoreComponentValue { Key = "TotalScore", Value = profile.Columns["Score"].ToString() } } }
        };
        public IEnumerable<KeyValuePair<string, string>> GetScoringRank(string scoringModelId) => throw new NotSupportedException();

        public string GetOAuthToken(bool ignoreCache) => throw new NotSupportedException();
    }
}
