/*
 * Runs the Silverpop provider of the marketing automation integration inside a TestSite, against a
 * ServiceHost that plays Engage. It checks the provider's list, profile, program and scoring
 * services, the publishing and later synchronization of mailing pages, mailing-page name
 * validation and the sp_guid tracking cookie. xUnit builds a fresh instance for each test. The
 * constructor starts the host, fakes a System.Web request, builds the site with the provider's
 * assemblies and saves credentials taken from the host's options. Request replaces
 * HttpContext.Current, so a test must call it before code that reads the current visitor.
 * PageServer serves mailing-page HTML at the site URL while pages are published.
 */
extern alias mai006;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using EPiServer;
using EPiServer.Core;
using EPiServer.Data.Dynamic;
using EPiServer.DataAccess;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Views.Admin;
using EPiServer.Security;
using EPiServer.Validation;
using EPiServer.Web;
using EPiServer.XForms;
using MarketingServices;
using mai006::EPiServer.MarketingAutomationIntegration.Silverpop.Domain;
using mai006::EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using mai006::EPiServer.MarketingAutomationIntegration.Silverpop.Implementation;
using mai006::EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes;
using Xunit;
using SilverpopModule = mai006::EPiServer.MarketingAutomationIntegration.Silverpop.InitializationModule;

namespace Episerver.Marketing.Tests
{
    /// <summary>MAI with the Silverpop provider (part 006) against the stand-in Engage OAuth and XML API.</summary>
    public class SilverpopProviderTests : IDisposable
    {
        /// <summary>
        /// Runs before the first instance is built, so both AppDomain values exist before TestSite
        /// initializes the module.
        /// </summary>
        static SilverpopProviderTests()
        {
            // The module registers a virtual path provider, as a hosted System.Web application (the CMS 11 site) allows.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // The application path is the test output folder, the same folder that seed.json is
            // read from.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// As a field initializer, the host is already running when the constructor body passes its
        /// pod URL pattern and credentials to the site.
        /// </summary>
        private readonly ServiceHost _engage = new ServiceHost(new ServiceOptions { SeedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json") }).Start();
        /// <summary>
        /// Read before any PageServer overwrites SiteDefinition.Current.SiteUrl, so Dispose can put
        /// the original value back for the next test.
        /// </summary>
        private readonly Uri _siteUrl = SiteDefinition.Current.SiteUrl;
        private readonly TestSite _site;

        public SilverpopProviderTests()
        {
            // Gives the process a current HttpContext before TestSite is created; later tests
            // replace it with their own Request calls.
            Request();
            // The host's pod URL pattern becomes the site's SilverpopPodUrl setting, and both
            // add-on assemblies are added to those the initialization engine scans.
            _site = new TestSite(new Dictionary<string, string> { ["SilverpopPodUrl"] = _engage.SilverpopPodUrlPattern },
                addOns: new[] { typeof(WorkingContext).Assembly, typeof(SilverpopProvider).Assembly });
            // The client id, secret and refresh token are the host's own, so the host accepts the
            // provider's token requests; saving them here gives IsReady and every service call its
            // credentials.
            Provider.SaveSettings(new SilverpopSettings
            {
                EngagePodNumber = "3", ClientId = _engage.Options.SilverpopClientId, ClientSecret = _engage.Options.SilverpopClientSecret,
                OAuthRefreshToken = _engage.Options.SilverpopRefreshToken, FromName = "Alloy", FromAddress = "news@example.com", ReplyToAddress = "news@example.com"
            });
        }

        public void Dispose()
        {
            // PageServer changes SiteUrl for the whole process; restoring it keeps later tests
            // from building links to a closed port.
            SiteDefinition.Current.SiteUrl = _siteUrl;
            _engage.Dispose();
        }

        /// <summary>
        /// Read from WorkingContext.Current on each use, so it follows whichever site the running
        /// test created.
        /// </summary>
        private static SilverpopProvider Provider => (SilverpopProvider)WorkingContext.Current.ActiveProvider;

        /// <summary>Starts a request of the CMS 11 site, with the visitor's Engage tracking cookie when given.</summary>
        private static HttpContext Request(string query = "", string visitorKey = null, string host = "www.example.com")
        {
            // The whole context is replaced, so cookies from an earlier Request never carry over;
            // query is the bare query string, such as sp_guid=... .
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://" + host + "/", query), new HttpResponse(new StringWriter()));
            // Without a key, the request carries no tracking cookie at all.
            if (visitorKey != null)
                HttpContext.Current.Request.Cookies.Add(new HttpCookie(CookieHelper.COOKIE_TRACKING_NAME, visitorKey));
            return HttpContext.Current;
        }

        [Fact] // P1: lists and columns, a form post saved as the visitor's recipient and read back, programs and scores
        public void ProviderServices_ListDatabases_SaveAFormPostAsTheVisitor_AndGiveProgramsAndScores()
        {
            var services = Provider.Services;
            Assert.True(Provider.IsReady());
            // Names and their order come from the seed file loaded by the host.
            Assert.Equal(new[] { "Master Database", "Event Registrations" }, services.ListService.GetDatabases().Select(d => d.Name));
            Assert.Equal(new[] { "Newsletter Contacts", "VIP Customers" }, services.ListService.GetLists().Select(l => l.Name));
            // The same database id 5001 is passed to GetProfile below and set as ProfileSource on
            // mailing pages.
            Assert.Contains("First Name", services.ListService.GetListColumns(5001));

            // A new key on every run, set as the tracking cookie, so GetCurrentProfile below can
            // only match the recipient this post creates.
            var visitorKey = Guid.NewGuid().ToString();
            Request(visitorKey: visitorKey);
            // CustomUrl is the list prefix followed by 5001/6002; the assertions below find the
            // post in contact list 6002 with database 5001's columns.
            new XForm { CustomUrl = EPiServer.MarketingAutomationIntegration.Constants.FormMAListPrefix + "5001/6002" }
                .SubmitPostedData(new Dictionary<string, string> { ["EMAIL"] = "dora@example.com", ["First_Name"] = "Dora" });

            var dora = services.ProfileService.GetCurrentProfile();
            // The form field First_Name is read back under the column name First Name.
            Assert.Equal(new object[] { "dora@example.com", "Dora" }, new[] { dora.Columns["EMAIL"], dora.Columns["First Name"] });
            // Checked in the host's own state, not only through the provider.
            Assert.Contains(dora.Id, _engage.State.Silverpop.ContactLists.Single(l => l.Id == 6002).Members);
            var alice = services.ProfileService.GetProfile(5001, 100000001);
            Assert.Equal(new[] { 7001 }, services.ProgramService.GetProgramsByProfileAndStatus(alice, ProgramStatus.Active).Select(p => p.ProgramId));
            Assert.Equal(new[] { "Behavior=Warm", "Profile=High" }, services.ScoringService.GetScoringForProfile(alice, 8001).Single().ScoreComponents.Select(c => c.Key + "=" + c.Value));
            Assert.Equal(new[] { "0-50", "51-100" }, services.ScoringService.GetScoringRank("8002").Select(r => r.Key));
        }

        [Fact] // P1: an expired session is renewed once; a visitor Engage does not know has no profile
        public void ProviderServices_RenewAnExpiredSession_AndFindNoProfileForAnUnknownVisitor()
        {
            Assert.NotEmpty(Provider.Services.ListService.GetDatabases());
            // Invalidates the tokens the provider already holds, so its next call has to get a new
            // session.
            _engage.ExpireTokens();

            // Passes only if the provider renews the session after the refused call and repeats
            // it.
            Assert.Equal("alice@example.com", Provider.Services.ProfileService.GetProfile(5001, 100000001).Email);
            Request(visitorKey: Guid.NewGuid().ToString());
            // A random key that no recipient carries gives null rather than an exception.
            Assert.Null(Provider.Services.ProfileService.GetCurrentProfile());
        }

        private SilverpopMailingPageBase MailingPage(string name)
        {
            // The page is built with its type's defaults but not saved, so each caller decides
            // whether to publish it or only validate it.
            var page = _site.Get<IContentRepository>().GetDefault<SilverpopMailingPageBase>(ContentReference.EmptyReference);
            page.PageName = name;
            page.ProfileSource = "5001";
            // The relative link /offer lets the publishing test see how links are rewritten
            // against the page server's URL.
            page.HTMLBody = new XhtmlString("<p>Spring is here.</p><a href=\"/offer\">Offer</a>");
            return page;
        }

        [Fact] // P2
        public void PublishingAMailingPage_CreatesItsTemplate_AndWritesTheTemplateIdBack()
        {
            var repository = _site.Get<IContentRepository>();
            // PageServer points SiteUrl at its own port and serves the page while Save publishes
            // it.
            using (var pages = new PageServer(repository))
            {
                // Publishing is what creates the template; AccessLevel.NoAccess saves without an
                // access check.
                var link = repository.Save(MailingPage("Spring offer"), SaveAction.Publish, AccessLevel.NoAccess);

                var template = _engage.State.Silverpop.MailingTemplates.Single(t => t.Name == "Spring offer");
                Assert.Equal(template.Id, repository.Get<SilverpopMailingPageBase>(link).MailingTemplateID);
                Assert.Equal(new object[] { "Connect for Marketing Automation", "Alloy", 5001L, 6 }, new object[] { template.Subject, template.FromName, template.ListId, template.Encoding });
                // The relative href comes back absolute against the page server's URL and marked
                // with xt="SPCLICK".
                Assert.Contains("xt=\"SPCLICK\" href=\"" + pages.Url + "offer\">Offer</a>", template.HtmlBody);
            }
        }

        [Fact] // P2 + A3: a page whose sending failed is recorded, and "Mailing Synchronize" sends it (one a minute)
        public void AFailedSend_IsSentAgainByTheMailingSynchronizeJob()
        {
            var repository = _site.Get<IContentRepository>();
            // The listener is not started, so rendering fails during Save and the page is recorded
            // in the pending store instead.
            var pages = new PageServer(repository, start: false); // the page cannot be rendered yet
            var link = repository.Save(MailingPage("Summer offer"), SaveAction.Publish, AccessLevel.NoAccess);
            var pending = DynamicDataStoreFactory.Instance.GetStore(typeof(MailingSynchronizationModel));
            Assert.Equal(link.ID, pending.LoadAll<MailingSynchronizationModel>().Single().ContentId);
            var job = new MailingTemplateSynchronizeJob();

            // From here on the page can be rendered.
            using (pages.Start())
            {
                // With the last publish time set to now, the job sends no page.
                SilverpopProvider.LastTimePublishMailingTemplate = DateTime.UtcNow;
                Assert.Equal("0 of 1 mailing pages sent to Silverpop.", job.Execute());
                // Two minutes back is more than the one-minute gap, so the recorded page is sent.
                SilverpopProvider.LastTimePublishMailingTemplate = DateTime.UtcNow.AddMinutes(-2);
                Assert.Equal("1 of 1 mailing pages sent to Silverpop.", job.Execute());
            }

            // A page that has been sent is removed from the pending store.
            Assert.Empty(pending.LoadAll<MailingSynchronizationModel>());
            Assert.Equal(_engage.State.Silverpop.MailingTemplates.Single(t => t.Name == "Summer offer").Id, repository.Get<SilverpopMailingPageBase>(link).MailingTemplateID);
        }

        [Theory] // P2: a published mailing page may not take the name of another mailing template
        [InlineData("Welcome Email", 0, VersionStatus.Published, true)]
        [InlineData("Welcome Email", 9002, VersionStatus.Published, false)]
        [InlineData("Welcome Email", 0, VersionStatus.CheckedOut, false)]
        [InlineData("Autumn offer", 0, VersionStatus.Published, false)]
        public void MailingPageValidator_RefusesTheNameOfAnotherTemplate(string name, int templateId, VersionStatus status, bool refused)
        {
            var page = MailingPage(name);
            page.MailingTemplateID = templateId;
            page.Status = status;

            var errors = _site.Get<IValidationService>().Validate(page).Select(e => e.ErrorMessage);

            // Only the first case is refused: a published page without a template id that takes
            // Welcome Email, a name the host already holds. Template id 9002, a checked-out page
            // or an unused name all pass.
            Assert.Equal(refused ? new[] { "The name \"" + name + "\" is already used by another Silverpop mailing template." } : new string[0], errors);
        }

        [Theory] // P3: ?sp_guid= sets the tracking cookie for the site's domain (the host itself when it has no subdomain), unless the visitor already has that key
        [InlineData(null, "sp_guid=6f9619ff-8b86-d011-b42d-00c04fc964ff", "6f9619ff-8b86-d011-b42d-00c04fc964ff")]
        [InlineData("6a2f41a3-c54c-fce8-32d2-0324e1c32e22", "sp_guid=6f9619ff-8b86-d011-b42d-00c04fc964ff", "6f9619ff-8b86-d011-b42d-00c04fc964ff")]
        [InlineData("6f9619ff-8b86-d011-b42d-00c04fc964ff", "sp_guid=6f9619ff-8b86-d011-b42d-00c04fc964ff", null)]
        [InlineData(null, "sp_guid=not-a-guid", null)]
        [InlineData(null, "sp_guid=6f9619ff-8b86-d011-b42d-00c04fc964ff", "6f9619ff-8b86-d011-b42d-00c04fc964ff", "example.com:8080", "example.com")]
        public void ARequestWithSpGuid_SetsTheTrackingCookie(string visitorKey, string query, string cookie, string host = "www.example.com", string domain = ".example.com")
        {
            // The site's application hooks the module to its events and raises BeginRequest for the request; Mono's HttpApplication keeps both private.
            var context = Request(query, visitorKey, host);
            // A bare HttpApplication is given this request's context through its private field
            // before the module hooks its events.
            var application = new HttpApplication();
            typeof(HttpApplication).GetField("context", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, context);
            // The module instance is the one the site's engine initialized, so it runs with the
            // site's settings.
            _site.Engine.Modules.OfType<SilverpopModule>().Single().InitializeHttpEvents(application);

            // The handler is looked up under the static key BeginRequestEvent and called directly,
            // which is what raising BeginRequest does.
            var events = (EventHandlerList)typeof(HttpApplication).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(application);
            ((EventHandler)events[typeof(HttpApplication).GetField("BeginRequestEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)])(application, EventArgs.Empty);

            // AllKeys is checked first because indexing Response.Cookies with a missing name adds
            // a new, empty cookie.
            var set = context.Response.Cookies.AllKeys.Contains(CookieHelper.COOKIE_TRACKING_NAME) ? context.Response.Cookies[CookieHelper.COOKIE_TRACKING_NAME] : null;
            Assert.Equal(cookie, set?.Value);
            // When no cookie is set, the visitor key stays the one the request carried; in the
            // third case the same key is already present, so set is null and the key is unchanged.
            Assert.Equal(cookie ?? visitorKey, CookieHelper.GetCurrentVisitorKey());
            if (set != null)
                Assert.Equal(domain, set.Domain);
        }

        /// <summary>Renders the mailing pages at the site's address, as the CMS 11 site's template page does.</summary>
        private sealed class PageServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly IContentRepository _repository;

            public PageServer(IContentRepository repository, bool start = true)
            {
                _repository = repository;
                // Binding to port 0 lets the system pick a free port, which is freed again for
                // HttpListener once the URL is known.
                var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                port.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
                port.Stop();
                // Every link built from the site URL now points at this server; the test class
                // restores the old value in Dispose.
                SiteDefinition.Current.SiteUrl = new Uri(Url);
                if (start)
                    Start();
            }

            public string Url { get; }

            public PageServer Start()
            {
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // A background thread, so a GetContext call that is still blocked does not keep
                // the process alive.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // Blocks until a request arrives; once Dispose closes the listener it
                            // throws, and the catch below ends the thread.
                            var context = _listener.GetContext();
                            // The page is found by the id query value, and its body is wrapped in
                            // a minimal HTML document.
                            var page = _repository.Get<SilverpopMailingPageBase>(new ContentReference(int.Parse(context.Request.QueryString["id"])));
                            var html = Encoding.UTF8.GetBytes("<html><body>" + page.HTMLBody + "</body></html>");
                            context.Response.OutputStream.Write(html, 0, html.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { } // closed
                }) { IsBackground = true }.Start();
                return this;
            }

            public void Dispose() => _listener.Close();
        }
    }
}
