/*
 * Builds the Episerver shell menu entries for the marketing automation add-on: an Addons section
 * plus three items placed beneath its path. Each item's label is looked up through the
 * localization service with an English fallback. MarektingMenuItem extends a URL item so that it
 * also counts as selected on the pages listed in its Paths.
 */
using System.Collections.Generic;
using EPiServer.Framework.Localization;
using EPiServer.Shell;
using EPiServer.Shell.Navigation;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Episerver.Marketing.Connector
{
    [MenuProvider]
    public class MenuProvider : IMenuProvider
    {
        private readonly LocalizationService _localizationService;
        /// <summary>
        /// Root path of the section; the other items' paths begin with it, which places them under
        /// this section.
        /// </summary>
        private const string ConnectorMenuPath = "/global/addons";

        public MenuProvider(LocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public IEnumerable<MenuItem> GetMenuItems()
        {
            var menuItems = new List<MenuItem>();

            // The section item carries no authorization policy, unlike the three items after it,
            // which all require the cmsadmin policy.
            menuItems.Add(new SectionMenuItem(
                _localizationService.GetString("", "Addons"),
                ConnectorMenuPath)
            {
                SortIndex = 5000,
                Alignment = MenuItemAlignment.Left,
                IsAvailable = (context => true),
            });

            // The top item keeps itself highlighted on both its default page and the Global
            // Settings page through the Paths list below.
            menuItems.Add(new MarektingMenuItem(
                _localizationService.GetString(
                    "/episerver/marketing/connectors/common/marketingautomation",
                    "Marketing Automation"),
                "/global/addons/marketingautomation",
                Paths.ToResource(GetType(), "default"))
            {
                // Indexes 5000 to 5003 keep the four items in the order they are added here.
                SortIndex = 5001,
                Alignment = MenuItemAlignment.Left,
                IsAvailable = (context => true),
                AuthorizationPolicy = "episerver:cmsadmin",
                Paths = new string[]
                {
                    Paths.ToResource(GetType(), "default"),
                    Paths.ToResource(GetType(), "default/GlobalSettings"),
                },
            });

            menuItems.Add(new UrlMenuItem(
                _localizationService.GetString(
                    "/episerver/marketing/connectors/admin/globalsettings/displayname",
                    "Global Settings"),
                "/global/addons/marketingautomation/globalsettings",
                Paths.ToResource(GetType(), "default/GlobalSettings"))
            {
                SortIndex = 5002,
                Alignment = MenuItemAlignment.Left,
                IsAvailable = (context => true),
                AuthorizationPolicy = "episerver:cmsadmin",
            });

            menuItems.Add(new UrlMenuItem(
                _localizationService.GetString(
                    "/episerver/marketing/connectors/common/connectors",
                    "Connectors"),
                "/global/addons/marketingautomation/connectors",
                Paths.ToResource(GetType(), "default/Connectors"))
            {
                SortIndex = 5003,
                Alignment = MenuItemAlignment.Left,
                IsAvailable = (context => true),
                AuthorizationPolicy = "episerver:cmsadmin",
            });

            return menuItems;
        }
    }

    public class MarektingMenuItem : UrlMenuItem
    {
        /// <summary>
        /// Path entries that mark this item as selected; when null, IsSelected returns false.
        /// </summary>
        public IEnumerable<string> Paths { get; set; }

        /// <summary>
        /// Creates a menu item that is selected for any of its paths.
        /// </summary>
        /// <param name="text">Text of the menu item.</param>
        /// <param name="path">Path used by the menu item.</param>
        /// <param name="url">URL of UrlMenuItem.</param>
        public MarektingMenuItem(string text, string path, string url)
            : base(text, path, url)
        {
        }

        public override bool IsSelected(HttpContext requestContext)
        {
            Validate.RequiredParameter(nameof(requestContext), requestContext);
            // Slashes are trimmed so the request path compares on the same footing as the trimmed
            // entries.
            var requestUrl = requestContext.Request?.Path.Value.Trim('/');

            var paths = this.Paths;
            if (paths == null)
                return false;

            // A substring test, not equality: for an entry "/x/default/", Substring(1) gives
            // "x/default/", trimmed to "x/default", so the request "/x/default/GlobalSettings"
            // also matches.
            return paths.Any(x => requestUrl != null && requestUrl.Contains(x.Substring(1).Trim('/')));

        }
    }
}
