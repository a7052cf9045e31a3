/*
 * A WebForms admin page for trying out calls to the Marketo REST service. Each button handler
 * reads its text boxes and parses them into ids, names, colon-separated key/value pairs or a batch
 * size, then calls one method on a shared RESTService. It writes the HTML-encoded JSON of the
 * response into a matching panel and makes that panel visible. Handlers do not depend on each
 * other. Paged calls pass the next-page token by ref and print the returned token, so it can be
 * pasted back into the box to fetch the following page. A null response shows "Not found" instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Helpers;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results;
using EPiServer.Shell.WebForms;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin
{
    public partial class RESTAPITest : WebFormsBase
    {
        /// <summary>
        /// seperator splits every list box on commas, and colonSeperator then splits each comma
        /// item into a key and a value.
        /// </summary>
        private readonly char[] seperator = { ',' };
        private readonly char[] colonSeperator = { ':' };
        private readonly char[] semicolonSeperator = { ';' };

        /// <summary>
        /// Built from WorkingContext.Current when the page object is created, which WebForms does
        /// on each request, so every handler in one postback shares this service.
        /// </summary>
        readonly RESTService _restService = new RESTService(WorkingContext.Current);

        /// <summary>
        /// The checkbox is passed as the service's ignore-cache flag. The raw response string is
        /// HTML-encoded before it goes into InnerHtml, so JSON text cannot inject markup into the
        /// page.
        /// </summary>
        protected void GetOAuthToken_Click(object sender, EventArgs e)
        {
            var jsonResponse = _restService.GetOAuthToken(chkIgnoreCache.Checked);
            var sb = new StringBuilder(HttpUtility.HtmlEncode(jsonResponse));
            pGetOAuthToken.InnerHtml = sb.ToString();
            pGetOAuthToken.Visible = true;
        }

        #region Campaign related

        /// <summary>
        /// Sends four optional filters to GetMultipleCampaigns: ids, campaign names, program names
        /// and workspace names. Name lists are split on commas but not trimmed, so "a, b" yields
        /// "a" and " b".
        /// </summary>
        protected void GetCampaigns_Click(object sender, EventArgs e)
        {
            var campaignIds = new List<int>();
            var campaignNames = txtCampaignName.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            var programNames = txtProgramName.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            var workspaceNames = txtWorkspaceName.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Items that do not parse as int are dropped without notice. int.TryParse accepts
            // surrounding whitespace, so "1, 2,x" gives [1, 2].
            foreach (var s in txtCampaignID.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(s, out id))
                {
                    campaignIds.Add(id);
                }
            }

            string nextPageToken = txtNextPageToken.Text.Trim();

            // TryParse sets batchSize to 0 when the box is empty or not a number, and that 0 is
            // passed on to the service unchanged.
            int batchSize;
            int.TryParse(txtBatchSize.Text.Trim(), out batchSize);

            // nextPageToken goes in as the trimmed box text, which may be empty, and comes back
            // holding whatever the service assigns to it. The value after the call is the one
            // displayed below.
            var response = _restService.GetMultipleCampaigns(ref nextPageToken,batchSize,campaignIds,campaignNames,programNames,workspaceNames);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    // Each result is serialized, encoded and followed by a literal <br/> so
                    // results appear on separate lines in the panel.
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                // The token line is appended after the results and is also encoded, because it
                // comes back from the remote service.
                sb.AppendLine(string.Format("Next page token : {0}", HttpUtility.HtmlEncode(nextPageToken)));
                pGetCampaigns.InnerHtml = sb.ToString();
            }
            else
            {
                // Only a null response reaches this branch. An empty but non-null response shows
                // just the token line.
                pGetCampaigns.InnerHtml = "Not found";
            }
            pGetCampaigns.Visible = true;
        }

        /// <summary>
        /// Looks up campaigns by the comma-separated ids in txtID. Non-numeric entries are skipped,
        /// and an empty box sends an empty list.
        /// </summary>
        protected void GetCampaign_Click(object sender, EventArgs e)
        {
            var campaignIds = new List<int>();
            
            foreach (var s in txtID.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(s, out id))
                {
                    campaignIds.Add(id);
                }
            }

            var response = _restService.GetCampaignById(campaignIds);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pGetCampaign.InnerHtml = sb.ToString();
            }
            else
            {
                pGetCampaign.InnerHtml = "Not found";
            }
            pGetCampaign.Visible = true;
        }

        /// <summary>
        /// Calls RequestCampaign for one campaign with a list of lead ids and optional token
        /// overrides.
        /// </summary>
        protected void UpdateCampaign_Click(object sender, EventArgs e)
        {
            var leadIds = new List<int>();
            var tokens = new List<KeyValuePair<string,string>>();
            foreach (var s in txtLeadIDCollection.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(s, out id))
                {
                    leadIds.Add(id);
                }
            }

            int campaignID;
            // An unparsable campaign id becomes 0 and is still sent.
            int.TryParse(txtCampID.Text.Trim(), out campaignID);

            foreach (var s in txtToken.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
            {
                var tokenValue = s.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if(tokenValue.Length  >= 2)
                {
                    tokens.Add(new KeyValuePair<string, string>(tokenValue[0],tokenValue[1]));
                }
            }
            
            var response = _restService.RequestCampaign(campaignID, leadIds, tokens);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pUpdateCampaign.InnerHtml = sb.ToString();
            }
            else
            {
                pUpdateCampaign.InnerHtml = "Not found";
            }
            pUpdateCampaign.Visible = true;
        }

        /// <summary>
        /// Schedules one campaign to run at the time in txtRunAt, with optional token pairs parsed
        /// the same way as in UpdateCampaign_Click.
        /// </summary>
        protected void ScheduleCampaign_Click(object sender, EventArgs e)
        {
            var tokens = new List<KeyValuePair<string, string>>();

            int campaignId;
            int.TryParse(txtCID.Text.Trim(), out campaignId);

            DateTime runAt;
            // DateTime.TryParse reads the text in the server's current culture. On failure runAt
            // stays DateTime.MinValue, and that value is passed to ScheduleCampaign.
            DateTime.TryParse(txtRunAt.Text.Trim(), out runAt);

            foreach (var s in txtTokenValues.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
            {
                var tokenValue = s.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (tokenValue.Length >= 2)
                {
                    tokens.Add(new KeyValuePair<string, string>(tokenValue[0], tokenValue[1]));
                }
            }

            // A list is passed even when no tokens were entered, so the service receives an empty
            // list rather than null.
            var response = _restService.ScheduleCampaign(campaignId, runAt, tokens);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pScheduleCampaign.InnerHtml = sb.ToString();
            }
            else
            {
                pScheduleCampaign.InnerHtml = "Not found";
            }
            pScheduleCampaign.Visible = true;
        }

        #endregion
        /// <summary>
        /// Fetches a single lead. A blank or non-numeric id is sent as 0.
        /// </summary>
        protected void GetLeadById_Click(object sender, EventArgs e)
        {
            int id;
            int.TryParse(txtLeadID.Text.Trim(), out id);

            var response = _restService.GetLeadById(id);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pGetLeadById.InnerHtml = sb.ToString();
            }
            else
            {
                pGetLeadById.InnerHtml = "Not found";
            }
            pGetLeadById.Visible = true;
        }

        protected void GetMultipleLeadsByFilterType_Click(object sender, EventArgs e)
        {
            var filterValues = txtFilterValues.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            string nextPageToken = txtNextPageTokenForLead1.Text.Trim();

            int batchSize;
            int.TryParse(txtBatchSizeForLead1.Text.Trim(), out batchSize);

            // Filter type and values go to the service as typed. No check is made here that the
            // type is a known field.
            var response = _restService.GetMultipleLeadsByFilterType(txtFilterType.Text.Trim(), filterValues, ref nextPageToken, batchSize);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                sb.AppendLine(string.Format("Next page token : {0}", HttpUtility.HtmlEncode(nextPageToken)));
                pGetMultipleLeadsByFilterType.InnerHtml = sb.ToString();
            }
            else
            {
                pGetMultipleLeadsByFilterType.InnerHtml = "Not found";
            }
            pGetMultipleLeadsByFilterType.Visible = true;
        }

        /// <summary>
        /// Pages through the leads of one list using its own token and batch-size boxes, so list
        /// paging is kept apart from the filter-type search above.
        /// </summary>
        protected void GetMultipleLeadsByListId_Click(object sender, EventArgs e)
        {
            // The 0 initializer is overwritten by TryParse, which assigns its out argument whether
            // or not parsing succeeds.
            int listId =0;
            int.TryParse(txtLeadByListID.Text.Trim(), out listId); 
            string nextPageToken = txtNextPageTokenForLead2.Text.Trim();

            int batchSize;
            int.TryParse(txtBatchSizeForLead2.Text.Trim(), out batchSize);

            var response = _restService.GetMultipleLeadsByListId(listId, ref nextPageToken, batchSize);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                sb.AppendLine(string.Format("Next page token : {0}", HttpUtility.HtmlEncode(nextPageToken)));
                pGetMultipleLeadsByListId.InnerHtml = sb.ToString();
            }
            else
            {
                pGetMultipleLeadsByListId.InnerHtml = "Not found";
            }
            pGetMultipleLeadsByListId.Visible = true;
        }
        /// <summary>
        /// Lead ids here are parsed as long, unlike the int campaign and list ids, so values above
        /// int.MaxValue are kept.
        /// </summary>
        protected void AddLeadsToList_Click(object sender, EventArgs e)
        {
            var leadIds = new List<long>();
            var unParsedIds = txtLeadIds.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();

            // id is declared outside the loop and reused. Each TryParse call overwrites it, and
            // only values from successful parses are added.
            long id;
            foreach (var s in unParsedIds)
            {
                if (long.TryParse(s, out id))
                {
                    leadIds.Add(id);
                }
            }
            int listId;
            int.TryParse(txtListID.Text.Trim(), out listId);
            // Sends every parsed id in one call. If nothing parses, an empty list is sent.
            var response = _restService.AddLeadsToList(listId, leadIds);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pAddLeadsToList.InnerHtml = sb.ToString();
            }
            else
            {
                pAddLeadsToList.InnerHtml = "Not found";
            }
            pAddLeadsToList.Visible = true;
        }

        /// <summary>
        /// Mirrors AddLeadsToList_Click but reads the source boxes and calls RemoveLeadsFromList.
        /// </summary>
        protected void RemoveLeadsFromList_Click(object sender, EventArgs e)
        {
            var leadIds = new List<long>();
            var unParsedIds = txtSourceLeadIds.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();

            long id;
            foreach (var s in unParsedIds)
            {
                if (long.TryParse(s, out id))
                {
                    leadIds.Add(id);
                }
            }
            int listId;
            int.TryParse(txtSourceListID.Text.Trim(), out listId);
            var response = _restService.RemoveLeadsFromList(listId, leadIds);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pRemoveLeadsFromList.InnerHtml = sb.ToString();
            }
            else
            {
                pRemoveLeadsFromList.InnerHtml = "Not found";
            }
            pRemoveLeadsFromList.Visible = true;
        }

        /// <summary>
        /// Asks whether each given lead belongs to the list. Input is parsed the same way as in the
        /// add and remove handlers.
        /// </summary>
        protected void MemberOfList_Click(object sender, EventArgs e)
        {
            var leadIds = new List<long>();
            var unParsedIds = txtMemberLeadIds.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();

            long id;
            foreach (var s in unParsedIds)
            {
                if (long.TryParse(s, out id))
                {
                    leadIds.Add(id);
                }
            }
            int listId;
            int.TryParse(txtMemberListID.Text.Trim(), out listId);
            var response = _restService.MemberOfList(listId, leadIds);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pMemberOfList.InnerHtml = sb.ToString();
            }
            else
            {
                pMemberOfList.InnerHtml = "Not found";
            }
            pMemberOfList.Visible = true;
        }

        /// <summary>
        /// Builds one lead record from "field:value" items. The dictionary indexer lets a repeated
        /// field overwrite the earlier one, so "email:a,email:b" sends email=b.
        /// </summary>
        protected void CreateOrUpdateLead_Click(object sender, EventArgs e)
        {
            var leadRecord = new Dictionary<string, string>();
            var unParsedRecords = txtLeadRecord.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();

            string[] data;
            foreach (var s in unParsedRecords)
            {
                // Keys and values are not trimmed, so "email: a" stores the value " a".
                data = s.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (data.Length >= 2)
                {
                    leadRecord[data[0]] = data[1];
                }
            }

            // The lookup field is trimmed and passed even when blank. Any default for an empty
            // lookup field is left to the service.
            var response = _restService.CreateOrUpdateLead(leadRecord, txtLookupField.Text.Trim());
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pCreateOrUpdateLead.InnerHtml = sb.ToString();
            }
            else
            {
                pCreateOrUpdateLead.InnerHtml = "Not found";
            }
            pCreateOrUpdateLead.Visible = true;
        }

        /// <summary>
        /// Fetches one list by id. An unparsable id is sent as 0.
        /// </summary>
        protected void GetListById_Click(object sender, EventArgs e)
        {
            int id;
            int.TryParse(txtSearchListID.Text.Trim(), out id);

            var response = _restService.GetListById(id);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pGetListById.InnerHtml = sb.ToString();
            }
            else
            {
                pGetListById.InnerHtml = "Not found";
            }
            pGetListById.Visible = true;
        }

        /// <summary>
        /// Same filter-and-paging pattern as GetCampaigns_Click, applied to static lists through
        /// GetMultipleLists.
        /// </summary>
        protected void GetMultipleLists_Click(object sender, EventArgs e)
        {
            var listIds = new List<int>();
            var listNames = txtListName.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            var programNames = txtProgramNameForList.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            var workspaceNames = txtWorkspaceNameForList.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var s in txtListIDs.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(s, out id))
                {
                    listIds.Add(id);
                }
            }

            // The list section has its own token box, so a token copied from the campaign or lead
            // results does not carry over here.
            string nextPageToken = txtNextPageTokenForList.Text.Trim();

            int batchSize;
            int.TryParse(txtBatchSizeForList.Text.Trim(), out batchSize);

            var response = _restService.GetMultipleLists(ref nextPageToken, batchSize, listIds, listNames, programNames, workspaceNames);
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                sb.AppendLine(string.Format("Next page token : {0}", HttpUtility.HtmlEncode(nextPageToken)));
                pGetMultipleLists.InnerHtml = sb.ToString();
            }
            else
            {
                pGetMultipleLists.InnerHtml = "Not found";
            }
            pGetMultipleLists.Visible = true;
        }

        /// <summary>
        /// Takes no input. It calls Describe and shows each returned entry as encoded JSON, or "Not
        /// found" when the response is null.
        /// </summary>
        protected void Describe_Click(object sender, EventArgs e)
        {
            var response = _restService.Describe();
            if (response != null)
            {
                var sb = new StringBuilder();
                foreach (var result in response)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(result.ToJson()));
                    sb.AppendLine("<br/>");
                }
                pDescribe.InnerHtml = sb.ToString();
            }
            else
            {
                pDescribe.InnerHtml = "Not found";
            }
            pDescribe.Visible = true;
        }
    }
}
