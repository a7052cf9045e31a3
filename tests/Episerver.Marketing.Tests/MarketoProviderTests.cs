using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Marketo;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.MarketingAutomationIntegration.Marketo.Services;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using MarketingServices;
using Xunit;

namespace Episerver.Marketing.Tests
{
    /// <summary>MAI with the Marketo provider (part 005) against the stand-in Marketo REST and SOAP services.</summary>
    public class MarketoProviderTests : IDisposable
    {
        internal const string Anna = "id:123-ABC-456&token:_mch-127.0.0.1-1700000000000-10001"; // Munchkin cookie of seed lead 1

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own host started from
        /// the seed file, and Dispose stops it.
        /// </summary>
        private readonly ServiceHost _marketo = NewMarketo();

        public void Dispose() => _marketo.Dispose();

        internal static ServiceHost NewMarketo() =>
            new ServiceHost(new ServiceOptions { SeedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();

        /// <summary>
        /// Starts the CMS 11 site with MAI and the Marketo provider, whose settings point at the stand-in services,
        /// in a request of a visitor with the given cookies.
        /// </summary>
        internal static MarketoProvider Start(ServiceHost marketo, string query = "", params HttpCookie[] cookies)
        {
            // A hosted System.Web application has these (the path with its trailing separator); its configuration
            // (JavaScriptSerializer, MemoryCache, cookies, machine key) and the module folder (the SOAP configuration) need them.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // This gives exactly one trailing '/': "/app/bin" and "/app/bin/" both become
            // "/app/bin/".
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/");
            // The query is the third argument. Response output is thrown away because only
            // response cookies are checked.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", query), new HttpResponse(TextWriter.Null));
            // The cookies go on the request before the site starts, as a visitor's browser would
            // send them.
            foreach (var cookie in cookies)
                HttpContext.Current.Request.Cookies.Add(cookie);
            // The cast holds only while the IProvider the site resolves is the MarketoProvider
            // from the second add-on assembly.
            var provider = (MarketoProvider)new TestSite(addOns: new[] { typeof(WorkingContext).Assembly, typeof(MarketoProvider).Assembly }).Get<IProvider>();
            // The settings point both APIs at this host's URLs and credentials. Tests that need a
            // wrong credential change it afterwards.
            provider.SaveSettings(new MarketoSettings
            {
                RESTEndpointUrl = marketo.MarketoRestUrl, RESTClientId = marketo.Options.MarketoClientId, RESTClientSecret = marketo.Options.MarketoClientSecret,
                SOAPEndpointUrl = marketo.MarketoSoapUrl, SOAPUserId = marketo.Options.SoapUserId, SOAPEncryptionKey = marketo.Options.SoapEncryptionKey,
                UseTrackingCode = false
            });
            return provider;
        }

        /// <summary>
        /// A null argument keeps the correct value. Each row breaks one credential and expects only
        /// that connection to fail.
        /// </summary>
        [Theory] // K1: Settings.ascx saves the changed settings encrypted, then tests the REST and the SOAP connection.
        [InlineData(null, null, true, true)]
        [InlineData("wrong-secret", null, false, true)]
        [InlineData(null, "wrong-key", true, false)]
        public void SavedSettings_AreEncrypted_AndBothConnectionsAreTested(string clientSecret, string encryptionKey, bool restReady, bool soapReady)
        {
            var provider = Start(_marketo);
            var settings = (MarketoSettings)provider.Settings;
            settings.RESTClientSecret = clientSecret ?? settings.RESTClientSecret;
            settings.SOAPEncryptionKey = encryptionKey ?? settings.SOAPEncryptionKey;
            provider.SaveSettings(settings);

            // Single also checks that the second save replaced the record Start wrote rather than
            // adding another.
            var stored = DynamicDataStoreFactory.Instance.GetStore(typeof(MarketoSettings)).LoadAll<MarketoSettings>().Single();
            Assert.All(new[] { stored.SOAPEncryptionKey, stored.RESTClientSecret }, value => Assert.StartsWith("!!=!encrypt!=!!", value));
            // Settings read through the provider come back decrypted and equal the value that was
            // saved.
            Assert.Equal(encryptionKey ?? _marketo.Options.SoapEncryptionKey, ((MarketoSettings)provider.Settings).SOAPEncryptionKey);
            // IsReady stays true with a wrong credential, so it does not depend on either
            // connection test.
            Assert.True(provider.IsReady());
            var auth = (AuthenticationService)provider.Services.AuthenticationService;
            string restError = "", soapError = "";
            Assert.Equal(restReady, auth.RESTConnectionReady(ref restError));
            Assert.Equal(soapReady, auth.SOAPConnectionReady(ref soapError));
            // The ref error text is empty exactly when the connection test passes.
            Assert.Equal(restReady, restError == "");
            Assert.Equal(soapReady, soapError == "");
        }

        [Fact] // K2: RESTAPITest.aspx calls the REST API and shows the answer.
        public void RestTestPage_GetsALeadById()
        {
            Start(_marketo);

            Assert.Equal("bob.berg@example.com", new RESTService(WorkingContext.Current).GetLeadById(2).Single().Email);
        }

        [Fact] // K3: SOAPAPITest.aspx calls the SOAP API and shows the answer.
        public void SoapTestPage_SyncsALead_AndGetsItByEmail()
        {
            Start(_marketo);
            var soap = new SOAPService(WorkingContext.Current);

            var synced = soap.SyncLead(new Dictionary<string, string> { ["FirstName"] = "Dora" }, 0, "dora@example.com", "", true);
            var found = soap.GetLead(LeadKeyRef.EMAIL, "dora@example.com").result.leadRecordList.Single();

            Assert.Equal(synced.result.leadId, found.Id);
            Assert.Equal("Dora", found.leadAttributeList.Single(a => a.attrName == "FirstName").attrValue);
            // An unknown email throws with "Lead not found" rather than returning an empty list.
            Assert.Contains("Lead not found", Assert.ThrowsAny<Exception>(() => soap.GetLead(LeadKeyRef.EMAIL, "nobody@example.com")).Message);
            // CurrentCulture belongs to the thread, so it is put back in finally before other
            // tests run on it.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fi-FI"); // a site whose culture writes times with '.'
            try { Assert.Equal(found.Id, soap.GetLead(LeadKeyRef.EMAIL, "dora@example.com").result.leadRecordList.Single().Id); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact] // K4: the provider's services that the visitor groups, dynamic content and personalization use.
        public void ProviderServices_ListColumnsProgramsAndScoreLeads()
        {
            var services = Start(_marketo).Services;
            var lists = services.ListService;

            Assert.Equal("Marketo Lead Database", lists.GetDatabases().Single().Name);
            Assert.Equal("Trade Show Leads", lists.GetLists().Single(l => l.Id == 1003).Name);
            // Pairs are display name to field name.
            Assert.Contains(new KeyValuePair<string, string>("Lead Score", "LeadScore"), lists.GetListColumnRecords(0));
            // The campaign column is offered so a form can name the campaign that SaveObject
            // requests.
            Assert.Contains("Epi_MAI_Marketo_Campaign_Id", lists.GetListColumns(0));
            Assert.Equal(new[] { "Newsletter Program", "Spring Webinar" }, services.ProgramService.GetProgramsByStatus(ProgramStatus.Active).Select(p => p.Name));
            Assert.Equal(new[] { "Nurture Track" }, services.ProgramService.GetProgramsByStatus(ProgramStatus.Inactive).Select(p => p.Name));
            var anna = services.ProfileService.GetProfile(0, 1);
            Assert.Equal("35", services.ScoringService.GetScoringForProfile(anna, 10000).Single().ScoreComponents.Single().Value);
            // A null column value must not stop the create. The new id comes back as a string.
            var created = services.ProfileService.CreateProfile(new Profile { Columns = new Dictionary<string, object> { ["Email"] = "fia@example.com", ["Company"] = null } });
            Assert.Equal("fia@example.com", services.ProfileService.GetProfile(0, long.Parse(created)).Email);
            // email templates and folders are looked up by their names
            _marketo.State.Marketo.EmailTemplates.Add(new MktEmailTemplate { Id = 503, Name = "Tips & Tricks", FolderId = 13 });
            // Both names hold '&' or '+', which carry meaning in a query string, so a lookup by
            // name must keep them intact.
            _marketo.State.Marketo.Folders.Add(new MktFolder { Id = 14, Name = "Q&A + News", ParentId = 13 });
            Assert.Equal(503, ServiceLocator.Current.GetInstance<IEmailTemplateService>().GetTemplateByName("Tips & Tricks").Id);
            Assert.Equal(14, ServiceLocator.Current.GetInstance<IFolderService>().GetFolderByName("Q&A + News").Id);
        }

        [Fact] // K4: SaveObject syncs the lead and requests the campaign the form names.
        public void SaveObject_SyncsTheLead_AndRequestsTheCampaign()
        {
            var provider = Start(_marketo);

            // SaveObject returns the lead id as an object; here it is an int.
            var leadId = (int)provider.SaveObject(new Dictionary<string, string> { ["Email"] = "erik@example.com", ["LastName"] = "Ek", ["Epi_MAI_Marketo_Campaign_Id"] = "3001" }, "");

            Assert.Equal("Ek", provider.Services.ProfileService.GetProfile(0, leadId).Columns["LastName"]);
            // The run for campaign 3001 must hold exactly the lead just synced.
            Assert.Equal(new[] { leadId }, _marketo.State.Marketo.CampaignRuns.Single(r => r.CampaignId == 3001).LeadIds);
        }

        [Theory] // K4: the current visitor's profile comes from MAI's lead id cookie, else from the Munchkin cookie.
        [InlineData("_mktomai_trk", "2", "bob.berg@example.com")]
        [InlineData("_mkto_trk", Anna, "anna.andersson@example.com")]
        [InlineData("other", "1", null)]
        public void CurrentProfile_ComesFromTheTrackingCookies(string cookie, string value, string email)
        {
            // Each row sends one cookie. An unrelated cookie name gives no profile even though its
            // value is a valid lead id.
            var provider = Start(_marketo, "", new HttpCookie(cookie, value));

            Assert.Equal(email, provider.Services.ProfileService.GetCurrentProfile()?.Email);
            provider.UpsertTrackingCookie("3"); // kept for a year, whether the visitor had the cookie or not
            // 364 days leaves slack around "a year" for clock and rounding.
            Assert.True(HttpContext.Current.Response.Cookies["_mktomai_trk"].Expires > DateTime.Now.AddDays(364));
        }
    }
}
