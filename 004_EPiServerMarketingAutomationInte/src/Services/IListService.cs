/*
 * Lists databases and lists as IDataList items, and for one list ID reads its column names, a
 * filtered set of column names, and its column records as key-value string pairs.
 */
using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IListService
    {
        IEnumerable<IDataList> GetDatabases();

        IEnumerable<IDataList> GetLists();

        IEnumerable<string> GetListColumns(int listId);
        IEnumerable<string> GetFilteredListColumns(int listId);

        IEnumerable<KeyValuePair<string, string>> GetListColumnRecords(int listId);
    }
}
