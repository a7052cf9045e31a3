/*
 * Builds the profile source choices for the blocks UI from the active provider's list service.
 * Databases come first and lists follow, each becoming a ProfileSource whose id is the item's Id
 * as text.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.Shell.ObjectEditing;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.UI.EditorDescriptors
{
    /// <summary>
    /// This is a selection factory that is used to show profile source on the blocks UI.
    /// </summary>
    public class ProfileSourceSelectionFactory : ISelectionFactory
    {
        /// <summary>
        /// Gets the selections.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <returns></returns>
        public IEnumerable<ISelectItem> GetSelections(ExtendedMetadata metadata)
        {
            List<ProfileSource> profileSourceList = new List<ProfileSource>();

            IListService listService = WorkingContext.Current.ActiveProvider.Services.ListService;

            var databaseList = listService.GetDatabases();
            if (databaseList != null)
            {
                // This replaces the empty list, so databases lead the result. A database named
                // Leads with Id 12 is shown as "Leads (12)".
                profileSourceList = databaseList.Select(c => new ProfileSource { ProfileSourceId = c.Id.ToString(), Name = $"{c.Name} ({c.Id})" }).ToList();
            }

            var lists = listService.GetLists();
            if (lists != null)
            {
                // Lists are appended after the databases. A null result from either call leaves
                // that group out, and both null gives an empty list.
                profileSourceList.AddRange(lists.Select(c => new ProfileSource { ProfileSourceId = c.Id.ToString(), Name = $"{c.Name} ({c.Id})" }));
            }

            return profileSourceList;
        }
    }
}
