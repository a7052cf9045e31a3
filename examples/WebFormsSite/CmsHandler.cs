// The CMS's part of the jobs, done as plainly as the CMS would (/cms/{action}): sign-in, the admin menu of the [GuiPlugIn]
// pages, starting a scheduled job, evaluating a visitor group of one criterion for the current visitor (and the criterion's
// editor), a page holding the personalization dynamic content, an XForm post, and creating and publishing a mailing page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Routing;
using System.Web.Security;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.DynamicContent;
using EPiServer.Framework.Localization;
using EPiServer.Personalization.VisitorGroups;
using EPiServer.PlugIn;
using EPiServer.Scheduler;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using EPiServer.Shell.ObjectEditing.EditorDescriptors;
using EPiServer.Validation;
using EPiServer.XForms;

namespace WebFormsSite
{
    /// <summary>
    /// One instance acts as both route handler and HTTP handler: GetHttpHandler returns the
    /// instance itself, and since it keeps no per-request fields, IsReusable lets ASP.NET serve
    /// many requests with it. DynamicContentState is static, so every visitor sees the same saved
    /// settings.
    /// </summary>
    public class CmsHandler : IRouteHandler, IHttpHandler
    {
        /// <summary>The settings of the page's personalization dynamic content, as the editor saved them (one page on this site).</summary>
        public static string DynamicContentState { get; set; }

        public bool IsReusable => true;

        public IHttpHandler GetHttpHandler(RequestContext requestContext) => this;

        public void ProcessRequest(HttpContext context)
        {
            // The action comes from the route data and is lower-cased, so /cms/RunJob and
            // /cms/runjob reach the same branch.
            var action = ((string)context.Request.RequestContext.RouteData.Values["action"]).ToLowerInvariant();
            var request = context.Request;
            // The login, page, visitorgroup and form actions come before the admin check, so they
            // answer anonymous requests; the actions in the switch below require admin access.
            if (action == "login")
            {
                FormsAuthentication.SetAuthCookie("admin", false);
                // Redirect with false does not end the response, hence the return that follows.
                context.Response.Redirect(request.QueryString["returnUrl"] ?? "/cms/menu", false);
                return;
            }
            if (action == "page")
            {
                Html(context, "Page", RenderDynamicContent());
                return;
            }
            if (action == "visitorgroup")
            {
                // The criterion is created by its parameterless constructor and initialized with a
                // model whose properties are filled from query values of the same name.
                var criterion = (ICriterion)Activator.CreateInstance(Type(request.QueryString["criterion"]));
                criterion.Initialize(Model(criterion.GetType(), request.QueryString));
                // IsMatch is looked up by its (IPrincipal, HttpContextBase) signature, so the live
                // HttpContext is wrapped in HttpContextWrapper to fit it.
                var match = (bool)criterion.GetType().GetMethod("IsMatch", new[] { typeof(IPrincipal), typeof(HttpContextBase) })
                    .Invoke(criterion, new object[] { context.User, new HttpContextWrapper(context) });
                context.Response.Write(match ? "match" : "no match");
                return;
            }
            if (action == "form" && request.HttpMethod == "POST")
            {
                // the XForms control posts the form's fields; the form's CustomUrl holds its marketing automation list setting
                var form = new XForm { FormName = request.Form["formName"], CustomUrl = request.Form["customUrl"] };
                // Only fields named "field.X" are passed on, with the six-character prefix cut
                // off: "field.Email" becomes "Email".
                var data = form.SubmitPostedData(request.Form.AllKeys.Where(k => k.StartsWith("field.")).Select(k => new System.Collections.Generic.KeyValuePair<string, string>(k.Substring(6), request.Form[k])));
                // The submitted XML is HTML-encoded so the page shows it as text.
                context.Response.Write(HttpUtility.HtmlEncode(data.Data.OuterXml));
                return;
            }
            if (!PrincipalInfo.HasAdminAccess)
            {
                // The raw URL goes in returnUrl, so the login action sends the administrator back
                // to the page first asked for.
                context.Response.Redirect("/cms/login?returnUrl=" + HttpUtility.UrlEncode(request.RawUrl), false);
                return;
            }
            switch (action)
            {
                case "menu":
                    Html(context, "Admin", Menu());
                    break;
                case "runjob":
                    context.Response.Write(HttpUtility.HtmlEncode(Global.Services.GetInstance<ScheduledJobExecutor>().Run(request.QueryString["name"])));
                    break;
                case "criterion":
                    Html(context, "Criterion", Criterion(Type(request.QueryString["criterion"])));
                    break;
                case "mailingpage":
                    Html(context, "Mailing page", MailingPage(request));
                    break;
                default:
                    // Any other action answers 404.
                    context.Response.StatusCode = 404;
                    break;
            }
        }

        /// <summary>The admin menu: the [GuiPlugIn] pages of the add-ons, at their module folder's URL, and the site's own pages.</summary>
        private static string Menu()
        {
            var html = new StringBuilder("<ul>");
            foreach (var type in Global.Engine.Types)
            {
                var plugIn = type.GetCustomAttribute<GuiPlugInAttribute>();
                // Only plug-ins placed in the admin menu or the admin config menu are listed.
                if (plugIn == null || (plugIn.Area != PlugInArea.AdminMenu && plugIn.Area != PlugInArea.AdminConfigMenu))
                    continue;
                // Without a display name, the text is localized from the plug-in's language path
                // plus "/displayname".
                var name = plugIn.DisplayName ?? LocalizationService.Current.GetString(plugIn.LanguagePath + "/displayname");
                html.AppendFormat("<li><a href=\"{0}\">{1}</a></li>", Paths.ToResource(type, plugIn.UrlFromModuleFolder), HttpUtility.HtmlEncode(name));
            }
            // The dynamic content links appear only when some loaded type carries
            // DynamicContentPlugInAttribute.
            if (Global.Engine.Types.Any(t => t.IsDefined(typeof(DynamicContentPlugInAttribute), false)))
                html.Append("<li><a href=\"/DynamicContent.aspx\">Personalization dynamic content</a> (<a href=\"/cms/page\">page</a>)</li>");
            return html.Append("<li><a href=\"/cms/mailingpage\">Mailing page</a></li></ul>").ToString();
        }

        /// <summary>The criterion's editor: its model's properties and the items their selection factories offer.</summary>
        private static string Criterion(Type criterionType)
        {
            var html = new StringBuilder("<dl>");
            // Id is left out, and each remaining writable property gets a term, followed by its
            // factory's items when it has a factory.
            foreach (var property in ModelType(criterionType).GetProperties().Where(p => p.CanWrite && p.Name != "Id"))
            {
                html.AppendFormat("<dt>{0}</dt>", property.Name);
                // The selection factory comes from the property's DojoWidgetAttribute; it is built
                // by its parameterless constructor and asked for items of the property's type.
                var factory = property.GetCustomAttribute<DojoWidgetAttribute>()?.SelectionFactoryType;
                if (factory != null)
                    foreach (var item in ((ISelectionFactory)Activator.CreateInstance(factory)).GetSelectListItems(property.PropertyType))
                        html.AppendFormat("<dd>{0} = {1}</dd>", HttpUtility.HtmlEncode(item.Text), HttpUtility.HtmlEncode(item.Value));
            }
            return html.Append("</dl>").ToString();
        }

        /// <summary>The page's text with its personalization dynamic content rendered for the current visitor.</summary>
        private static string RenderDynamicContent()
        {
            // Only the first type carrying DynamicContentPlugInAttribute is rendered; with none,
            // the page body stays empty.
            var type = Global.Engine.Types.FirstOrDefault(t => t.IsDefined(typeof(DynamicContentPlugInAttribute), false));
            if (type == null)
                return string.Empty;
            var content = (DynamicContentBase)Activator.CreateInstance(type);
            // State is the value last stored in the static property, so the rendering reflects the
            // editor's most recent save.
            content.State = DynamicContentState;
            var writer = new System.IO.StringWriter();
            ((IDynamicContentView)content).Render(writer);
            return "<div class=\"dynamiccontent\">" + writer + "</div>";
        }

        /// <summary>Creates a mailing page of the given type with the posted properties and saves it, published when asked.</summary>
        private static string MailingPage(HttpRequest request)
        {
            // The form is built first because it is returned alone on GET and again below a
            // validation error.
            var form = "<form method=\"post\">Type <input name=\"type\"/> Id <input name=\"id\"/> Name <input name=\"Name\"/> Subject <input name=\"Subject\"/>" + SelectionEditors() + " " +
                "<textarea name=\"HTMLBody\"></textarea> <input type=\"submit\" name=\"save\" value=\"Save\"/> <input type=\"submit\" name=\"publish\" value=\"Publish\"/></form>";
            if (request.HttpMethod != "POST")
                return form;
            var repository = Global.Services.GetInstance<IContentRepository>();
            // An empty id creates a new page of the named type by calling the generic GetDefault
            // through reflection, with the empty reference as parent; otherwise the stored page is
            // loaded and a writable clone of it is edited.
            var page = string.IsNullOrEmpty(request.Form["id"])
                ? (PageData)typeof(IContentRepository).GetMethod("GetDefault").MakeGenericMethod(Type(request.Form["type"])).Invoke(repository, new object[] { ContentReference.EmptyReference })
                : repository.Get<PageData>(new ContentReference(int.Parse(request.Form["id"]))).CreateWritableClone();
            // Only properties with a non-empty posted value are set, so blank inputs leave the
            // page's current or default values.
            var posted = page.GetType().GetProperties().Where(p => p.CanWrite && !string.IsNullOrEmpty(request.Form[p.Name])).ToList();
            foreach (var property in posted)
                property.SetValue(page, Convert(request.Form[property.Name], property.PropertyType));
            // a page published as it was saved is not modified; one whose properties were posted is
            page.IsModified = posted.Any();
            try
            {
                // Pressing Publish posts that button's name, which selects SaveAction.Publish; the
                // Save button gives a plain save.
                var link = repository.Save(page, request.Form["publish"] != null ? SaveAction.Publish : SaveAction.Save, AccessLevel.NoAccess);
                // The page is read back by the returned link, so the status and values shown are
                // the stored ones.
                var saved = repository.Get<PageData>(link);
                return string.Format("<p id=\"saved\">Page {0} saved ({1})</p><dl>{2}</dl>", link, saved.Status,
                    string.Concat(saved.GetType().GetProperties().Select(p => string.Format("<dt>{0}</dt><dd>{1}</dd>", p.Name, HttpUtility.HtmlEncode(p.GetValue(saved))))));
            }
            catch (ValidationException e)
            {
                // The validation message is shown above a fresh form, so the entry starts again
                // from empty inputs.
                return "<p id=\"error\">" + HttpUtility.HtmlEncode(e.Message) + "</p>" + form;
            }
        }

        /// <summary>
        /// A drop-down for each property of the page types whose UI hint has a registered editor descriptor with a selection
        /// factory, offering that factory's items, as the CMS's edit mode does.
        /// </summary>
        private static string SelectionEditors()
        {
            var html = new StringBuilder();
            // Page types come from the loaded add-ons and from this assembly. DeclaredOnly skips
            // inherited properties, and grouping by name keeps one property per name, the first
            // one found.
            foreach (var property in Global.Engine.Types.Concat(typeof(CmsHandler).Assembly.GetTypes()).Where(t => typeof(PageData).IsAssignableFrom(t))
                .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)).GroupBy(p => p.Name).Select(p => p.First()))
            {
                var hint = property.GetCustomAttribute<System.ComponentModel.DataAnnotations.UIHintAttribute>()?.UIHint;
                // An editor descriptor is used only when its registration names both the same UI
                // hint and the property's type.
                var descriptor = hint == null ? null : Global.Engine.Types.FirstOrDefault(t => t.GetCustomAttributes<EditorDescriptorRegistrationAttribute>().Any(a => a.UIHint == hint && a.TargetType == property.PropertyType));
                if (descriptor == null)
                    continue;
                var metadata = new EPiServer.Shell.ObjectEditing.ExtendedMetadata();
                ((EditorDescriptor)Activator.CreateInstance(descriptor)).ModifyMetadata(metadata, property.GetCustomAttributes());
                // Choices are read from the "selections" entry of the editor configuration that
                // ModifyMetadata filled; without that entry no drop-down is written.
                if (metadata.EditorConfiguration.TryGetValue("selections", out var selections))
                    html.AppendFormat(" {0} <select name=\"{0}\">{1}</select>", property.Name, string.Concat(((IEnumerable<EPiServer.Shell.ObjectEditing.ISelectItem>)selections).Select(i =>
                        string.Format("<option value=\"{0}\">{1}</option>", HttpUtility.HtmlAttributeEncode(i.Value?.ToString()), HttpUtility.HtmlEncode(i.Text)))));
            }
            return html.ToString();
        }

        private static ICriterionModel Model(Type criterionType, System.Collections.Specialized.NameValueCollection values)
        {
            var model = (ICriterionModel)Activator.CreateInstance(ModelType(criterionType));
            // Only properties named in the query string are set; the rest keep the model's
            // defaults.
            foreach (var property in model.GetType().GetProperties().Where(p => p.CanWrite && values[p.Name] != null))
                property.SetValue(model, Convert(values[property.Name], property.PropertyType));
            return model;
        }

        private static Type ModelType(Type criterionType)
        {
            // Walks up the base types until it reaches CriterionBase<T> and returns T, the
            // criterion's model type; a type with no such base throws.
            for (var type = criterionType; type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(CriterionBase<>))
                    return type.GetGenericArguments()[0];
            throw new ArgumentException(criterionType + " is no criterion");
        }

        /// <summary>
        /// Enums parse by name, case-sensitively. Booleans are true only for "true" or "on", the
        /// value a checked checkbox posts, so "True" gives false. Other types go through
        /// Convert.ChangeType, which uses the current culture.
        /// </summary>
        private static object Convert(string value, Type type) =>
            type.IsEnum ? Enum.Parse(type, value)
            : type == typeof(XhtmlString) ? new XhtmlString(value)
            : type == typeof(bool) ? value == "true" || value == "on"
            : System.Convert.ChangeType(value, type);

        /// <summary>
        /// Searches the engine's types first, then this assembly's, by full name, and throws an
        /// exception naming the type when none matches.
        /// </summary>
        private static Type Type(string name) =>
            Global.Engine.Types.Concat(typeof(CmsHandler).Assembly.GetTypes()).FirstOrDefault(t => t.FullName == name) ?? throw new ArgumentException("No type " + name);

        private static void Html(HttpContext context, string title, string body)
        {
            context.Response.ContentType = "text/html";
            // Title and body are written as they are, so callers encode any text they put in them.
            context.Response.Write("<!DOCTYPE html><html><head><title>" + title + "</title></head><body><h1>" + title + "</h1>" + body + "</body></html>");
        }
    }
}
