// Stand-in for Episerver CMS: localization (EPiServer.Framework.Localization, EPiServer.Shell.Profile.Internal).
// Reads the add-ons' language XML files (embedded resources named *.lang.*.xml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using EPiServer.ServiceLocation;

namespace EPiServer.Framework.Localization
{
    public class ResourceItem
    {
        public ResourceItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }
    }

    public class ResourceKeyHandler
    {
        /// <summary>Turns a dotted type name such as "episerver.marketing" into the resource key "/episerver/marketing".</summary>
        public virtual string TransformResourceKey(string resourceKey)
        {
            if (string.IsNullOrEmpty(resourceKey))
                return "/";
            var key = resourceKey.Replace('.', '/').ToLowerInvariant();
            return key.StartsWith("/") ? key : "/" + key;
        }
    }

    public class LocalizationService
    {
        private readonly Dictionary<string, Dictionary<string, string>> _strings =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Loads the language files embedded in the loaded assemblies.</summary>
        public LocalizationService()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.IndexOf(".lang.", StringComparison.OrdinalIgnoreCase) >= 0 && n.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
                    using (var stream = assembly.GetManifestResourceStream(name))
                        Load(XDocument.Load(stream));
        }

        public static LocalizationService Current => ServiceLocator.Current.GetInstance<LocalizationService>();

        public CultureInfo FallbackCulture { get; set; } = CultureInfo.GetCultureInfo("en");

        public string GetString(string resourceKey) =>
            GetString(resourceKey, $"[Missing text '{resourceKey}' for '{CultureInfo.CurrentUICulture.EnglishName}']");

        public string GetString(string resourceKey, string fallback) => Find(resourceKey, CultureInfo.CurrentUICulture) ?? fallback;

        public IEnumerable<ResourceItem> GetAllStringsByCulture(string keyPrefix, CultureInfo culture)
        {
            var prefix = (keyPrefix ?? "/").TrimEnd('/') + "/";
            foreach (var c in Cultures(culture))
                if (_strings.TryGetValue(c.Name, out var strings))
                    return strings.Where(s => s.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                        .Select(s => new ResourceItem(s.Key, s.Value)).ToList();
            return Enumerable.Empty<ResourceItem>();
        }

        /// <summary>The culture, its parents, then the fallback culture.</summary>
        private IEnumerable<CultureInfo> Cultures(CultureInfo culture)
        {
            for (var c = culture; c != null && !c.Equals(CultureInfo.InvariantCulture); c = c.Parent)
                yield return c;
            yield return FallbackCulture;
        }

        private string Find(string resourceKey, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(resourceKey))
                return null;
            foreach (var c in Cultures(culture))
                if (_strings.TryGetValue(c.Name, out var strings) && strings.TryGetValue(resourceKey, out var value))
                    return value;
            return null;
        }

        private void Load(XDocument document)
        {
            foreach (var language in document.Root.Elements("language"))
            {
                var id = (string)language.Attribute("id") ?? "en";
                if (!_strings.TryGetValue(id, out var strings))
                    _strings[id] = strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var element in language.Descendants().Where(e => !e.HasElements))
                {
                    var path = element.AncestorsAndSelf().TakeWhile(e => e != language).Reverse()
                        .Select(e => ((string)e.Attribute("name") ?? e.Name.LocalName).ToLowerInvariant());
                    strings["/" + string.Join("/", path)] = element.Value;
                }
            }
        }
    }
}

namespace EPiServer.Shell.Profile.Internal
{
    public interface ICurrentUiCulture
    {
        CultureInfo Get(string userName);
    }

    /// <summary>Every user has the thread's UI culture: the stand-in keeps no user profiles.</summary>
    public class CurrentUiCulture : ICurrentUiCulture
    {
        public CultureInfo Get(string userName) => CultureInfo.CurrentUICulture;
    }
}
