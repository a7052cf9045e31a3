// The CMS's part of the jobs, done as plainly as the CMS would: sign-in, the shell menu, starting a scheduled job,
// evaluating a visitor group of one criterion for the current visitor, rendering a page with the registered client
// resources, and taking a form post into IMarketingConnectorManager.SaveEntity as the Forms add-on does.
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.DataClasses;
using EPiServer.Framework.Initialization;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Navigation;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace CmsSite
{
    public class CmsController : Controller
    {
        private readonly InitializationEngine _engine;
        private readonly IServiceProvider _services;

        public CmsController(InitializationEngine engine, IServiceProvider services)
        {
            _engine = engine;
            _services = services;
        }

        /// <summary>A page of the site, with the client resources the add-ons register in its header.</summary>
        public IActionResult Index()
        {
            var head = ClientResourcesHtml();
            return Html($"<html><head><title>CMS site</title>{head}</head><body><h1>CMS site</h1>" +
                "<p><a href=\"/cms/login\">Sign in as administrator</a> | <a href=\"/cms/menu\">Add-ons menu</a></p></body></html>");
        }

        public async Task<IActionResult> Login(string returnUrl = "/cms/menu")
        {
            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "admin"), new Claim(ClaimTypes.Role, "Administrators") },
                CookieAuthenticationDefaults.AuthenticationScheme);
            await HttpContext.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme, new ClaimsPrincipal(identity));
            return LocalRedirect(returnUrl);
        }

        /// <summary>The shell menu the [MenuProvider] classes give.</summary>
        [Authorize(Policy = "episerver:cmsadmin")]
        public IActionResult Menu()
        {
            var items = _engine.Types.Where(t => t.IsDefined(typeof(MenuProviderAttribute), false))
                .SelectMany(t => ((IMenuProvider)ActivatorUtilities.CreateInstance(_services, t)).GetMenuItems())
                .Where(i => i.IsAvailable(HttpContext))
                .OrderBy(i => i.SortIndex);
            var html = new StringBuilder("<html><body><h1>Menu</h1><ul>");
            foreach (var item in items)
                html.Append(item.Url == null
                    ? $"<li>{Encode(item.Text)} ({Encode(item.Path)})</li>"
                    : $"<li><a href=\"{Encode(item.Url)}\">{Encode(item.Text)}</a> ({Encode(item.Path)})</li>");
            return Html(html.Append("</ul></body></html>").ToString());
        }

        /// <summary>
        /// The antiforgery token the CMS's shell hands its scripts (the cookie is set too); the add-ons' form controllers
        /// want it in the RequestVerificationToken header, on GET as well.
        /// </summary>
        [Authorize(Policy = "episerver:cmsadmin")]
        public IActionResult Token() => Content(_services.GetRequiredService<Microsoft.AspNetCore.Antiforgery.IAntiforgery>().GetAndStoreTokens(HttpContext).RequestToken);

        /// <summary>Starts a scheduled job by its name, as "Start Manually" does.</summary>
        [HttpPost, Authorize(Policy = "episerver:cmsadmin")]
        public IActionResult RunJob(string name) => Content(_services.GetInstance<ScheduledJobExecutor>().Run(name));

        /// <summary>
        /// Evaluates, for the current visitor, a visitor group made of one criterion (its type name) whose model
        /// properties are given in the query string.
        /// </summary>
        public IActionResult VisitorGroup(string criterion)
        {
            var criterionType = _engine.Types.Single(t => t.FullName == criterion);
            var model = (ICriterionModel)Activator.CreateInstance(CriterionModelType(criterionType));
            foreach (var property in model.GetType().GetProperties().Where(p => p.CanWrite && Request.Query.ContainsKey(p.Name)))
            {
                var value = Request.Query[property.Name].ToString();
                property.SetValue(model, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value) : Convert.ChangeType(value, property.PropertyType));
            }
            var instance = (ICriterion)ActivatorUtilities.CreateInstance(_services, criterionType);
            instance.Initialize(model);
            var match = (bool)criterionType.GetMethod("IsMatch", new[] { typeof(System.Security.Principal.IPrincipal), typeof(Microsoft.AspNetCore.Http.HttpContext) })
                .Invoke(instance, new object[] { User, HttpContext });
            return Content(match ? "match" : "no match");
        }

        /// <summary>The criterion's editor: its model's properties and the items their selection factories offer.</summary>
        [Authorize(Policy = "episerver:cmsadmin")]
        public IActionResult Criterion(string criterion)
        {
            var criterionType = _engine.Types.Single(t => t.FullName == criterion);
            var attribute = criterionType.GetCustomAttribute<VisitorGroupCriterionAttribute>();
            var properties = CriterionModelType(criterionType).GetProperties().Select(p => new
            {
                p.Name,
                Options = p.GetCustomAttribute<CriterionPropertyEditorAttribute>()?.SelectionFactoryType is Type factory
                    ? ((ISelectionFactory)ActivatorUtilities.CreateInstance(_services, factory)).GetSelectListItems(p.PropertyType).Select(i => new { i.Text, i.Value })
                    : null
            });
            return Json(new { attribute?.DisplayName, attribute?.ScriptUrl, Properties = properties });
        }

        /// <summary>
        /// A form post as the Forms add-on hands it on: connector ("connectorId:instanceId"), data source id,
        /// optional submission target id, and the fields as "field.Name" form values.
        /// </summary>
        [HttpPost]
        public IActionResult Form(string connector, long dataSource, long? target)
        {
            var manager = _services.GetInstance<IMarketingConnectorManager>();
            var ids = connector.Split(':');
            var instance = manager.GetActiveConnectors().Single(c => c.Id.ToString() == ids[0] && c.InstanceId.ToString() == ids[1]);
            var source = manager.GetDataSources(instance).Single(d => d.Id == dataSource);
            var criteria = new SaveEntityCriteria
            {
                Datasource = source,
                SubmissionTarget = target.HasValue ? manager.GetSubmissionTargets(instance, dataSource).Single(t => t.Id == target) : null
            };
            var fields = Request.Form.Keys.Where(k => k.StartsWith("field.")).ToDictionary(k => k.Substring(6), k => Request.Form[k].ToString());
            var id = manager.SaveEntity(instance, criteria, fields);
            return string.IsNullOrEmpty(id) ? (IActionResult)BadRequest("not saved") : Content(id);
        }

        private static Type CriterionModelType(Type criterionType)
        {
            for (var type = criterionType; type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(CriterionBase<>))
                    return type.GetGenericArguments()[0];
            throw new ArgumentException(criterionType + " is no criterion");
        }

        private string ClientResourcesHtml() => EPiServer.Framework.Web.Resources.ClientResources.RenderRequiredResources("Header");

        private static string Encode(string text) => WebUtility.HtmlEncode(text);

        private ContentResult Html(string html) => Content(html, "text/html; charset=utf-8");
    }
}
