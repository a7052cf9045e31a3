using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using EPiServer.Data.Dynamic;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Marketo;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.MarketingAutomationIntegration.Marketo.Services;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP;
using MarketingServices;
using Xunit;

namespace Episerver.Marketing.Tests
{
    /// <summary>MAI with the Marketo provider (part 005) against the stand-in Marketo REST and SOAP services.</summary>
    public class MarketoProviderTests : IDisposable
    {
        private const string Munchkin = "id:123-ABC-456&token:_mch-127.0.0.1-1700000000000-10001"; // seed lead 1, Anna

        private readonly ServiceHost _marketo = new ServiceHost(new ServiceOptions { SeedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();

        public MarketoProviderTests()
        {
            // Deploys the WCF configuration where SOAPService looks for it, in the add-on's module folder.
            var moduleHelper = typeof(WorkingContext).Assembly.GetType("EPiServer.MarketingAutomationIntegration.Helpers.ModuleHelper");
            var configPath = (string)moduleHelper.GetMethod("ToPhysicalVPPResource", new[] { typeof(Type), typeof(string) })
                .Invoke(null, new object[] { typeof(SOAPService), "EPiServer.MAI.Marketo.config" });
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EPiServer.MAI.Marketo.config"), configPath, true);
            Request();
            new TestSite(addOns: new[] { typeof(WorkingContext).Assembly, typeof(MarketoProvider).Assembly });
        }

        public void Dispose() => _marketo.Dispose();

        private static MarketoProvider Provider => (MarketoProvider)WorkingContext.Current.ActiveProvider;

        /// <summary>Starts a request of the CMS 11 site with the visitor's cookies.</summary>
        private static void Request(params HttpCookie[] cookies)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            foreach (var cookie in cookies)
                HttpContext.Current.Request.Cookies.Add(cookie);
        }

        private void SaveSettings(string clientSecret = null, string encryptionKey = null) => Provider.SaveSettings(new MarketoSettings
        {
            RESTEndpointUrl = _marketo.MarketoRestUrl, RESTClientId = _marketo.Options.MarketoClientId, RESTClientSecret = clientSecret ?? _marketo.Options.MarketoClientSecret,
            SOAPEndpointUrl = _marketo.MarketoSoapUrl, SOAPUserId = _marketo.Options.SoapUserId, SOAPEncryptionKey = encryptionKey ?? _marketo.Options.SoapEncryptionKey,
            UseTrackingCode = false
        });

        [Theory] // K1: Settings.ascx saves the settings encrypted, then tests the REST and the SOAP connection.
        [InlineData(null, null, "", "")]
        [InlineData("wrong-secret", null, "REST", "")]
        [InlineData(null, "wrong-key", "", "SOAP")]
        public void SavedSettings_AreEncrypted_AndBothConnectionsAreTested(string clientSecret, string encryptionKey, string restError, string soapError)
        {
            SaveSettings(clientSecret, encryptionKey);

            var stored = DynamicDataStoreFactory.Instance.GetStore(typeof(MarketoSettings)).LoadAll<MarketoSettings>().Single();
            Assert.StartsWith("!!=!encrypt!=!!", stored.SOAPEncryptionKey);
            Assert.Equal(_marketo.MarketoSoapUrl, ((MarketoSettings)Provider.Settings).SOAPEndpointUrl);
            Assert.True(Provider.IsReady());

            var auth = (AuthenticationService)Provider.Services.AuthenticationService;
            string restMessage = "", soapMessage = "";
            Assert.Equal(restError == "", auth.RESTConnectionReady(ref restMessage));
            Assert.Equal(soapError == "", auth.SOAPConnectionReady(ref soapMessage));
            Assert.Equal(restError == "", restMessage == "");
            Assert.Equal(soapError == "", soapMessage == "");
        }

        [Fact] // K2: RESTAPITest.aspx calls the REST API and shows the answer.
        public void RestTestPage_GetsALeadById()
        {
            SaveSettings();

            var lead = new RESTService(WorkingContext.Current).GetLeadById(2).Single();

            Assert.Equal("bob.berg@example.com", lead.Email);
        }

        [Fact] // K3: SOAPAPITest.aspx calls the SOAP API and shows the answer.
        public void SoapTestPage_SyncsALead_AndGetsItByEmail()
        {
            SaveSettings();
            var soap = new SOAPService(WorkingContext.Current);

            var synced = soap.SyncLead(new Dictionary<string, string> { ["FirstName"] = "Dora" }, 0, "dora@example.com", "", true);
            var found = soap.GetLead(LeadKeyRef.EMAIL, "dora@example.com").result.leadRecordList.Single();

            Assert.Equal(synced.result.leadId, found.Id);
            Assert.Equal("Dora", found.leadAttributeList.Single(a => a.attrName == "FirstName").attrValue);
            Assert.Throws<System.ServiceModel.FaultException>(() => soap.GetLead(LeadKeyRef.EMAIL, "nobody@example.com"));
        }

        [Fact] // K4: the provider's services that the visitor groups, dynamic content and forms use.
        public void ProviderServices_SaveFindListAndScoreLeads()
        {
            SaveSettings();
            var services = Provider.Services;

            var leadId = (int)Provider.SaveObject(new Dictionary<string, string> { ["Email"] = "erik@example.com", ["LastName"] = "Ek" }, "", 1003);
            var profile = services.ProfileService.GetProfile(0, leadId);

            Assert.Equal("erik@example.com", profile.Email);
            Assert.Equal("Ek", profile.Columns["LastName"]);
            Assert.Equal("Trade Show Leads", services.ListService.GetLists().Single(l => l.Id == 1003).Name);
            Assert.True(new RESTService(WorkingContext.Current).MemberOfList(1003, new long[] { leadId }).Single().Status == "memberof");
            Assert.Contains("Epi_MAI_Marketo_Campaign_Id", services.ListService.GetListColumns(0));
            Assert.Equal("Marketo Lead Database", services.ListService.GetDatabases().Single().Name);
            Assert.Equal("35", services.ScoringService.GetScoringForProfile(services.ProfileService.GetProfile(0, 1), 10000).Single().ScoreComponents.Single().Value);
        }

        [Theory] // K4: the current visitor's profile comes from MAI's lead id cookie, else from the Munchkin cookie.
        [InlineData("_mktomai_trk", "2", "bob.berg@example.com")]
        [InlineData("_mkto_trk", Munchkin, "anna.andersson@example.com")]
        [InlineData("other", "1", null)]
        public void CurrentProfile_ComesFromTheTrackingCookies(string cookie, string value, string email)
        {
            SaveSettings();
            Request(new HttpCookie(cookie, value));

            Assert.Equal(email, Provider.Services.ProfileService.GetCurrentProfile()?.Email);
        }
    }
}
