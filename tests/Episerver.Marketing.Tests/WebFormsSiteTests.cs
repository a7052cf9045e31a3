using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using MarketingServices;
using Xunit;

namespace Episerver.Marketing.Tests
{
    /// <summary>
    /// Starts the CMS 11 site (examples/WebFormsSite) as its own process on the test database, against the stand-in
    /// services, with one add-on set, and opens one page of that set as its user does.
    /// </summary>
    public sealed class WebFormsSiteTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test case, so every case gets its own service host
        /// seeded from seed.json in the test output folder.
        /// </summary>
        private readonly ServiceHost _services = new ServiceHost(new ServiceOptions { SeedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();
        private Process _site;
        private string _folder;

        public void Dispose()
        {
            // The test waits for the process to exit so that its files are released before the
            // folder is deleted.
            _site?.Kill();
            _site?.WaitForExit();
            _services.Dispose();
            // This is null when Start was never reached.
            if (_folder != null)
                Directory.Delete(_folder, true);
        }

        [Theory] // A6 (the provider's settings control in MAI's admin page), C9 (the connectors' global settings), S2 (the Silverpop connector's admin page), P3 (?sp_guid= sets the tracking cookie), P2 (the mailing page's profile source editor), A4 (the personalization editor), K3 (the SOAP test page)
        [InlineData("MaiMarketo", "/EPiServer/EPiServer.MarketingAutomationIntegration/Views/Admin/Settings.aspx", "name=\"ctl02$txtEndpoint\"")]
        [InlineData("ConnectorAdmin", "/EPiServer/Episerver.Marketing.Connector/Views/Admin/Settings.aspx", "value=\"Please try again.\"")]
        [InlineData("ConnectorAdmin", "/EPiServer/Episerver.Marketing.Connector.Silverpop/Views/Admin/Settings.aspx", "name=\"ConnectorControl0$txtoAuthRefreshToken\"")]
        [InlineData("MaiSilverpop", "/EPiServer/EPiServer.MarketingAutomationIntegration/Views/Admin/Settings.aspx?sp_guid=0f8fad5b-d9cb-469f-a165-70867728950e", "com.silverpop.iMAWebCookie=0f8fad5b-d9cb-469f-a165-70867728950e", "name=\"ctl02$txtRefreshToken\"")]
        [InlineData("MaiSilverpop", "/cms/mailingpage", "<option value=\"6002\">")]
        [InlineData("MaiMarketo", "/cms/page", "<div class=\"dynamiccontent\">Welcome back</div>")]
        [InlineData("MaiMarketo", "/EPiServer/EPiServer.MarketingAutomationIntegration.Marketo/Views/Marketo/Admin/SOAPAPITest.aspx", "name=\"cboSourceRequestCampaign\"")]
        public void Site_ServesAPageOfEachAddOnSet(string addOns, string page, params string[] expected)
        {
            var url = Start(addOns);
            // The cookie container keeps the login session from /cms/login for every later request
            // of this client.
            var admin = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(url) };
            Assert.Contains("<h1>Admin</h1>", admin.GetStringAsync("/cms/login").Result);
            if (addOns == "MaiSilverpop") // the provider's settings, saved on its settings control as the administrator does
                Assert.Contains("the connection to Engage works", SaveSilverpopSettings(admin));
            if (page == "/cms/page") // the dynamic content written, then changed, on its editor as the editor does
                EditDynamicContent(admin, "Welcome", "Welcome back");
            if (page.EndsWith("SOAPAPITest.aspx")) // a campaign requested, by id and by name, from the source chosen beside it, not the campaign list's
            {
                Assert.Contains("connections work", SaveMarketoSettings(admin));
                foreach (var button in new[] { "btnRequestCampaign", "btnRequestCampaignByName" })
                    Assert.Contains("<p id=\"pRequestCampaign\">True", Post(admin, page, new Dictionary<string, string>
                    {
                        ["cboSource"] = "SALES", ["cboSourceRequestCampaign"] = "MKTOWS", ["txtLeadListRequestCampaign"] = "IDNUM:1", ["txtRequestCampaignId"] = "3001",
                        ["txtRequestCampaignName"] = "Send Welcome Email", ["txtRequestCampaignProgramName"] = "Newsletter Program", [button] = "Request campaign"
                    }));
            }
            if (page.EndsWith("Connector/Views/Admin/Settings.aspx")) // a failure message saved with the errors hidden is shown back
                Post(admin, page, new Dictionary<string, string> { ["chkHideSubmissionError"] = "on", ["uxFormSubmissionFailureMessage"] = "Please try again.", ["uxSave"] = "Save" });
            if (page.Contains("Connector.Silverpop")) // a connector saved, then edited with credentials Engage refuses: the form keeps what was entered
                Assert.Contains("value=\"34\" name=\"ConnectorControl0$txtDatabaseFolderId\"", SaveSilverpopConnector(admin, page));
            var response = admin.GetAsync(page).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The response headers are included so that expected cookies, such as the one set from
            // ?sp_guid=, can be matched along with the body.
            var text = response.Headers + response.Content.ReadAsStringAsync().Result;
            Assert.All(expected, e => Assert.Contains(e, text));
        }

        private const string MaiSettings = "/EPiServer/EPiServer.MarketingAutomationIntegration/Views/Admin/Settings.aspx";

        private string SaveSilverpopSettings(HttpClient admin) => Post(admin, MaiSettings, new Dictionary<string, string>
        {
            ["ctl02$txtPodNumber"] = "3", ["ctl02$txtClientId"] = _services.Options.SilverpopClientId, ["ctl02$txtClientSecret"] = _services.Options.SilverpopClientSecret,
            ["ctl02$txtRefreshToken"] = _services.Options.SilverpopRefreshToken, ["ctl02$rblScriptOption"] = "DefaultScripts", ["ctl02$btnSave"] = "Save"
        });

        private string SaveMarketoSettings(HttpClient admin) => Post(admin, MaiSettings, new Dictionary<string, string>
        {
            ["ctl02$txtEndpoint"] = _services.MarketoRestUrl, ["ctl02$txtClientId"] = _services.Options.MarketoClientId, ["ctl02$txtClientSecret"] = _services.Options.MarketoClientSecret,
            ["ctl02$txtEndpointUrl"] = _services.MarketoSoapUrl, ["ctl02$txtUserId"] = _services.Options.SoapUserId, ["ctl02$txtEncryptionKey"] = _services.Options.SoapEncryptionKey,
            ["ctl02$trackingCode"] = "optNoTrackingCode", ["ctl02$btnSave"] = "Save"
        });

        private void EditDynamicContent(HttpClient admin, params string[] texts)
        {
            Assert.Contains("connections work", SaveMarketoSettings(admin));
            // The texts are saved in order, so each one replaces the one before it: first
            // "Welcome", then "Welcome back".
            foreach (var text in texts)
                Assert.Contains("Saved.", Post(admin, "/DynamicContent.aspx", new Dictionary<string, string> { ["ctl02$ddlDatabase"] = "0", ["ctl02$txtDroppable"] = text, ["save"] = "Save" }));
        }

        /// <summary>Posts the fields to a WebForms page, with the view state of the page as it was just shown (or as given).</summary>
        private static string Post(HttpClient admin, string path, Dictionary<string, string> fields, string page = null)
        {
            page = page ?? admin.GetStringAsync(path).Result;
            // This relies on the attribute order name, id, value. If the field is absent, the
            // match fails and an empty value is posted.
            string Hidden(string name) => Regex.Match(page, $"name=\"{name}\" id=\"{name}\" value=\"([^\"]*)\"").Groups[1].Value;
            // These are added to the caller's dictionary, so a dictionary reused after this call
            // carries the view state of this page.
            fields["__VIEWSTATE"] = Hidden("__VIEWSTATE");
            fields["__EVENTVALIDATION"] = Hidden("__EVENTVALIDATION");
            return admin.PostAsync(path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
        }

        private string SaveSilverpopConnector(HttpClient admin, string settings)
        {
            var connector = new Dictionary<string, string>
            {
                ["ConnectorControl0$uxConnectorName"] = "Engage", ["ConnectorControl0$ddlEngagePodNumber"] = "3", ["ConnectorControl0$txtDatabaseFolderId"] = "12",
                ["ConnectorControl0$txtClientId"] = _services.Options.SilverpopClientId, ["ConnectorControl0$txtClientSecret"] = _services.Options.SilverpopClientSecret,
                ["ConnectorControl0$txtoAuthRefreshToken"] = _services.Options.SilverpopRefreshToken, ["ConnectorControl0$rbScriptOption"] = "NoScripts", ["ConnectorControl0$uxSave"] = "Save"
            };
            // The connector is saved first, and its response page supplies the view state for
            // pressing Edit. A copy is passed because Post adds fields to the dictionary it gets.
            var edited = Post(admin, settings, new Dictionary<string, string> { ["ConnectorControl0$uxEdit"] = "Edit" }, Post(admin, settings, new Dictionary<string, string>(connector)));
            connector["ConnectorControl0$txtClientSecret"] = "wrong-secret";
            connector["ConnectorControl0$txtDatabaseFolderId"] = "34";
            // The post uses the view state of the edit form, so the refused credentials are sent
            // as an edit of the saved connector.
            return Post(admin, settings, connector, edited);
        }

        private string Start(string addOns)
        {
            // Each site process starts on an emptied database.
            TestSite.EmptyDatabase();
            // Port 0 lets the system choose a free loopback port. The listener is stopped so that
            // the site can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // a copy of the built site, with its own temporary folder (System.Web compiles the pages there, and restarts
            // when the site's files change): other builds and runs of the site must not reach this one
            var folder = _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "webformssite-" + port)).FullName;
            // cp -a keeps file attributes. The copy lands in folder/site, which becomes the
            // working directory below.
            Process.Start("cp", $"-a {Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/WebFormsSite/bin/site")} {folder}").WaitForExit();
            // The doubled braces put a literal "{0}" at the end of the pod URL argument, after
            // "/pod".
            var start = new ProcessStartInfo("mono", $"bin/WebFormsSite.exe --port={port} --AddOns={addOns} \"--ConnectionStrings:EPiServerDB={TestSite.ConnectionString}\" " +
                $"--SilverpopPodUrl={_services.BaseUrl.TrimEnd('/')}/pod{{0}}")
            { WorkingDirectory = Path.Combine(folder, "site"), UseShellExecute = false, RedirectStandardOutput = true };
            // The site's temporary files stay inside the folder that Dispose deletes.
            start.EnvironmentVariables["TMPDIR"] = folder;
            _site = Process.Start(start);
            // This blocks until the site reports that it is listening, so the first request does
            // not arrive too early.
            while (!_site.StandardOutput.ReadLine().StartsWith("Listening on")) { }
            return "http://127.0.0.1:" + port;
        }
    }
}
