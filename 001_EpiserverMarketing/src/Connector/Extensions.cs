/*
 * Extension helpers for the marketing connector: they gather the credentials of the active
 * instances of one connector, turn a string into a SecureString, read typed values from a
 * credentials field dictionary, build an absolute URL from a request, find a definition attribute
 * on a type, and produce localized resource JSON. The typed getters all follow one pattern. A
 * missing key, or a value whose text fails to parse, yields the default instead of throwing.
 * GetResources keeps one JSON string per UI culture in the synchronized object cache, so the
 * resource controller runs only on a cache miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using EPiServer.Framework.Cache;
using EPiServer.Framework.Localization;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Internal;
using Episerver.Marketing.Connector.Internal.Controllers;
using EPiServer.ServiceLocation;
using EPiServer.Shell;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Episerver.Marketing.Connector
{
    public static class Extensions
    {
        /// <summary>
        /// Keeps only active connectors whose Id matches, asks the manager for each instance's
        /// credentials and skips instances that return null, so inactive or credential-less
        /// instances are absent from the result.
        /// </summary>
        public static Dictionary<Guid, ConnectorCredentials> GetActiveConnectorCredentials(
            this IMarketingConnectorManager marketingConnectorManager, Guid connectorId)
        {
            List<ConnectorCredentials> credentialsList = new List<ConnectorCredentials>();
            foreach (var connector in marketingConnectorManager.GetActiveConnectors()
                .Where(x => x.Id == connectorId))
            {
                ConnectorCredentials cred = marketingConnectorManager.GetConnectorCredentials(
                    connector.Id.ToString(), connector.InstanceId.ToString());
                if (cred != null)
                {
                    credentialsList.Add(cred);
                }
            }

            // The dictionary is keyed by ConnectorInstanceId, so two credentials with the same
            // instance id make ToDictionary throw an ArgumentException.
            return credentialsList.ToDictionary(x => x.ConnectorInstanceId,
                x => x);
        }

        /// <summary>
        /// Appends each character in order to a new SecureString, and an empty string gives an
        /// empty one. The input must not be null, because Length is read directly.
        /// </summary>
        public static SecureString ToSecureString(this string strPassword)
        {
            SecureString secureStr = new SecureString();
            if (strPassword.Length > 0)
            {
                foreach (var t in strPassword)
                    secureStr.AppendChar(t);
            }

            return secureStr;
        }

        public static string GetStringValue(this ConnectorCredentials item, string fieldName)
        {
            return GetStringValue(item, fieldName, string.Empty);
        }

        /// <summary>
        /// Returns the default when the key is absent, the stored value is null, or its text is
        /// empty; otherwise it returns the value's ToString, so a stored 42 comes back as "42".
        /// </summary>
        public static string GetStringValue(this ConnectorCredentials item, string fieldName, string defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName) || item.CredentialFields[fieldName] == null ||
                string.IsNullOrEmpty(item.CredentialFields[fieldName].ToString()))
                return defaultValue;

            return item.CredentialFields[fieldName].ToString();
        }

        public static DateTime GetDateTimeValue(this ConnectorCredentials item, string fieldName)
        {
            return GetDateTimeValue(item, fieldName, DateTime.MinValue);
        }

        /// <summary>
        /// A null stored value reaches TryParse as null, which fails, so it also yields the
        /// default. Parsing uses the current culture's date formats.
        /// </summary>
        public static DateTime GetDateTimeValue(this ConnectorCredentials item, string fieldName,
            DateTime defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName))
                return defaultValue;
            if (!DateTime.TryParse(item.CredentialFields[fieldName]?.ToString(), out var fieldValue))
                return defaultValue;

            return fieldValue;
        }

        public static int GetIntegerValue(this ConnectorCredentials item, string fieldName)
        {
            return GetIntegerValue(item, fieldName, 0);
        }

        /// <summary>
        /// Any stored value is parsed from its text, so "12" gives 12, while "12.5" or "abc" fails
        /// and returns the default.
        /// </summary>
        public static int GetIntegerValue(this ConnectorCredentials item, string fieldName, int defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName))
                return defaultValue;
            if (!int.TryParse(item.CredentialFields[fieldName]?.ToString(), out var fieldValue))
                return defaultValue;

            return fieldValue;
        }

        public static float GetFloatValue(this ConnectorCredentials item, string fieldName)
        {
            return GetFloatValue(item, fieldName, 0);
        }

        /// <summary>
        /// float.TryParse uses the current culture, so the decimal separator expected in the stored
        /// text follows that culture.
        /// </summary>
        public static float GetFloatValue(this ConnectorCredentials item, string fieldName, float defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName))
                return defaultValue;
            if (!float.TryParse(item.CredentialFields[fieldName]?.ToString(), out var fieldValue))
                return defaultValue;

            return fieldValue;
        }

        public static decimal GetDecimalValue(this ConnectorCredentials item, string fieldName)
        {
            return GetDecimalValue(item, fieldName, 0M);
        }

        public static decimal GetDecimalValue(this ConnectorCredentials item, string fieldName, decimal defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName))
                return defaultValue;
            if (!decimal.TryParse(item.CredentialFields[fieldName]?.ToString(), out var fieldValue))
                return defaultValue;

            return fieldValue;
        }

        public static bool GetBoolValue(this ConnectorCredentials item, string fieldName)
        {
            return item.GetBoolValue(fieldName, false);
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" regardless of case, so "True" parses but "1" or
        /// "yes" returns the default.
        /// </summary>
        public static bool GetBoolValue(this ConnectorCredentials item, string fieldName, bool defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName))
                return defaultValue;
            if (!bool.TryParse(item.CredentialFields[fieldName]?.ToString(), out var fieldValue))
                return defaultValue;

            return fieldValue;
        }

        public static Guid GetGuidValue(this ConnectorCredentials item, string fieldName)
        {
            return GetGuidValue(item, fieldName, Guid.Empty);
        }

        /// <summary>
        /// The stored text must be a format Guid.TryParse recognizes, otherwise the default
        /// (Guid.Empty in the short overload) is returned.
        /// </summary>
        public static Guid GetGuidValue(this ConnectorCredentials item, string fieldName, Guid defaultValue)
        {
            if (!item.CredentialFields.ContainsKey(fieldName))
                return defaultValue;
            if (!Guid.TryParse(item.CredentialFields[fieldName]?.ToString(), out var fieldValue))
                return defaultValue;

            return fieldValue;
        }

        public static string GetUrl(this HttpRequest request, string appUrl)
        {
            var scheme = request.Scheme;
            if (request.GetTypedHeaders().Referer != null && !request.GetTypedHeaders().Referer.Scheme.Equals(scheme))
                scheme = request.GetTypedHeaders().Referer.Scheme;

            return $"{scheme}://{request.Host.Value}/{appUrl}";
        }

        /// <summary>
        /// Retrieves a connector definition from the defined type if the type implements IConnectorDefinition
        /// otherwise returns null
        /// </summary>
        /// <param name="connectorType"></param>
        /// <returns></returns>
        public static IConnectorDefinition GetDefinition(this Type connectorType)
        {
            // Passing true includes inherited attributes. The first attribute that implements
            // IConnectorDefinition is returned, and null when none does.
            var attributes = connectorType.GetCustomAttributes(true);
            foreach (var a in attributes)
                if (a is IConnectorDefinition definition)
                    return definition;

            return null;
        }

        /// <summary>
        /// Lazy defers resolving the cache from the service locator until first use, not type
        /// initialization.
        /// </summary>
        private static readonly Lazy<ISynchronizedObjectInstanceCache> _synchronizedObjectInstanceCache =
            new Lazy<ISynchronizedObjectInstanceCache>(() => ServiceLocator.Current
                .GetInstance<ISynchronizedObjectInstanceCache>());

        public static string GetResources()
        {
            var serializedMessages = string.Empty;
            // The user name may be null when there is no identity. It is passed on to resolve the
            // culture and build the resources.
            var activeUser = ServiceLocator.Current.GetInstance<IHttpContextAccessor>()?.HttpContext.User?.Identity
                .Name;
            // The key ends with the user's UI culture name, so each culture gets its own cached
            // JSON.
            var cacheKey = "epi:ma:resources:" + ServiceLocator.Current.GetInstance<EPiServer.Shell.Profile.Internal.ICurrentUiCulture>().Get(activeUser).Name;
            // On a hit the cached string is returned and no controller is created.
            if (_synchronizedObjectInstanceCache.Value.TryGet(cacheKey, ReadStrategy.Immediate,
                out serializedMessages))
                return serializedMessages;

            var controller = new ResourcesController(ServiceLocator.Current.GetInstance<LocalizationService>(),
                ServiceLocator.Current.GetInstance<EPiServer.Shell.Profile.Internal.ICurrentUiCulture>());
            var packages = new Dictionary<string, object>();
            // Only the "episerver" package is requested. The result serializes as a JSON object
            // keyed by package name.
            var requestedPackages = new[] {"episerver"};
            foreach (var requestedPackage in requestedPackages)
            {
                packages[requestedPackage] = controller.GetResources(requestedPackage, activeUser);
            }

            serializedMessages = JsonConvert.SerializeObject(packages);
            // Cached for twenty minutes, after which the next call rebuilds the JSON.
            _synchronizedObjectInstanceCache.Value.Insert(cacheKey, serializedMessages,
                new CacheEvictionPolicy(TimeSpan.FromMinutes(20), CacheTimeoutType.Undefined));
            return serializedMessages;
        }
    }
}
