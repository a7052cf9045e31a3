/*
 * Finds a folder by name, or lists the folders under a root folder ID, with count and depth limits
 * that default to 0.
 */
using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IFolderService
    {
        Folder GetFolderByName(string name);

        IEnumerable<Folder> GetFolders(int rootFolderId, int maxReturn = 0, int maxDepth = 0);
    }
}
