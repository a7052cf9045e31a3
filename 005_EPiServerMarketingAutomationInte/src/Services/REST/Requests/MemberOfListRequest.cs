/*
 * Builds a form-encoded check of whether leads belong to one list. The list id goes in the URL
 * path, and each lead id is sent as its own id value under a GET override.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public class MemberOfListRequest : RESTAPIFormRequestBase
    {
        private int _listId;

        public MemberOfListRequest(int listId, IEnumerable<long> leadIds)
        {
            _listId = listId;

            Params.Add("_method", "GET");

            foreach(var id in leadIds)
            {
                Params.Add("id", id.ToString());
            }
        }

        public override string RequestUrl
        {
            get
            {
                return string.Format("/rest/v1/lists/{0}/leads/ismember.json", _listId);
            }
        }
    }
}
