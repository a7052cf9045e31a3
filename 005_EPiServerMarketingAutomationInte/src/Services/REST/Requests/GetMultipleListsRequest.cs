/*
 * Builds the form-encoded request that fetches lists, filtered by any mix of ids, list names,
 * program names and workspace names. The call goes out as POST with a _method value of GET in the
 * body. The paging token and batch size go to the base class.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public class GetMultipleListsRequest : PaginationRequestBase
    {
        public GetMultipleListsRequest(IEnumerable<int> listIds = null, IEnumerable<string> listNames = null, IEnumerable<string> programNames = null, IEnumerable<string> workspaceNames = null, string nextPageToken = null, int batchSize = 0)
            : base(nextPageToken, batchSize)
        {
            Params.Add("_method", "GET");

            // Each filter adds one pair per value under the same key, and the collection writes
            // repeated keys, so ids 3 and 8 become id=3&id=8. A null filter adds nothing.
            if (listIds != null)
            {
                foreach (var id in listIds)
                {
                    Params.Add("id", id.ToString());
                }
            }

            if (listNames != null)
            {
                foreach (var name in listNames)
                {
                    Params.Add("name", name);
                }
            }

            if (programNames != null)
            {
                foreach (var name in programNames)
                {
                    Params.Add("programName", name);
                }
            }

            if (workspaceNames != null)
            {
                foreach (var name in workspaceNames)
                {
                    Params.Add("workspaceName", name);
                }
            }
        }

        public override string RequestUrl
        {
            get
            {
                return "/rest/v1/lists.json";
            }
        }
    }
}
