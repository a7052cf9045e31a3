using System.Collections.Generic;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain;
using EPiServer.MarketingAutomationIntegration.Silverpop.Enums;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// The shared Engage databases and contact lists, and their columns
    /// </summary>
    public class ListService : ServiceBase, IListService
    {
        public ListService() : base(null) { }

        /// <summary>
        /// Gets the shared databases
        /// </summary>
        public IEnumerable<IDataList> GetDatabases()
        {
            return GetLists(ListType.Database);
        }

        /// <summary>
        /// Gets the shared contact lists
        /// </summary>
        public IEnumerable<IDataList> GetLists()
        {
            return GetLists(ListType.ContactList);
        }

        /// <summary>
        /// Gets the names of the columns of a database or contact list
        /// </summary>
        public IEnumerable<string> GetListColumns(int listId)
        {
            var response = CallAPIMethod<GetListMetaDataResponse>(new GetListMetaDataRequest { ListID = listId });
            return (response.Columns ?? Enumerable.Empty<APIs.XMLResultModel.Column>()).Select(c => c.Name).ToList();
        }

        public IEnumerable<string> GetFilteredListColumns(int listId)
        {
            return GetListColumns(listId);
        }

        /// <summary>
        /// Gets the columns of a list as name and display name (Engage's columns are shown by their names)
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetListColumnRecords(int listId)
        {
            return GetListColumns(listId).Select(name => new KeyValuePair<string, string>(name, name)).ToList();
        }

        private IEnumerable<IDataList> GetLists(ListType listType)
        {
            var response = CallAPIMethod<GetListsResponse>(new GetListsRequest { Visibility = Visibility.Shared, ListType = listType, IncludeAllLists = true });
            return (response.Lists ?? new List<GetListsResponse.EngageList>()).Select(list => new DataList
            {
                Id = list.ID,
                Name = list.NAME,
                ParentName = list.PARENT_NAME,
                FeatureSupport = new FeatureSupport()
            }).ToList<IDataList>();
        }
    }
}
