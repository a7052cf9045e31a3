/*
 * Supplies the Marketo data lists to the integration. There is one database entry, named from a
 * localized string, and it is offered only when the active provider is a ready MarketoProvider.
 * The lists are gathered from REST in pages and are reported as children of that database. The
 * column names come from a SOAP description of the LeadRecord object, so every list gets the same
 * columns whatever listId is passed.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Localization;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Marketo.Domain;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using EPiServer.Core;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    /// <summary>
    /// Defines the <see cref="ListService" />
    /// </summary>
    [ServiceConfiguration(typeof(IListService))]
    public class ListService : ServiceBase, IListService
    {
        #region Properties
        /// <summary>
        /// This runs once per instance. The localized text is both the single database's Name and
        /// the ParentName of every list.
        /// </summary>
        private readonly string _marketoDatabaseName = LocalizationService.Current.GetString("/episerver/marketo/edit/form/databasename");


        #endregion

        #region methods

        /// <summary>
        /// The GetDatabases
        /// </summary>
        /// <returns>The <see cref="IEnumerable{IDataList}"/></returns>
        public IEnumerable<IDataList> GetDatabases()
        {
            var result = new List<IDataList>();
            var provider = WorkingContext.Current.ActiveProvider;

            // The result holds at most one entry, with Id 0. If any other provider is active, or
            // this one is not ready, the result is an empty list.
            if (provider is MarketoProvider && provider.IsReady())
            {
                result.Add(new DataList()
                {
                    Id = 0,
                    Name = _marketoDatabaseName,
                    FeatureSupport = new FeatureSupport()
                    {
                        IsSupportedInVisitorGroups = true,
                        IsSupportedInDynamicContent = true
                    }
                });
            }
            return result;
        }

        /// <summary>
        /// The GetLists
        /// </summary>
        /// <returns>The <see cref="IEnumerable{IDataList}"/></returns>
        public IEnumerable<IDataList> GetLists()
        {
            var result = Enumerable.Empty<ListResult>();
            // The token starts empty and is passed by ref, so each call can hand back the token
            // for the next page. The loop stops when an empty or null token comes back. For
            // example, two pages give two calls, and the second call returns an empty token.
            string nextPageToken = string.Empty;
            do
            {
                var current = RESTService.GetMultipleLists(ref nextPageToken);

                result = result.Concat(current);
            }
            while (!string.IsNullOrEmpty(nextPageToken));

            // Select and OrderBy are deferred, so the mapping and the sort by name run each time
            // the caller enumerates the result.
            return result.Select(list => new DataList
            {
                Id = list.Id,
                Name = list.Name,
                ParentName = _marketoDatabaseName
            }).OrderBy(l => l.Name);
        }
        /// <summary>
        /// The GetListColumns
        /// </summary>
        /// <param name="listId">The listId<see cref="int"/></param>
        /// <returns>The <see cref="IEnumerable{string}"/></returns>
        public IEnumerable<string> GetListColumns(int listId)
        {
            // listId is not used. Every list reports the LeadRecord fields.
            var result = SOAPService.DescribeMObject("LeadRecord");
            // A null at any level of the response gives an empty column set instead of an
            // exception.
            if (result == null || result.result == null || result.result.metadata == null || result.result.metadata.fieldList == null)
            {
                return Enumerable.Empty<string>();
            }

            // The extra campaign-id column is added to the field names before sorting. So for
            // fields "LastName" and "Email", the result is "Email", "Epi_MAI_Marketo_Campaign_Id",
            // "LastName".
            return result.result.metadata.fieldList
                .Select(f => f.name)
                .Concat(new[] { "Epi_MAI_Marketo_Campaign_Id" })
                .OrderBy(l => l);
        }

        /// <summary>
        /// The GetFilteredListColumns
        /// </summary>
        /// <param name="listId">The listId<see cref="int"/></param>
        /// <returns>The <see cref="IEnumerable{string}"/></returns>
        public IEnumerable<string> GetFilteredListColumns(int listId)
        {
            // No filtering is applied. The result is the same as GetListColumns for any listId.
            return this.GetListColumns(listId);
        }

        /// <summary>
        /// The GetListColumnRecords
        /// </summary>
        /// <param name="listId">The listId<see cref="int"/></param>
        /// <returns>The display names and names of the columns</returns>
        public IEnumerable<KeyValuePair<string, string>> GetListColumnRecords(int listId)
        {
            var result = SOAPService.DescribeMObject("LeadRecord");
            if (result == null || result.result == null || result.result.metadata == null || result.result.metadata.fieldList == null)
            {
                return Enumerable.Empty<KeyValuePair<string, string>>();
            }

            // The key is the display name and the value is the field name. Unlike GetListColumns,
            // this keeps the service's order and adds no campaign-id entry. Repeated display names
            // stay as separate pairs.
            return result.result.metadata.fieldList
                .Select(f => new KeyValuePair<string, string>(f.displayName, f.name));
        }
        #endregion
    }
}
