// Stand-in for Episerver CMS: the shell (EPiServer.Shell*): module paths, menus, protected modules, JSON results.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace EPiServer.Shell
{
    public static class Paths
    {
        /// <summary>
        /// This stub fixes the protected root as a constant, unlike the CMS, where it comes from
        /// the site's configuration and /EPiServer/ is only the usual default.
        /// </summary>
        public const string ProtectedRootPath = "/EPiServer/";

        /// <summary>The URL of a resource in the shell module that the type's assembly is.</summary>
        public static string ToResource(Type typeInModule, string moduleRelativeResourcePath) =>
            ToResource(typeInModule.Assembly.GetName().Name, moduleRelativeResourcePath);

        public static string ToClientResource(Type typeInModule, string moduleRelativeResourcePath) =>
            ToResource(typeInModule, "ClientResources/" + (moduleRelativeResourcePath ?? "").TrimStart('/'));

        public static string ToResource(string moduleName, string moduleRelativeResourcePath) =>
            ProtectedRootPath + moduleName + "/" + (moduleRelativeResourcePath ?? "").TrimStart('/');
    }

    public static class Validate
    {
        public static void RequiredParameter(string parameterName, object value)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
        }
    }
}

namespace EPiServer.Shell.Modules
{
    public class ModuleDetails
    {
        public string Name { get; set; }
    }

    public class ProtectedModuleOptions
    {
        public IList<ModuleDetails> Items { get; } = new List<ModuleDetails>();
    }
}

namespace EPiServer.Shell.Navigation
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MenuProviderAttribute : Attribute { }

    public interface IMenuProvider
    {
        IEnumerable<MenuItem> GetMenuItems();
    }

    public enum MenuItemAlignment { Left, Right }

    public abstract class MenuItem
    {
        protected MenuItem(string text, string path, string url)
        {
            Text = text;
            Path = path;
            Url = url;
        }

        public string Text { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
        public int SortIndex { get; set; }
        public MenuItemAlignment Alignment { get; set; }
        public Func<HttpContext, bool> IsAvailable { get; set; } = context => true;
        public string AuthorizationPolicy { get; set; }

        public virtual bool IsSelected(HttpContext requestContext) =>
            Url != null && requestContext.Request.Path.Value.StartsWith(Url, StringComparison.OrdinalIgnoreCase);
    }

    public class SectionMenuItem : MenuItem
    {
        public SectionMenuItem(string text, string path) : base(text, path, null) { }
    }

    public class UrlMenuItem : MenuItem
    {
        public UrlMenuItem(string text, string path, string url) : base(text, path, url) { }
    }
}

namespace EPiServer.Shell.Web.Mvc
{
    public class JsonDataResult : JsonResult
    {
        public JsonDataResult(object data) : base(data) { }
    }
}
