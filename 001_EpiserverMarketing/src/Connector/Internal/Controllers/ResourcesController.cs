using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using EPiServer;
using Microsoft.AspNetCore.Mvc;
using EPiServer.Framework.Localization;
using EPiServer.Security;
using EPiServer.Shell.Profile.Internal;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Episerver.Marketing.Connector.Internal.Controllers
{
    /// <summary>
    /// The resources controller.
    /// </summary>
    public class ResourcesController : Controller
    {
        /// <summary>
        /// The _localization service.
        /// </summary>
        public readonly LocalizationService _localizationService;
        private readonly ICurrentUiCulture _currentUiCulture;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourcesController"/> class.
        /// </summary>
        /// <param name="localizationService">
        /// The localization service.
        /// </param>
        public ResourcesController(LocalizationService localizationService, ICurrentUiCulture currentUiCulture)
        {
            _localizationService = localizationService;
            _currentUiCulture = currentUiCulture;
        }

        /// <summary>
        /// Gets the localization resource for specific type name.
        /// </summary>
        /// <param name="typeName">
        /// The type name.
        /// </param>
        /// <returns>
        /// The <see cref="ActionResult"/>.
        /// </returns>
        [HttpGet]
        public ActionResult GetLocalizationResource(string typeName)
        {   
            var resources = GetResources(typeName,this.ControllerContext.HttpContext.User.Identity.Name);
            return this.Content(JsonConvert.SerializeObject(resources), "application/json");
        }
        
        /// <summary>
        /// Returns a dictionary of all the resources for specific user.
        /// </summary>
        /// <param name="typeName"> The type name. </param>
        /// <param name="userName"> Username of the user whose selected UI Culture we need to fetch. </param>
        /// <returns>
        /// An IEnumerable of resource keys and values.
        /// </returns>
        public Dictionary<string, object> GetResources(string typeName, string userName)
        {
            // get the user's UI culture
            CultureInfo culture = _currentUiCulture.Get(userName);
            typeName = HttpUtility.JavaScriptStringEncode(typeName);
            string resourceKey = GetResourceKey(typeName);

            return GetResourceDictionary(resourceKey, culture);
        }

        /// <summary>
        /// Returns the key including language tag for a resource key.
        /// </summary>
        /// <param name="typeName">
        /// The type name.
        /// </param>
        /// <returns>
        /// The full resource key.
        /// </returns>
        private string GetResourceKey(string typeName)
        {
            return new ResourceKeyHandler().TransformResourceKey(typeName);
        }

        /// <summary>
        /// Gets the resource dictionary for specific resource item.
        /// </summary>
        /// <param name="resourceKey">
        /// The resource key.
        /// </param>
        /// <param name="culture">
        /// Culture
        /// </param>
        /// <returns>
        /// The resources for specifc resource item.
        /// </returns>
        private Dictionary<string, object> GetResourceDictionary(string resourceKey, CultureInfo culture)
        {
            char[] separators = new[] { '/' };
            var allStrings = this._localizationService.GetAllStringsByCulture(resourceKey, culture);

            var fallbackCulture = CultureInfo.GetCultureInfo("en");

            // English strings fill keys missing from the user's culture only when neither that
            // culture nor the service's fallback culture is English or a parent or child of it;
            // "sv" gets the merge, "en-GB" does not.
            if (!IsSameCulture(fallbackCulture, culture) && !IsSameCulture(fallbackCulture, _localizationService.FallbackCulture))
            {
                // Keys are compared case-insensitively, so a key the user's culture already has,
                // in any casing, is not taken again from English.
                var targetResources = allStrings.ToDictionary(item => item.Key, StringComparer.OrdinalIgnoreCase);

                AddFallbackStringsToDictionary(targetResources, resourceKey, fallbackCulture);
                // From here allStrings holds the user's strings plus English strings for the keys
                // they lack.
                allStrings = targetResources.Values;
            }

            var result = new Dictionary<string, object>();

            //Convert the resources to a dictionary
            foreach (var resource in allStrings)
            {
                var dictionary = result;

                // Every key is expected to start with resourceKey. For resourceKey "/x" and key
                // "/x/title/text" the parts are "title" and "text", and the value lands at
                // result["title"]["text"].
                var keyParts = resource.Key.Remove(0, resourceKey.Length).Split(separators, StringSplitOptions.RemoveEmptyEntries);

                for (var i = 0; i < keyParts.Length; i++)
                {
                    // Keys are lowercased, so keys differing only in case share one slot and the
                    // first one read wins.
                    var key = keyParts[i].ToLowerInvariant();
                    if (dictionary.ContainsKey(key))
                    {
                        var value = dictionary[key];
                        if (value is string)
                        {
                            // A path that reaches an existing string leaf is dropped, so a name
                            // already used for a value cannot also become a branch.
                            break;
                        }

                        if (value is Dictionary<string, Object>)
                        {
                            dictionary = value as Dictionary<string, Object>;
                        }
                    }
                    else if (i + 1 == keyParts.Length)
                    {
                        // Only the last part of a path holds the value; every earlier part becomes
                        // a nested dictionary.
                        dictionary[key] = resource.Value;
                    }
                    else
                    {
                        Dictionary<string, Object> newContainer = new Dictionary<string, Object>();
                        dictionary.Add(key, newContainer);
                        dictionary = newContainer;
                    }
                }
            }

            return result;
        }

        private bool IsSameCulture(CultureInfo left, CultureInfo right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            // Parent checks make "en" and "en-US" equal, but only one level apart; "en" and a
            // grandchild culture do not match.
            return left.Equals(right) || left.Parent.Equals(right) || right.Parent.Equals(left);
        }

        private void AddFallbackStringsToDictionary(Dictionary<string, ResourceItem> targetResources, string resourceKey, CultureInfo defaultCulture)
        {
            // Lowercased copies give a case-insensitive membership test for the English keys.
            var targetKeys = targetResources.Keys.Select(k => k.ToLower()).ToList();
            var existingLanguageStrings = _localizationService.GetAllStringsByCulture(resourceKey, defaultCulture).Where(r => !targetKeys.Contains(r.Key.ToLower()));
            foreach (var resourceItem in existingLanguageStrings)
            {
                targetResources.Add(resourceItem.Key, resourceItem);
            }
        }
    }
}
