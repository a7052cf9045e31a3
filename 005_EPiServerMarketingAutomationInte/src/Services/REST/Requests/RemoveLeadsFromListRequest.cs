/*
 * Builds a JSON request, sent with the DELETE method, that removes leads from the list whose id
 * goes in the URL path.
 */
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public class RemoveLeadsFromListRequest : RESTAPIJsonRequestBase
    {
        private int _listId;

        public RemoveLeadsFromListRequest(int listId, IEnumerable<long> leadIds)
        {
            _listId = listId;

            // Each lead becomes an object with a string id, so ids 5 and 9 give an input of
            // [{id:"5"},{id:"9"}].
            Params.input = leadIds.Select(id => new { id = id.ToString() });
        }

        public override string RequestUrl
        {
            get
            {
                return string.Format("/rest/v1/lists/{0}/leads.json", _listId);
            }
        }

        public override string Method
        {
            get
            {
                return "DELETE";
            }
        }
    }
}
