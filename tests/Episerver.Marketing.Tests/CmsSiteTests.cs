/*
 * Runs the sample CMS site as a separate mono process on a free loopback port, with a freshly
 * emptied test database, and drives it over HTTP as an administrator and as a visitor. The
 * constructor prepares reference assemblies, picks the port, starts the process and blocks until
 * it reports that it has started; Dispose kills the process and then stops the service host. The
 * single test must keep its order: the administrator logs in, takes a token, saves the Marketo
 * connector and runs the fetch job, and only then do the visitor's form posts and visitor-group
 * checks use that saved connector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using MarketingServices;
using Xunit;

namespace Episerver.Marketing.Tests
{
    /// <summary>
    /// Starts the CMS 12 site (examples/CmsSite) as its own process on the test database, against the stand-in
    /// services, and sends one request of each kind its users send.
    /// </summary>
    public sealed class CmsSiteTests : IDisposable
    {
        /// <summary>
        /// Marketo is the connector type id and Instance the fixed instance id the test saves it
        /// under; requests that name one connector instance join the two as "type:instance".
        /// </summary>
        private const string Marketo = "ad735fbd-a65e-45c3-b9fd-a0ee2fd8ad86", Instance = "11111111-1111-1111-1111-111111111111";
        /// <summary>
        /// Set in a field initializer, so the service host is already running when the constructor
        /// passes its BaseUrl to the site.
        /// </summary>
        private readonly ServiceHost _services = new ServiceHost(new ServiceOptions { SeedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();
        private readonly Process _site;
        private readonly string _url;

        public CmsSiteTests()
        {
            // Emptied first so the site starts without connectors or settings left over from an
            // earlier run.
            TestSite.EmptyDatabase();
            var root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/CmsSite"));
            var references = Path.Combine(Path.GetTempPath(), "cmssite-refasm");
            Directory.CreateDirectory(references);
            // Reference assemblies are copied into a temp folder that outlives each run, and files
            // already there are skipped; the site process finds the folder through
            // DOTNET_REFERENCE_ASSEMBLIES_PATH.
            foreach (var file in Directory.GetFiles("/usr/lib/mono/4.8-api", "*.dll").Concat(Directory.GetFiles("/usr/lib/mono/4.8-api/Facades", "*.dll")))
                if (!File.Exists(Path.Combine(references, Path.GetFileName(file))))
                    File.Copy(file, Path.Combine(references, Path.GetFileName(file)));
            // Binding to port 0 lets the OS pick a free loopback port; the listener is stopped
            // again so the site can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _url = "http://127.0.0.1:" + port;
            var start = new ProcessStartInfo("mono", $"bin/Debug/net48/CmsSite.exe --port={port} \"--ConnectionStrings:EPiServerDB={TestSite.ConnectionString}\" " +
                $"--SilverpopPodUrl={_services.BaseUrl.TrimEnd('/')}/pod{{0}}")
            { WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["DOTNET_REFERENCE_ASSEMBLIES_PATH"] = references;
            _site = Process.Start(start);
            // Blocks until the site writes its startup line, so no test request races the site's
            // startup; this read needs standard output to be redirected, as it is above.
            while (!_site.StandardOutput.ReadLine().Contains("Application started")) { }
        }

        public void Dispose()
        {
            _site.Kill();
            _services.Dispose();
        }

        [Fact] // C1, C3-C8, M1, M3 as the administrator and a visitor use them
        public void Site_ServesTheConnectorsJobs()
        {
            // Each client has its own cookie container, which keeps the administrator's login
            // cookie apart from the visitor's tracking cookie.
            var admin = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(_url) };
            Assert.Contains("/EPiServer/Episerver.Marketing.Connector/default/Connectors", admin.GetStringAsync("/cms/login").Result);
            // The token from /cms/token is sent as a header on every later administrator request,
            // including the POSTs below.
            admin.DefaultRequestHeaders.Add("RequestVerificationToken", admin.GetStringAsync("/cms/token").Result);
            Assert.Contains("CreateOrUpdate", admin.GetStringAsync($"/EPiServer/Episerver.Marketing.Connector.Marketo/MarketoConnector/GetConnectorForm?connectorId={Marketo}").Result);
            // Posts the full Marketo connector form with the given client secret; the fixed
            // ConnectorInstanceId makes both calls target the same instance.
            HttpResponseMessage Save(string secret) => admin.PostAsync("/EPiServer/Episerver.Marketing.Connector.Marketo/MarketoConnector/CreateOrUpdate", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["ConnectorId"] = Marketo, ["ConnectorInstanceId"] = Instance, ["ConnectorName"] = "Marketo EU", ["RESTEndpointUrl"] = _services.BaseUrl + "rest",
                ["RESTClientId"] = "stub-marketo-client", ["RESTClientSecret"] = secret, ["UpdateEntity"] = "true", ["UseTrackingCode"] = "true", ["WebTrackingCode"] = "<script>Munchkin.init('123-ABC-456');</script>"
            })).Result;
            // The refused secret must get 400 before the right one is saved with 200.
            Assert.Equal(HttpStatusCode.BadRequest, Save("wrong").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Save("stub-marketo-secret").StatusCode);
            // Listing data sources right after the save shows that the site reached the REST
            // endpoint with the saved credentials.
            Assert.Contains("Newsletter Subscribers (1001)", admin.GetStringAsync($"/EPiServer/Episerver.Marketing.Connector/Profile/GetDatabaseRecords?connectorId={Marketo}:{Instance}").Result);
            Assert.Equal("Data from marketing connectors updated successfully",
                admin.PostAsync("/cms/RunJob?name=Fetch%20Data%20From%20Marketing%20Connectors", new StringContent("")).Result.Content.ReadAsStringAsync().Result);
            Assert.Contains("\"connectors\":\"Connectors\"", admin.GetStringAsync("/EPiServer/Episerver.Marketing.Connector/Resources/GetLocalizationResource?typeName=episerver.marketing.connectors.common").Result);
            Assert.Contains("Marketo EU", admin.GetStringAsync("/EPiServer/Episerver.Marketing.Connector/default/Connectors").Result);

            var visitor = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(_url) };
            string Post(string firstName) => visitor.PostAsync("/cms/Form", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["connector"] = Marketo + ":" + Instance, ["dataSource"] = "1001", ["field.email"] = "zoe@example.com", ["field.firstName"] = firstName })).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            // Posting the same email twice with a different first name must return the same lead,
            // so the second post updates the lead rather than creating another.
            var lead = Post("Zoe");
            Assert.Equal(lead, Post("Zoey"));
            // The criterion is checked after the update, so firstName is now Zoey: the value Zoey
            // matches and the old value Zoe does not.
            var group = $"/cms/VisitorGroup?criterion=Episerver.Marketing.Connector.VisitorGroups.Profile.ProfileCriteria&ConnectorId={Marketo}:{Instance}&DataSource=1001&Field=firstName&Condition=Equals&Value=";
            Assert.Equal("match", visitor.GetStringAsync(group + "Zoey").Result);
            Assert.Equal("no match", visitor.GetStringAsync(group + "Zoe").Result);
            // The head carries the tracking code because the connector was saved with
            // UseTrackingCode set to true.
            Assert.Contains("<head><title>CMS site</title><script>Munchkin.init('123-ABC-456');</script></head>", visitor.GetStringAsync("/").Result);
        }
    }
}
