// Stand-in for Episerver CMS 11: WebForms admin pages and plug-ins (EPiServer.Shell.WebForms, EPiServer.PlugIn),
// access checks (EPiServer.Security, EPiServer.Core), events (EPiServer.Events*) and the site definition (EPiServer.Web).
using System;
using System.Collections.Concurrent;
using System.Security.Principal;
using System.Web;
using EPiServer.Framework.Localization;

namespace EPiServer.Shell.WebForms
{
    public class WebFormsBase : System.Web.UI.Page
    {
        protected virtual string Translate(string key) => LocalizationService.Current.GetString(key);
    }
}

namespace EPiServer.PlugIn
{
    public enum PlugInArea { None, AdminMenu, AdminConfigMenu, ActionWindow, EditPanel, SidSettingsArea, ReportMenu, InpageEditDynamicContentBundle }

    [AttributeUsage(AttributeTargets.Class)]
    public class GuiPlugInAttribute : Attribute
    {
        public PlugInArea Area { get; set; }
        public string DisplayName { get; set; }
        public string LanguagePath { get; set; }
        public string UrlFromModuleFolder { get; set; }
    }
}

namespace EPiServer.Security
{
    public static class PrincipalInfo
    {
        /// <summary>The site signs its administrator in with the role Administrators.</summary>
        public static IPrincipal CurrentPrincipal => HttpContext.Current?.User ?? System.Threading.Thread.CurrentPrincipal;

        /// <summary>
        /// The role names are fixed here, unlike the CMS, which maps admin access through its
        /// configured virtual roles.
        /// </summary>
        public static bool HasAdminAccess => CurrentPrincipal != null && (CurrentPrincipal.IsInRole("Administrators") || CurrentPrincipal.IsInRole("WebAdmins"));
    }
}

namespace EPiServer.Core
{
    public class AccessDeniedException : Exception
    {
        public AccessDeniedException() : base("Access denied") { }
    }
}

namespace EPiServer.Events
{
    public class EventNotificationEventArgs : EventArgs
    {
        public EventNotificationEventArgs(object param) { Param = param; }

        public object Param { get; }
    }

    public delegate void EventNotificationHandler(object sender, EventNotificationEventArgs e);
}

namespace EPiServer.Events.Clients
{
    /// <summary>A remote event; with one server, raising it notifies the handlers of this process.</summary>
    public class Event
    {
        private static readonly ConcurrentDictionary<Guid, Event> Events = new ConcurrentDictionary<Guid, Event>();

        public event EPiServer.Events.EventNotificationHandler Raised;

        public static Event Get(Guid eventId) => Events.GetOrAdd(eventId, id => new Event());

        /// <summary>
        /// The raiserId is dropped here, so handlers cannot tell who raised the event, unlike the
        /// CMS, which passes it on in the event arguments.
        /// </summary>
        public void Raise(Guid raiserId, object param) => Raised?.Invoke(this, new EPiServer.Events.EventNotificationEventArgs(param));
    }
}

namespace EPiServer.Web
{
    public class SiteDefinition
    {
        /// <summary>
        /// This stub keeps one fixed site, unlike the CMS, which picks the current site definition
        /// that matches the request's host.
        /// </summary>
        public static SiteDefinition Current { get; set; } = new SiteDefinition { Id = Guid.Empty, SiteUrl = new Uri("http://127.0.0.1/") };

        public Guid Id { get; set; }
        public Uri SiteUrl { get; set; }
    }
}
