// Stand-in for Episerver CMS (11 and 12): the content API the add-ons call (EPiServer.Core, EPiServer.DataAccess,
// EPiServer.DataAbstraction, EPiServer.DataAnnotations, EPiServer.Framework.DataAnnotations, EPiServer.Validation,
// EPiServer.Shell.ObjectEditing(.EditorDescriptors), EPiServer.Shell.Modules module table, EPiServer.Web(.Routing, .Hosting),
// EPiServer.Framework.Configuration, EPiServer.UriSupport, the WebForms TemplatePage<T>).
// Content is kept in memory: saving through IContentRepository runs the IValidate<T> validators and raises the content
// events (created, publishing/published) as the CMS does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Hosting;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Validation;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Core
{
    public class ContentReference : IEquatable<ContentReference>
    {
        public static readonly ContentReference EmptyReference = new ContentReference(0);

        public ContentReference(int id) { ID = id; }

        public int ID { get; }

        public static bool IsNullOrEmpty(ContentReference reference) => reference == null || reference.ID == 0;

        public bool Equals(ContentReference other) => other != null && other.ID == ID;

        public override bool Equals(object obj) => Equals(obj as ContentReference);

        public override int GetHashCode() => ID;

        public override string ToString() => ID.ToString(CultureInfo.InvariantCulture);
    }

    public enum VersionStatus { NotCreated, Rejected, CheckedOut, CheckedIn, PreviouslyPublished, Published, DelayedPublish, AwaitingApproval }

    public interface IContentData { }

    public interface IContent : IContentData
    {
        ContentReference ContentLink { get; set; }
        string Name { get; set; }
    }

    public interface ILocalizable
    {
        CultureInfo Language { get; }
    }

    /// <summary>A page; its properties are plain properties, a writable clone is a member-wise copy.</summary>
    public class PageData : IContent, ILocalizable
    {
        public ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;
        public string Name { get; set; }
        public string PageName { get => Name; set => Name = value; }
        public CultureInfo Language { get; set; } = CultureInfo.GetCultureInfo("en");
        public VersionStatus Status { get; set; }

        /// <summary>Whether the page's properties changed since it was loaded: true for a copy of a published page, false for a saved
        /// version that is then published as it is. The stand-in's properties are plain, so whoever changes one says so.</summary>
        public bool IsModified { get; set; }

        public virtual void SetDefaultValues(ContentType contentType) { }

        public virtual PageData CreateWritableClone() => (PageData)MemberwiseClone();
    }

    public class XhtmlString
    {
        private readonly string _html;

        public XhtmlString(string html) { _html = html ?? string.Empty; }

        public string ToHtmlString() => _html;

        public override string ToString() => _html;
    }

    public abstract class PropertyData { }
    public class PropertyNumber : PropertyData { }
    public class PropertyString : PropertyData { }
    public class PropertyLongString : PropertyData { }

    public class ContentEventArgs : EventArgs
    {
        public ContentEventArgs(IContent content)
        {
            Content = content;
            ContentLink = content.ContentLink;
        }

        public IContent Content { get; set; }
        public ContentReference ContentLink { get; }
    }

    public interface IContentEvents
    {
        event EventHandler<ContentEventArgs> CreatedContent;
        event EventHandler<ContentEventArgs> PublishingContent;
        event EventHandler<ContentEventArgs> PublishedContent;
    }

    public class ContentEvents : IContentEvents
    {
        public event EventHandler<ContentEventArgs> CreatedContent;
        public event EventHandler<ContentEventArgs> PublishingContent;
        public event EventHandler<ContentEventArgs> PublishedContent;

        internal void Raise(string name, ContentEventArgs args)
        {
            var handler = (EventHandler<ContentEventArgs>)GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
            handler?.Invoke(this, args);
        }
    }
}

namespace EPiServer.DataAccess
{
    [Flags]
    public enum SaveAction { Default = 0, Save = 1, CheckIn = 2, Publish = 3, Reject = 4, Schedule = 5, CheckOut = 7, ActionMask = 0xF, ForceNewVersion = 0x80, ForceCurrentVersion = 0x100, SkipValidation = 0x200 }
}

namespace EPiServer.Security
{
    [Flags]
    public enum AccessLevel { NoAccess = 0, Read = 1, Create = 2, Edit = 4, Delete = 8, Publish = 16, Administer = 32, FullAccess = 63 }
}

namespace EPiServer
{
    public interface IContentLoader
    {
        T Get<T>(ContentReference contentLink) where T : IContentData;
        T Get<T>(ContentReference contentLink, CultureInfo language) where T : IContentData;
    }

    public interface IContentRepository : IContentLoader
    {
        T GetDefault<T>(ContentReference parentLink) where T : IContentData;
        ContentReference Save(IContent content, SaveAction action, AccessLevel access);
    }

    /// <summary>Keeps the content in memory; a save validates, stores a copy and raises the content events.</summary>
    public class InMemoryContentRepository : IContentRepository
    {
        private readonly ConcurrentDictionary<int, IContent> _contents = new ConcurrentDictionary<int, IContent>();
        private readonly ContentEvents _events;
        private readonly IContentTypeRepository _contentTypes;
        private readonly IValidationService _validation;
        private int _lastId;

        public InMemoryContentRepository(IContentEvents events, IContentTypeRepository contentTypes, IValidationService validation)
        {
            _events = (ContentEvents)events;
            _contentTypes = contentTypes;
            _validation = validation;
        }

        /// <summary>
        /// A missing id throws KeyNotFoundException here, where the CMS throws its
        /// ContentNotFoundException.
        /// </summary>
        public T Get<T>(ContentReference contentLink) where T : IContentData =>
            _contents.TryGetValue(contentLink.ID, out var content) ? (T)content : throw new KeyNotFoundException("No content " + contentLink);

        /// <summary>The stand-in keeps one language version of a content: the one saved last.</summary>
        public T Get<T>(ContentReference contentLink, CultureInfo language) where T : IContentData => Get<T>(contentLink);

        public T GetDefault<T>(ContentReference parentLink) where T : IContentData
        {
            var content = Activator.CreateInstance<T>();
            if (content is PageData page)
            {
                page.Status = VersionStatus.NotCreated;
                page.SetDefaultValues(_contentTypes.Load(typeof(T)));
            }
            return content;
        }

        /// <summary>
        /// The access argument is ignored, so no save is refused for rights, unlike the CMS, which
        /// checks the current user's access level before saving.
        /// </summary>
        public ContentReference Save(IContent content, SaveAction action, AccessLevel access)
        {
            var isNew = ContentReference.IsNullOrEmpty(content.ContentLink);
            var step = action & SaveAction.ActionMask;
            if (content is PageData versionable && (action & SaveAction.ForceCurrentVersion) == 0)
                versionable.Status = step == SaveAction.Publish ? VersionStatus.Published : step == SaveAction.CheckIn ? VersionStatus.CheckedIn : VersionStatus.CheckedOut;
            if ((action & SaveAction.SkipValidation) == 0)
            {
                var errors = _validation.Validate(content).Where(e => e.Severity == ValidationErrorSeverity.Error).ToList();
                if (errors.Any())
                    throw new ValidationException(string.Join(Environment.NewLine, errors.Select(e => e.ErrorMessage)));
            }
            if (isNew)
                content.ContentLink = new ContentReference(System.Threading.Interlocked.Increment(ref _lastId));
            var args = new ContentEventArgs(content);
            // Only PublishingContent, CreatedContent and PublishedContent are raised, and a
            // handler cannot cancel the publish, whereas the CMS also raises its saving, saved and
            // creating events and lets a publishing handler cancel.
            if (step == SaveAction.Publish)
                _events.Raise(nameof(IContentEvents.PublishingContent), args);
            var stored = content is PageData page ? page.CreateWritableClone() : content;
            // The stored object is what Get returns, writable and shared by every caller, whereas
            // the CMS hands out read-only instances that must be cloned before a change.
            _contents[content.ContentLink.ID] = stored;
            args.Content = stored;
            if (isNew)
                _events.Raise(nameof(IContentEvents.CreatedContent), args);
            if (step == SaveAction.Publish)
                _events.Raise(nameof(IContentEvents.PublishedContent), args);
            return content.ContentLink;
        }
    }

    public static class UriSupport
    {
        /// <summary>Joins two parts of a URL with one slash between them.</summary>
        public static string Combine(string url1, string url2) => (url1 ?? string.Empty).TrimEnd('/') + "/" + (url2 ?? string.Empty).TrimStart('/');

        /// <summary>The URL of a path in the CMS's user interface.</summary>
        public static string ResolveUrlFromUIBySettings(string path) => "/EPiServer/CMS/" + (path ?? string.Empty).TrimStart('/');

        public static string AddQueryString(string url, string name, string value) =>
            url + (url.Contains("?") ? "&" : "?") + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? string.Empty);
    }

    /// <summary>A WebForms page template; the page it renders is the content whose id the query string "id" names.</summary>
    public class TemplatePage<T> : System.Web.UI.Page where T : PageData
    {
        private T _currentPage;

        public T CurrentPage
        {
            get => _currentPage ?? (_currentPage = ServiceLocator.Current.GetInstance<IContentLoader>().Get<T>(new ContentReference(int.Parse(Request.QueryString["id"]))));
            set => _currentPage = value;
        }
    }
}

namespace EPiServer.DataAbstraction
{
    public class ContentType
    {
        public Type ModelType { get; set; }
        public bool IsAvailable { get; set; } = true;

        public ContentType CreateWritableClone() => (ContentType)MemberwiseClone();
    }

    public interface IContentTypeRepository
    {
        ContentType Load(Type modelType);
        void Save(ContentType contentType);
    }

    /// <summary>Holds a content type for each class marked [ContentType], made when the class is first loaded.</summary>
    public class ContentTypeRepository : IContentTypeRepository
    {
        private readonly ConcurrentDictionary<Type, ContentType> _types = new ConcurrentDictionary<Type, ContentType>();

        public ContentType Load(Type modelType) => modelType.IsDefined(typeof(EPiServer.DataAnnotations.ContentTypeAttribute), false)
            ? _types.GetOrAdd(modelType, t => new ContentType { ModelType = t })
            : null;

        public void Save(ContentType contentType) => _types[contentType.ModelType] = contentType;
    }
}

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ContentTypeAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string GroupName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class BackingTypeAttribute : Attribute
    {
        public BackingTypeAttribute(Type backingType) { BackingType = backingType; }

        public Type BackingType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ImageUrlAttribute : Attribute
    {
        public ImageUrlAttribute(string path) { Path = path; }

        public string Path { get; }
    }
}

namespace EPiServer.Framework.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TemplateDescriptorAttribute : Attribute
    {
        public string Path { get; set; }
    }
}

namespace EPiServer.Validation
{
    public enum ValidationErrorSeverity { None, Info, Warning, Error }

    public enum ValidationErrorType { Unspecified, AttributeMatched, PropertyValidation, StaticValidation }

    public class ValidationError
    {
        public string ErrorMessage { get; set; }
        public string PropertyName { get; set; }
        public ValidationErrorSeverity Severity { get; set; }
        public ValidationErrorType ValidationType { get; set; }
    }

    public interface IValidate { }

    public interface IValidate<T> : IValidate
    {
        IEnumerable<ValidationError> Validate(T instance);
    }

    public interface IValidationService
    {
        IEnumerable<ValidationError> Validate(object instance);
    }

    /// <summary>Runs every IValidate&lt;T&gt; of the loaded assemblies whose T the instance is.</summary>
    public class ValidationService : IValidationService
    {
        private readonly IServiceProvider _services;

        public ValidationService(IServiceProvider services) { _services = services; }

        public IEnumerable<ValidationError> Validate(object instance)
        {
            var errors = new List<ValidationError>();
            foreach (var type in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(EPiServer.Framework.Initialization.InitializationEngine.GetLoadableTypes).Where(t => t.IsClass && !t.IsAbstract))
                foreach (var validate in type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IValidate<>) && i.GetGenericArguments()[0].IsInstanceOfType(instance)))
                    errors.AddRange((IEnumerable<ValidationError>)validate.GetMethod("Validate").Invoke(ActivatorUtilities.CreateInstance(_services, type), new[] { instance }) ?? new ValidationError[0]);
            return errors;
        }
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }
}

namespace EPiServer.Shell.ObjectEditing
{
    public class ExtendedMetadata
    {
        public string ClientEditingClass { get; set; }
        public Type SelectionFactoryType { get; set; }
        public IDictionary<string, object> EditorConfiguration { get; } = new Dictionary<string, object>();
    }

    public interface ISelectItem
    {
        string Text { get; }
        object Value { get; }
    }

    public class SelectItem : ISelectItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public interface ISelectionFactory
    {
        IEnumerable<ISelectItem> GetSelections(ExtendedMetadata metadata);
    }
}

namespace EPiServer.Shell.ObjectEditing.EditorDescriptors
{
    using EPiServer.Shell.ObjectEditing;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EditorDescriptorRegistrationAttribute : Attribute
    {
        public Type TargetType { get; set; }
        public string UIHint { get; set; }
    }

    /// <summary>Sets the editor of a property: its client editing class and, with a selection factory, its selections.</summary>
    public class EditorDescriptor
    {
        public Type SelectionFactoryType { get; set; }
        public string ClientEditingClass { get; set; }

        public virtual void ModifyMetadata(ExtendedMetadata metadata, IEnumerable<Attribute> attributes)
        {
            metadata.ClientEditingClass = ClientEditingClass ?? metadata.ClientEditingClass;
            metadata.SelectionFactoryType = SelectionFactoryType ?? metadata.SelectionFactoryType;
            if (metadata.SelectionFactoryType != null)
                metadata.EditorConfiguration["selections"] = ((ISelectionFactory)Activator.CreateInstance(metadata.SelectionFactoryType)).GetSelections(metadata).ToList();
        }
    }
}

namespace EPiServer.Shell.Modules
{
    public class ShellModule
    {
        public ShellModule(string name) { Name = name; }

        public string Name { get; }
    }

    /// <summary>Every add-on assembly is a protected module named as the assembly.</summary>
    public class ModuleTable
    {
        public ShellModule GetModuleOrDefault(Assembly assembly) => assembly == null ? null : new ShellModule(assembly.GetName().Name);
    }
}

namespace EPiServer.Web
{
    public class SiteDefinitionResolver
    {
        /// <summary>The stand-in has one site, holding all content.</summary>
        public virtual SiteDefinition GetDefinitionForContent(ContentReference contentLink, bool fallbackToWildcardMapped, bool fallbackToPrimary) => SiteDefinition.Current;
    }
}

namespace EPiServer.Web.Routing
{
    /// <summary>The URL of a page is its WebForms template's path (its [TemplateDescriptor]) with the page id, relative to the site.</summary>
    public class UrlResolver
    {
        private readonly IContentLoader _contentLoader;

        public UrlResolver(IContentLoader contentLoader) { _contentLoader = contentLoader; }

        public virtual string GetUrl(ContentReference contentLink, string language)
        {
            var contentType = _contentLoader.Get<IContent>(contentLink).GetType();
            var template = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(EPiServer.Framework.Initialization.InitializationEngine.GetLoadableTypes)
                .Select(t => new { Type = t, Descriptor = t.GetCustomAttributes(typeof(EPiServer.Framework.DataAnnotations.TemplateDescriptorAttribute), false).FirstOrDefault() as EPiServer.Framework.DataAnnotations.TemplateDescriptorAttribute })
                .FirstOrDefault(t => t.Descriptor?.Path != null && t.Type.BaseType != null && t.Type.BaseType.IsGenericType
                    && t.Type.BaseType.GetGenericTypeDefinition() == typeof(TemplatePage<>) && t.Type.BaseType.GetGenericArguments()[0].IsAssignableFrom(contentType));
            var path = template == null ? "/" + language + "/" : template.Descriptor.Path.TrimStart('~');
            return UriSupport.AddQueryString(UriSupport.AddQueryString(path, "id", contentLink.ID.ToString(CultureInfo.InvariantCulture)), "epslanguage", language);
        }
    }
}

namespace EPiServer.Web.Hosting
{
    /// <summary>Serves the files under a physical folder ("physicalPath") at a virtual path ("virtualPath").</summary>
    public class VirtualPathNonUnifiedProvider : VirtualPathProvider
    {
        private readonly string _virtualPath;
        private readonly string _physicalPath;

        public VirtualPathNonUnifiedProvider(string name, NameValueCollection configAttributes)
        {
            Name = name;
            _virtualPath = System.Web.VirtualPathUtility.ToAbsolute(configAttributes["virtualPath"]).TrimEnd('/') + "/";
            _physicalPath = configAttributes["physicalPath"].Replace('\\', Path.DirectorySeparatorChar);
        }

        public string Name { get; }

        private string Map(string virtualPath)
        {
            var path = System.Web.VirtualPathUtility.ToAbsolute(virtualPath);
            return path.StartsWith(_virtualPath, StringComparison.OrdinalIgnoreCase) ? Path.Combine(_physicalPath, path.Substring(_virtualPath.Length)) : null;
        }

        /// <summary>
        /// Only files are served from the folder; directory checks and listings fall through to the
        /// previous provider, unlike the CMS provider, which serves folders too.
        /// </summary>
        public override bool FileExists(string virtualPath) => File.Exists(Map(virtualPath) ?? string.Empty) || Previous.FileExists(virtualPath);

        public override VirtualFile GetFile(string virtualPath) =>
            File.Exists(Map(virtualPath) ?? string.Empty) ? new PhysicalFile(virtualPath, Map(virtualPath)) : Previous.GetFile(virtualPath);

        private class PhysicalFile : VirtualFile
        {
            private readonly string _file;

            public PhysicalFile(string virtualPath, string file) : base(virtualPath) { _file = file; }

            public override Stream Open() => File.OpenRead(_file);
        }
    }
}

namespace EPiServer.Framework.Configuration
{
    /// <summary>The episerver.framework section: the CMS's default virtual path providers.</summary>
    public class EPiServerFrameworkSection
    {
        /// <summary>
        /// A fixed instance with one provider, not read from the episerver.framework section of
        /// Web.config as in the CMS.
        /// </summary>
        public static EPiServerFrameworkSection Instance { get; } = new EPiServerFrameworkSection();

        public ProviderSettingsCollection VirtualPathProviders { get; } = new ProviderSettingsCollection
        {
            new ProviderSettings("ProtectedModules", typeof(EPiServer.Web.Hosting.VirtualPathNonUnifiedProvider).AssemblyQualifiedName)
            {
                Parameters = { ["virtualPath"] = "~/EPiServer/", ["physicalPath"] = @"Modules\_Protected" }
            }
        };
    }
}
