/*
 * Reads folders through the inherited RESTService and maps the results to the domain Folder type
 * for IFolderService callers. A lookup by name returns the first match or null, and a listing
 * under a root folder returns every non-null entry. Neither method catches REST exceptions, so
 * those propagate without being logged here; only an empty name is logged before throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.ServiceLocation;
using EPiServer.MarketingAutomationIntegration.Services;


namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    /// <summary>
    /// Registers this class with the EPiServer service locator as the IFolderService
    /// implementation.
    /// </summary>
    [ServiceConfiguration(typeof(IFolderService))]
    public class FolderService : ServiceBase, IFolderService
    {
        #region logger
        private static readonly ILogger _logger = LogManager.GetLogger();
        #endregion

        #region Folder

        /// <summary>
        /// The GetFolderByName
        /// </summary>
        /// <param name="name">The name<see cref="string"/></param>
        /// <returns><see cref="Folder"/></returns>
        public Folder GetFolderByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                var errorMsg = $"name cannot be empty";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            // Any exception from this call reaches the caller unlogged, since there is no try
            // block.
            var result = RESTService.GetFolderByName(name);

            if (result != null && result.Count() > 0)
            {
                var r = result.FirstOrDefault();
                // Description is copied as returned, so it may be null here, whereas GetFolders
                // replaces null with an empty string. Url is not copied.
                return new Folder()
                {
                    Id = r.Id,
                    Name = r.Name,
                    Description = r.Description
                };
            }

            return null;
        }

        /// <summary>
        /// Get a list of Folders from a specified rootFolder id
        /// </summary>
        /// <param name="rootFolderId">ID of the root folder</param>
        /// <param name="maxReturn">Maximum number of Folders to return</param>
        /// <param name="maxDepth">Maximum levels of subfolders returned</param>
        /// <returns>The list of Folders</returns>
        public IEnumerable<Folder> GetFolders(int rootFolderId, int maxReturn = 0, int maxDepth = 0)
        {
            // The root is given in the same id/type shape that CreateTemplate uses for its folder
            // reference. rootFolderId is not checked, so 0 or negative values are sent as they
            // are.
            var filterType = new Dictionary<string, object>();
            filterType.Add("id", rootFolderId);
            filterType.Add("type", "Folder");
            var folders = new List<Folder>();

            var result = RESTService.GetFolders(filterType, maxReturn, maxDepth);

            if (result != null && result.Count() > 0)
            {
                foreach (var item in result)
                {
                    // Null entries are dropped, so the count can be lower than the REST result.
                    if (item != null)
                    {
                        folders.Add(new Folder()
                        {
                            Id = item.Id,
                            Name = item.Name,
                            Description = (item.Description == null) ? "" : item.Description,
                            Url = item.Url
                        });
                    }
                }
            }

            // Returns an empty list, not null, when nothing comes back.
            return folders;
        }

        #endregion Folder
    }
}
