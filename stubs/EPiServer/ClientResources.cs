// Stand-in for Episerver CMS: client resources (EPiServer.Framework.Web.Resources) and the UI path check (EPiServer.Web.UIPathResolver).
// A page asks ClientResources.RenderRequiredResources(area): every [ClientResourceRegistrator] class of the loaded add-ons
// is built from the container and registers its resources for the request, and those of the area are rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Framework.Web.Resources
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ClientResourceRegistratorAttribute : Attribute { }

    public interface IClientResourceRegistrator
    {
        void RegisterResources(IRequiredClientResourceList requiredResources);
    }

    public interface IRequiredClientResourceList
    {
        ClientResourceSettings RequireHtmlInline(string inlineContent, string name);
    }

    /// <summary>One required resource: its inline HTML and the page area it is rendered in.</summary>
    public class ClientResourceSettings
    {
        public string InlineContent { get; set; }
        public string Area { get; set; }

        public ClientResourceSettings AtHeader()
        {
            Area = "Header";
            return this;
        }
    }

    public class RequiredClientResourceList : IRequiredClientResourceList
    {
        public IList<ClientResourceSettings> Resources { get; } = new List<ClientResourceSettings>();

        public ClientResourceSettings RequireHtmlInline(string inlineContent, string name)
        {
            var resource = new ClientResourceSettings { InlineContent = inlineContent };
            Resources.Add(resource);
            return resource;
        }
    }

    public static class ClientResources
    {
        /// <summary>Runs the registrators of the loaded add-ons for the current request and renders the resources required in the area.</summary>
        public static string RenderRequiredResources(string area)
        {
            var list = new RequiredClientResourceList();
            foreach (var type in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "EPiServer"))
                .SelectMany(InitializationEngine.GetLoadableTypes)
                .Where(t => t.IsDefined(typeof(ClientResourceRegistratorAttribute), false) && typeof(IClientResourceRegistrator).IsAssignableFrom(t) && !t.IsAbstract))
                ((IClientResourceRegistrator)ActivatorUtilities.CreateInstance(ServiceLocator.Current, type)).RegisterResources(list);
            return string.Join(Environment.NewLine, list.Resources.Where(r => string.Equals(r.Area, area, StringComparison.OrdinalIgnoreCase)).Select(r => r.InlineContent));
        }
    }
}

namespace EPiServer.Web
{
    /// <summary>Tells the CMS's own UI and system paths (under the protected root, or /util/) from site pages.</summary>
    public class UIPathResolver
    {
        public static UIPathResolver Instance { get; } = new UIPathResolver();

        public virtual bool IsSystemPath(string virtualPath)
        {
            var path = Uri.TryCreate(virtualPath, UriKind.Absolute, out var uri) ? uri.AbsolutePath : virtualPath ?? "";
            return path.StartsWith(EPiServer.Shell.Paths.ProtectedRootPath, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith("/util/", StringComparison.OrdinalIgnoreCase);
        }
    }
}
