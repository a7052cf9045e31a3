/*
 * Tests the MAI core against a Marketo service host built by MarketoProviderTests.NewMarketo and
 * disposed after each test. Start brings up the site with the Marketo provider inside a request,
 * optionally carrying a visitor's _mkto_trk cookie, and returns the active provider. The tests
 * then reach the core through its static entry points, namely WorkingContext, ServiceLocator,
 * HttpContext.Current and the dynamic data store. Through these they check the visitor-group
 * criteria and their controllers, the scheduled jobs, personalized content, XForms posts and the
 * settings control path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using EPiServer.Data.Dynamic;
using EPiServer.DataAbstraction;
using EPiServer.MarketingAutomationIntegration;
using EPiServer.MarketingAutomationIntegration.Caching;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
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
using MarketingServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ScoringModel = EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring.ScoringModel;

namespace Episerver.Marketing.Tests
{
    /// <summary>The MAI core's jobs (part 004) with the Marketo provider (part 005) as the active provider, against the stand-in services.</summary>
    public class MaiCoreTests : IDisposable
    {
        private readonly ServiceHost _marketo = MarketoProviderTests.NewMarketo();

        public void Dispose() => _marketo.Dispose();

        /// <summary>Starts the site with MAI and the Marketo provider, in a request of the given visitor (Munchkin cookie).</summary>
        private MarketoProvider Start(string visitor = null, string query = "") =>
            MarketoProviderTests.Start(_marketo, query, visitor == null ? new HttpCookie[0] : new[] { new HttpCookie("_mkto_trk", visitor) });

        /// <summary>
        /// Evaluates the criterion against the request Start set up, with no principal.
        /// </summary>
        private static bool Match<T>(CriterionBase<T> criterion) where T : class, ICriterionModel, new() =>
            criterion.IsMatch(null, new HttpContextWrapper(HttpContext.Current));

        /// <summary>
        /// Serializes only the Options property of the action's JSON data, so a test can compare it
        /// as one string.
        /// </summary>
        private static string Options(JsonResult result) => JsonConvert.SerializeObject(JObject.FromObject(result.Data)["Options"]);

        [Fact] // A1
        public void Start_InitializesTheActiveProvider_AndRegistersTheCacheService()
        {
            var provider = Start();

            Assert.Same(provider, WorkingContext.Current.ActiveProvider);
            Assert.IsType<MarketoProviderServices>(provider.Services);
            var cache = ServiceLocator.Current.GetInstance<ICacheService>();
            // The cache prefixes each key: settings appears in CacheKeys as
            // EPiServer.ConnectForMarketingAutomation::settings.
            cache.Insert("settings", "saved", 5);
            Assert.Equal("saved", cache.Get<string>("settings"));
            Assert.Contains("EPiServer.ConnectForMarketingAutomation::settings", cache.CacheKeys);
        }

        /// <summary>
        /// The visitor Anna has LeadScore 35. Worked cases: 35 is greater than 5 and greater than
        /// 34.5 but not at most 34.5; under de-DE the value 34.5 is still written with a dot and
        /// must still compare as below 35; Email compared as greater than 5 gives false; a column
        /// the profile lacks, such as Fax, counts as null.
        /// </summary>
        [Theory] // A2
        [InlineData("Email", DatabaseCompareCondition.Equals, "Anna.Andersson@example.com", true)]
        [InlineData("Email", DatabaseCompareCondition.BeginsWith, "ANNA", true)]
        [InlineData("Email", DatabaseCompareCondition.DoesNotContain, "example", false)]
        [InlineData("LeadScore", DatabaseCompareCondition.GreaterThan, "5", true)]
        [InlineData("LeadScore", DatabaseCompareCondition.LessThanOrEqualTo, "34.5", false)]
        [InlineData("LeadScore", DatabaseCompareCondition.GreaterThan, "34.5", true, "de-DE")] // a site whose culture's decimal separator is a comma
        [InlineData("CreatedAt", DatabaseCompareCondition.LessThan, "2025-01-01", true)]
        [InlineData("Email", DatabaseCompareCondition.GreaterThan, "5", false)]
        [InlineData("Phone", DatabaseCompareCondition.IsNull, "", true)]
        [InlineData("Fax", DatabaseCompareCondition.IsNull, "", true)] // a column the profile lacks
        [InlineData("*", DatabaseCompareCondition.Equals, "35", true)]
        public void DatabaseCriterion_ComparesAColumnOfTheVisitorsProfile(string column, DatabaseCompareCondition condition, string value, bool expected, string culture = null)
        {
            Start(MarketoProviderTests.Anna);
            var siteCulture = CultureInfo.CurrentCulture;
            // The culture is switched only for the match and is restored in finally, so later
            // tests see the site's culture.
            CultureInfo.CurrentCulture = culture == null ? siteCulture : new CultureInfo(culture);
            try
            {
                // Database 0 is the single lead database that the controllers below list.
                Assert.Equal(expected, Match(new DatabaseCriterion { Model = new DatabaseModel { Database = "0", Column = column, Condition = condition, Value = value } }));
            }
            finally
            {
                CultureInfo.CurrentCulture = siteCulture;
            }
        }

        [Fact] // A2
        public void DatabaseCriterion_WithoutProfile_MatchesOnlyIsNull()
        {
            Start();

            Assert.True(Match(new DatabaseCriterion { Model = new DatabaseModel { Database = "0", Column = "Email", Condition = DatabaseCompareCondition.IsNull } }));
            // Without a profile even Equals with an empty value fails; only IsNull matches.
            Assert.False(Match(new DatabaseCriterion { Model = new DatabaseModel { Database = "0", Column = "Email", Condition = DatabaseCompareCondition.Equals, Value = "" } }));
        }

        /// <summary>
        /// Against 35: Less than 36, Equal 35 and MoreOrEqual 35 match, while LessOrEqual 34 and
        /// More 35 do not.
        /// </summary>
        [Theory] // A2: Anna's lead score is 35
        [InlineData(CompareCondition.Less, 36, true)]
        [InlineData(CompareCondition.LessOrEqual, 34, false)]
        [InlineData(CompareCondition.Equal, 35, true)]
        [InlineData(CompareCondition.MoreOrEqual, 35, true)]
        [InlineData(CompareCondition.More, 35, false)]
        public void ScoringCriterion_ComparesTheVisitorsScore(CompareCondition condition, int score, bool expected)
        {
            Start(MarketoProviderTests.Anna);

            // Model 10000 is the scoring model the controller below lists as Lead Score.
            Assert.Equal(expected, Match(new ScoringCriterion { Model = new ScoringModel { Model = "10000", ScoreModelType = "TotalScore", Condition = condition, Score = score } }));
        }

        [Fact] // A2: Marketo throws NotSupportedException for programs and for scoring ranks
        public void Criteria_TheProviderCannotServe_AreNotOffered_AndDoNotThrowOnAVisitor()
        {
            Start(MarketoProviderTests.Anna);

            Assert.True(new DatabaseCriterion().AvailableForCreation);
            Assert.True(new ScoringCriterion().AvailableForCreation);
            // Scoring-rank and program criteria are not offered, and a program criterion on a
            // visitor yields false instead of throwing.
            Assert.False(new ScoringRankCriterion().AvailableForCreation);
            Assert.False(new ProgramCriterion().AvailableForCreation);
            Assert.False(Match(new ProgramCriterion { Model = new ProgramModel { Program = "2001" } }));
        }

        [Fact] // A2
        public void CriterionControllers_ListTheProvidersDatabasesColumnsAndScoringModels()
        {
            Start();

            // One database, shown by its name with the id in brackets.
            Assert.Equal("[{\"Key\":\"Marketo Lead Database (0)\",\"Value\":\"0\"}]", Options(new DatabaseController().GetDatabaseRecords()));
            // Column options begin with Any, valued *, and then columns by display name, each
            // valued by its field name, as City and then Company Name show.
            Assert.StartsWith("[{\"Key\":\"Any\",\"Value\":\"*\"},{\"Key\":\"City\",\"Value\":\"City\"},{\"Key\":\"Company Name\",\"Value\":\"Company\"}",
                Options(new DatabaseController().GetDatabaseColumnRecords("0")));
            // Even with null passed, the single scoring model is listed.
            Assert.Equal("[{\"Key\":\"Lead Score\",\"Value\":\"10000\"}]", Options(new ScoringRankController().GetScoringModels(null)));
        }

        [Fact] // A3
        public void ScheduledJobs_FetchTheProvidersDataIntoTheCache_AndSynchronizeMailings()
        {
            Start();
            DynamicDataStoreFactory.Instance.GetStore(typeof(GlobalSettings)).Save(new GlobalSettings { CacheDuration = 5 });
            // Two records are saved, and the one with the later LastUpdated wins, so CacheDuration
            // is 3 and not 5.
            DynamicDataStoreFactory.Instance.GetStore(typeof(GlobalSettings)).Save(new GlobalSettings { CacheDuration = 3, LastUpdated = DateTime.UtcNow }); // the newest settings count
            Assert.Equal(3, GlobalSettingsHelper.GetGlobalSettings().CacheDuration);
            // 001 deletes these as legacy jobs at start; the CMS 11 site, without 001, keeps them.
            ServiceLocator.Current.GetInstance<IScheduledJobRepository>().RegisterJobs(new[] { typeof(FetchDataFromMAIConnector), typeof(MailingTemplateSynchronizeJob) });
            // The registered job types let ScheduledJobExecutor run them by display name below.
            var jobs = ServiceLocator.Current.GetInstance<ScheduledJobExecutor>();
            var cache = new RuntimeCacheHelper();

            // The fetch job fills the runtime cache under keys built from the provider name and
            // the database id, as the checks that follow read them.
            Assert.Equal("Data from Marketo updated successfully", jobs.Run("Fetch Data From MAI Connector"));
            Assert.Equal(0, cache.Get<IEnumerable<IDataList>>("forms_MAI_Integration_Databases_Marketo").Single().Id);
            Assert.Contains("LeadScore", cache.Get<IEnumerable<string>>("forms_MAI_Integration_DataColumns_Marketo_0")); // the key Marketo's ProfileService reads
            Assert.Equal(new[] { "Newsletter Subscribers", "Trade Show Leads", "Webinar Attendees" },
                cache.Get<IEnumerable<IDataList>>("forms_MAI_Integration_ContactLists_Marketo").Select(l => l.Name));
            // The mailing job still runs with nothing to synchronize, and reports that.
            Assert.Equal("Marketo has no mailing templates to synchronize.", jobs.Run("Connect for Marketing Automation Mailing Synchronize"));
        }

        /// <summary>
        /// The text spells placeholders in mixed case (%%firstname%%, %%LEADSCORE%%) and holds
        /// %%new line%%, which renders as &lt;br/&gt;.
        /// </summary>
        [Theory] // A4: placeholders are matched case-insensitively, the text keeps its case; unresolved ones show in edit mode only
        [InlineData("", "Hello Anna &amp; Co,<br/>score: 35 ")]
        [InlineData("epieditmode=true", "Hello Anna &amp; Co,<br/>score: 35 %%Phone%%")]
        public void PersonalizationContent_ReplacesPlaceholdersWithTheVisitorsProfileValues(string query, string expected)
        {
            // The saved FirstName contains &, so the rendered text shows it HTML-encoded as &amp;.
            Start(MarketoProviderTests.Anna, query).SaveObject(new Dictionary<string, string> { ["Email"] = "anna.andersson@example.com", ["FirstName"] = "Anna & Co" }, "");
            // Only the State of this content is kept, and a new instance renders from it, so the
            // state must carry both the database and the text.
            var state = new PersonalizationDynamicContent { Value = new PersonalizationContentValue { Database = "0", Text = "Hello %%firstname%%,%%new line%%score: %%LEADSCORE%% %%Phone%%" } }.State;

            var html = new StringWriter();
            new PersonalizationDynamicContent { State = state }.Render(html);

            // Outside edit mode the unresolved %%Phone%% is dropped, but the space before it
            // stays.
            Assert.Equal(expected, html.ToString());
        }

        [Fact] // A5
        public void XForms_APostReachesTheProvider_AndTheSelectPageKeepsOneFolderPerDatabase()
        {
            var provider = Start();

            // The prefix plus 0/1003 names database 0 and list 1003, so Erik is created and added
            // to that list; the post to the other URL never reaches Marketo.
            new XForm { CustomUrl = Constants.FormMAListPrefix + "0/1003" }.SubmitPostedData(new Dictionary<string, string> { ["email"] = "erik@example.com", ["LastName"] = "Ek" });
            new XForm { CustomUrl = "http://127.0.0.1/other" }.SubmitPostedData(new Dictionary<string, string> { ["email"] = "fia@example.com" });
            var erik = _marketo.State.Marketo.Leads.Single(l => l.Email == "erik@example.com");
            Assert.Equal("Ek", erik.Get("lastName"));
            Assert.Contains(erik.Id, _marketo.State.Marketo.Lists.Single(l => l.Id == 1003).LeadIds);
            Assert.DoesNotContain(_marketo.State.Marketo.Leads, l => l.Email == "fia@example.com");

            // OnInit is protected, so it is invoked through reflection.
            var onInit = typeof(Control).GetMethod("OnInit", BindingFlags.NonPublic | BindingFlags.Instance);
            onInit.Invoke(new XFormSelectPage(), new object[] { EventArgs.Empty });
            // The select page is initialized twice, yet only one folder must exist per database.
            onInit.Invoke(new XFormSelectPage(), new object[] { EventArgs.Empty });
            Assert.Equal(new[] { "MA DB: [0] Marketo Lead Database" }, XFormFolder.GetFolders().Select(f => f.Name));
        }

        [Fact] // A6
        public void SettingsScreen_ShowsTheProvidersSettingsControl_FromItsModuleFolder()
        {
            var path = Start().GetSettingsControlPath();

            Assert.Equal("/EPiServer/EPiServer.MarketingAutomationIntegration.Marketo/Views/Marketo/Admin/Settings.ascx", path);
            // The path without its /EPiServer prefix, placed under Modules/_Protected in the
            // output folder, must name an existing file.
            Assert.True(File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/Modules/_Protected" + path.Substring("/EPiServer".Length)));
        }
    }
}
