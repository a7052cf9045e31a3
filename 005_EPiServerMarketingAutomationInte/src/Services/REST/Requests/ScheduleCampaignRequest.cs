/*
 * Builds the JSON request that schedules a campaign, with the campaign id in the URL and a nested
 * input object in the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    public class ScheduleCampaignRequest : RESTAPIJsonRequestBase
    {
        private int _campaignId;

        public ScheduleCampaignRequest(int campaignId, DateTime? runAt, List<KeyValuePair<string, string>> tokens = null)
        {
            _campaignId = campaignId;

            // runAt and tokens are added only when given, so with neither the body holds an empty
            // input object. Each token becomes a name and value pair.
            dynamic inputParams = new System.Dynamic.ExpandoObject();

            if (runAt.HasValue)
            {
                inputParams.runAt = runAt;
            }

            if (tokens != null)
            {
                inputParams.tokens = tokens.Select(item => new { name = item.Key, value = item.Value });
            }

            Params.input = inputParams;
        }

        public override string RequestUrl
        {
            get
            {
                return string.Format("/rest/v1/campaigns/{0}/schedule.json", _campaignId);
            }
        }
    }
}
