/*
 * A WebForms admin page for trying out calls to a SOAP marketing service. Each click handler reads
 * raw text and selections from the form controls and turns them into the service's request types.
 * It makes one call on the shared _soapService, writes the HTML-encoded JSON of the response (or
 * part of it) into a matching output element, and makes that element visible. Lists typed into
 * text boxes are split on commas, and name/value pairs on the first colon only. The handlers keep
 * no state between them beyond the separator arrays and the service instance, so they can run in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.Shell.WebForms;
using EPiServer.UI.WebControls;
using EPiServer.MarketingAutomationIntegration.Helpers;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin
{
    public class SOAPAPITest : WebFormsBase
    {
        /// <summary>
        /// Protected control fields are bound by ID to the page markup. For each operation, a group
        /// of inputs feeds a handler, and an HtmlGenericControl output element receives the
        /// rendered result.
        /// </summary>
        protected RefreshFrame frameUpdater;
        protected HtmlGenericControl pStatusMessage;
        protected DropDownList ddlKeyType;
        protected TextBox txtKeyValue;
        protected HtmlGenericControl pGetLead;
        protected DropDownList ddlLKSKeyType;
        protected TextBox txtLKSKeyValues;
        protected HtmlGenericControl pGetMultipleLeads;
        protected TextBox txtLeadAttributes;
        protected DropDownList ddlLookupFieldKey;
        protected TextBox txtLookupFieldValue;
        protected ToolButton btnSyncLead;
        protected HtmlGenericControl pSyncLead;
        protected TextBox txtLead1Attributes;
        protected DropDownList ddlLookupFieldKey1;
        protected TextBox txtLookupFieldValue1;
        protected TextBox txtLead2Attributes;
        protected DropDownList ddlLookupFieldKey2;
        protected TextBox txtLookupFieldValue2;
        protected HtmlGenericControl pSyncMultipleLeads;
        protected TextBox txtWinningLeadKey;
        protected TextBox txtLosingLeadKeyList;
        protected HtmlGenericControl pMergeLeads;
        protected Calendar cldCreatedAt;
        protected HtmlGenericControl pGetLeadChanges;
        protected DropDownList cboLeadKey;
        protected TextBox txtLeadValues;
        protected TextBox txtIncludeAttributes;
        protected TextBox txtBatchSize;
        protected TextBox txtStreamPosition;
        protected ToolButton btnGetMultipleLists;
        protected HtmlGenericControl pGetMultipleLists;
        protected DropDownList cboSource;
        protected TextBox txtCampaignForSourceName;
        protected CheckBox chkExactName;
        protected ToolButton btnGetCampaignsForSource;
        protected HtmlGenericControl pGetCampaignsForSource;
        protected DropDownList cboSourceRequestCampaign;
        protected TextBox txtLeadListRequestCampaign;
        protected Panel pnlRequestCampaign;
        protected TabStrip stripRequestCampaignMain;
        protected Tab tabRequestCampaignByID;
        protected Tab tabRequestCampaignByNames;
        protected Panel pnlRequestCampaignTabs;
        protected Panel pnlRequestCampaignByID;
        protected TextBox txtRequestCampaignId;
        protected ToolButton btnRequestCampaign;
        protected Panel pnlRequestCampaignByNames;
        protected TextBox txtRequestCampaignName;
        protected TextBox txtRequestCampaignProgramName;
        protected TextBox txtRequestCampaignProgramTokenList;
        protected ToolButton btnRequestCampaignByName;
        protected HtmlGenericControl pRequestCampaign;
        protected TextBox txtScheduleCampaignProgramName;
        protected TextBox txtScheduleCampaignName;
        protected Calendar dtpRuntAt;
        protected TextBox txtScheduleCampaignProgramTokenList;
        protected ToolButton btnSOAPScheduleCampaign;
        protected HtmlGenericControl pSOAPScheduleCampaign;
        protected TextBox txtTagType;
        protected TextBox txtTagValues;
        protected ToolButton btnGetChannels;
        protected HtmlGenericControl pGetChannels;
        protected TextBox txtGetTags_TagType;
        protected TextBox txtGetTags_TagValues;
        protected ToolButton btnGetTags;
        protected HtmlGenericControl pGetTags;
        protected DropDownList cboListOperation;
        protected DropDownList cboKeyType;
        protected TextBox txtOperationKeyValue;
        protected TextBox txtListMember;
        protected CheckBox chkStrict;
        protected ToolButton btnListOperation;
        protected HtmlGenericControl pListOperation;

        /// <summary>
        /// The comma separator splits every list-style text box. Entries are not trimmed, so for
        /// "City:Oslo, Zip:0150" the second attribute name is " Zip", with a leading space.
        /// </summary>
        private readonly char[] seperator = new char[]{','};
        /// <summary>
        /// The colon separator is always used with a count of 2, so only the first colon splits:
        /// "Note:a:b" yields name "Note" and value "a:b".
        /// </summary>
        private readonly char[] colonSeperator = new char[]{':'};
        private readonly char[] semicolonSeperator = new char[]{';'};
        /// <summary>
        /// Created with the page object, so each request gets its own service instance built from
        /// WorkingContext.Current at construction time.
        /// </summary>
        private readonly SOAPService _soapService=new SOAPService(WorkingContext.Current);
        protected void GetLead_Click(object sender, EventArgs e)
        {
            // Enum.Parse ignores case here but throws ArgumentException when the trimmed selected
            // value names no LeadKeyRef member.
            var selectedKeyType = Enum.Parse(typeof(LeadKeyRef), ddlKeyType.SelectedValue.Trim(), true);
            var selectedKeyValue = txtKeyValue.Text.Trim();
            var successGetLead = _soapService.GetLead((LeadKeyRef)selectedKeyType, selectedKeyValue);
            var sb = new StringBuilder();
            // If the response or its result is null, the element still becomes visible, but with
            // empty content.
            if (successGetLead!=null && successGetLead.result!=null)
            {
                foreach (var success in successGetLead.result.leadRecordList)
                {
                    // Each lead record is serialized to JSON and HTML-encoded before it goes into
                    // InnerHtml, so markup in lead data is shown as text. The literal <br/> is
                    // appended unencoded so it still breaks lines.
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pGetLead.InnerHtml = sb.ToString();
            pGetLead.Visible = true;

        }

        protected void GetMultipleLeads_Click(object sender, EventArgs e)
        {
            var selectedKeyType = Enum.Parse(typeof(LeadKeyRef), ddlLKSKeyType.SelectedValue.Trim(), true);
            // RemoveEmptyEntries drops blanks, so "a,,b," gives two key values. Values are not
            // trimmed.
            var selectedKeyValues = txtLKSKeyValues.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            var leadKeySelector = new LeadKeySelector()
            {
                keyType = (LeadKeyRef) selectedKeyType,
                keyValues = selectedKeyValues
            };

            // The include-attribute list, batch size and stream position are left empty here.
            // GetMultipleLists_Click supplies them from its own inputs.
            var successGetMultipleLeads = _soapService.GetMultipleLeads(leadKeySelector, null, 0, "");
            var sb = new StringBuilder();
            if (successGetMultipleLeads != null && successGetMultipleLeads.result != null)
            {
                foreach (var success in successGetMultipleLeads.result.leadRecordList)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pGetMultipleLeads.InnerHtml = sb.ToString();
            pGetMultipleLeads.Visible = true;
        }

        protected void SyncLead_Click(object sender, EventArgs e)
        {
            var attributes = new Dictionary<string, string>();
            // Builds a dictionary from "name:value" pairs. A pair missing either side, such as
            // ":x" or "x:", splits to one element because of RemoveEmptyEntries and is skipped. A
            // repeated name keeps its last value because the indexer overwrites.
            var strAttributes = txtLeadAttributes.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strAttribute in strAttributes)
            {
                var keyValuePair = strAttribute.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    attributes[keyValuePair[0]] = keyValuePair[1];
                }
            }

            // The lookup value goes into a different argument depending on the selection: the
            // third for "email", the fourth for "cookie", and the second as an int for "id".
            // int.Parse throws FormatException on non-numeric text. Any other selection yields
            // null and an empty result.
            var successSyncLead = ddlLookupFieldKey.SelectedValue switch
            {
                "email" => _soapService.SyncLead(attributes, 0, txtLookupFieldValue.Text, "", true),
                "id" => _soapService.SyncLead(attributes, int.Parse(txtLookupFieldValue.Text), "", "", true),
                "cookie" => _soapService.SyncLead(attributes, 0, "", txtLookupFieldValue.Text, true),
                _ => null
            };
            var sb = new StringBuilder();
            if (successSyncLead != null && successSyncLead.result != null)
            {
                // Only the single returned lead record is rendered, not the whole response.
                sb.AppendLine(HttpUtility.HtmlEncode(successSyncLead.result.leadRecord.ToJson()));
            }

            pSyncLead.InnerHtml = sb.ToString();
            pSyncLead.Visible = true;

        }

        protected void SyncMultipleLeads_Click(object sender, EventArgs e)
        {
            // Builds exactly two lead records, one from each input group, parsed the same way as
            // in SyncLead_Click but into MarketoAttribute lists.
            var leadRecords = new List<LeadRecord>();
            var attributes = new List<MarketoAttribute>();
            var strAttributes = txtLead1Attributes.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strAttribute in strAttributes)
            {
                var keyValuePair = strAttribute.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    attributes.Add(new MarketoAttribute(){attrName = keyValuePair[0], attrValue = keyValuePair[1]});
                }
            }
            var leadRecord = new LeadRecord(){leadAttributeList = attributes.ToArray()};
            // A selection other than "email" or "id" leaves the record identified only by its
            // attributes.
            switch(ddlLookupFieldKey1.SelectedValue)
            {
                case "email":
                    leadRecord.Email = txtLookupFieldValue1.Text;
                    break;
                case "id":
                    leadRecord.Id = int.Parse(txtLookupFieldValue1.Text);
                    // By the XmlSerializer convention for optional value-type fields, Id is only
                    // serialized when this flag is true. Setting Id alone would not send it.
                    leadRecord.IdSpecified = true;
                    break;
            }    
            leadRecords.Add(leadRecord);

            // Both lists are rebuilt, so the second record does not share attribute entries with
            // the first.
            attributes= new List<MarketoAttribute>();
            strAttributes = txtLead2Attributes.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strAttribute in strAttributes)
            {
                var keyValuePair = strAttribute.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    attributes.Add(new MarketoAttribute(){attrName = keyValuePair[0], attrValue = keyValuePair[1]});
                }
            }
            leadRecord = new LeadRecord(){leadAttributeList = attributes.ToArray()};
            switch(ddlLookupFieldKey2.SelectedValue)
            {
                case "email":
                    leadRecord.Email = txtLookupFieldValue2.Text;
                    break;
                case "id":
                    leadRecord.Id = int.Parse(txtLookupFieldValue2.Text);
                    leadRecord.IdSpecified = true;
                    break;
            }    
            leadRecords.Add(leadRecord);

            var successSyncMultipleLeads = _soapService.SyncMultipleLeads(leadRecords.ToArray(), true);
            var sb = new StringBuilder();
            if (successSyncMultipleLeads != null && successSyncMultipleLeads.result != null)
            {

                // One sync status per submitted record is expected in syncStatusList, and each is
                // rendered on its own line.
                foreach (var success in successSyncMultipleLeads.result.syncStatusList)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pSyncMultipleLeads.InnerHtml = sb.ToString();
            pSyncMultipleLeads.Visible = true;
        }

        protected void MergeLeads_Click(object sender, EventArgs e)
        {
            // The winning lead is described by one "name:value" key. The losing leads become a
            // single array of keys, wrapped as the only entry of an array of arrays.
            var winningLeadKeyList = new List<MarketoAttribute>();
            var losingLeadKeyListList = new List<MarketoAttribute[]>();
            var winningLead = txtWinningLeadKey.Text.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
            // Input without a colon, or with an empty side, leaves the winning key array empty,
            // but the call is still made.
            if (winningLead.Length >= 2)
            {
                var winningLeadAttributeKey = new MarketoAttribute()
                {
                    attrName=winningLead[0],
                    attrValue=winningLead[1]
                };
                winningLeadKeyList.Add(winningLeadAttributeKey);
            }

            var losingLeadKeyList = new List<MarketoAttribute>();
            // For "Id:12,Id:15", both attributes land in the same inner array. They therefore form
            // one losing entry with two keys, not two separate losing leads.
            var strAttributes = txtLosingLeadKeyList.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strAttribute in strAttributes)
            {
                var keyValuePair = strAttribute.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    losingLeadKeyList.Add(new MarketoAttribute() { attrName = keyValuePair[0], attrValue = keyValuePair[1] });
                }
            }
            // This outer entry is added even when no pair parsed, giving one empty inner array.
            losingLeadKeyListList.Add(losingLeadKeyList.ToArray());

            var successMergeLeads = _soapService.MergeLeads(winningLeadKeyList.ToArray(), losingLeadKeyListList.ToArray());
            var sb = new StringBuilder();
            if (successMergeLeads != null && successMergeLeads.result != null)
            {
                // Only the merge status of the result is rendered.
                sb.AppendLine(HttpUtility.HtmlEncode(successMergeLeads.result.mergeStatus.ToJson()));
            }

            pMergeLeads.InnerHtml = sb.ToString();
            pMergeLeads.Visible = true;
        }

        /// <summary>
        /// Reads the same key-type and key-value inputs as GetLead_Click. The output goes to the
        /// same pGetLead element, replacing whatever that handler showed.
        /// </summary>
        protected void GetLeadActivity_Click(object sender, EventArgs e)
        {
            var selectedKeyType = Enum.Parse(typeof(LeadKeyRef), ddlKeyType.SelectedValue.Trim(), true);
            var selectedKeyValue = txtKeyValue.Text.Trim();
            // The filter asks for two activity types: the enum's default value and FillOutForm.
            var typeFilter = new ActivityTypeFilter() { includeTypes = new[] { default(ActivityType), ActivityType.FillOutForm } };
            var successGetLeadActivity = _soapService.GetLeadActivity((LeadKeyRef)selectedKeyType, selectedKeyValue, typeFilter, 0, null);
            var sb = new StringBuilder();
            if (successGetLeadActivity != null)
            {
                // The whole response object is serialized here, not just its result, so the output
                // includes any envelope fields.
                sb.AppendLine(HttpUtility.HtmlEncode(successGetLeadActivity.ToJson()));
            }

            pGetLead.InnerHtml = sb.ToString();
            pGetLead.Visible = true;

        }

        protected void GetLeadChanges_Click(object sender, EventArgs e)
        {
            // The activity filter is fixed to the single name "Click Link". Only the start date
            // comes from the page.
            var actTypeFilter = new[] { "Click Link" };
            // When no date is picked, Calendar.SelectedDate returns DateTime.MinValue, and that
            // value is sent as the start position.
            var startPosition = new StreamPosition() { activityCreatedAt = cldCreatedAt.SelectedDate };
            var successGetLeadChanges = _soapService.GetLeadChanges(startPosition, actTypeFilter, 0, null);
            var sb = new StringBuilder();
            if (successGetLeadChanges != null)
            {
                sb.AppendLine(HttpUtility.HtmlEncode(successGetLeadChanges.ToJson()));
            }

            pGetLeadChanges.InnerHtml = sb.ToString();
            pGetLeadChanges.Visible = true;
        }

        protected void GetMultipleLists_Click(object sender, EventArgs e)
        {
            var leadKeySelector = new LeadKeySelector();
            // For a DropDownList, Text returns the selected value. Enum.Parse throws on an unknown
            // name rather than returning null, so the selector is filled whenever this line
            // completes.
            object selectedKeyType = Enum.Parse(typeof(LeadKeyRef), cboLeadKey.Text, true);
            if (selectedKeyType != null)
            {
                leadKeySelector.keyType = (LeadKeyRef)selectedKeyType;
                leadKeySelector.keyValues = txtLeadValues.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            }

            // TryParse sets batchSize to 0 when the text is empty or not a number, so "abc" sends
            // a batch size of 0.
            var batchSize = 0;
            int.TryParse(txtBatchSize.Text.Trim(), out batchSize);
            // The include-attribute list is comma-split without trimming. The stream position text
            // is trimmed and passed as is, empty when left blank.
            var successGetMultipleLeads = _soapService.GetMultipleLeads(leadKeySelector, txtIncludeAttributes.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries), batchSize, txtStreamPosition.Text.Trim());
            var sb = new StringBuilder();
            if (successGetMultipleLeads != null && successGetMultipleLeads.result != null)
            {
                foreach (var success in successGetMultipleLeads.result.leadRecordList)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pGetMultipleLists.InnerHtml = sb.ToString();
            pGetMultipleLists.Visible = true;
        }

        protected void GetCampaignsForSource_Click(object sender, EventArgs e)
        {
            // Only index 0 maps to MKTOWS. Every other selected index, including 1 and beyond,
            // maps to SALES.
            var reqCampSourceType = cboSource.SelectedIndex == 0 ? ReqCampSourceType.MKTOWS : ReqCampSourceType.SALES;
            var successGetCampaignForSource = _soapService.GetCampaignsForSource(reqCampSourceType, txtCampaignForSourceName.Text, chkExactName.Checked);
            var sb = new StringBuilder();
            if (successGetCampaignForSource != null && successGetCampaignForSource.result != null)
            {
                foreach (var success in successGetCampaignForSource.result.campaignRecordList)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pGetCampaignsForSource.InnerHtml = sb.ToString();
            pGetCampaignsForSource.Visible = true;
        }

        protected void RequestCampaign_Click(object sender, EventArgs e)
        {
            var reqCampSourceType = cboSourceRequestCampaign.SelectedIndex == 0 ? ReqCampSourceType.MKTOWS : ReqCampSourceType.SALES;

            var leadKeys = new List<LeadKey>();
            // Each comma-separated entry must look like "keytype:value". The key type is matched
            // case-insensitively against LeadKeyRef names. An entry without both parts is skipped,
            // and an unknown key type throws.
            var strLeads = txtLeadListRequestCampaign.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strLead in strLeads)
            {
                var keyValuePair = strLead.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    var selectedKeyType = Enum.Parse(typeof(LeadKeyRef), keyValuePair[0], true);
                    if (selectedKeyType != null)
                    {
                        var leadKey = new LeadKey() { keyType = (LeadKeyRef)selectedKeyType, keyValue = keyValuePair[1] };
                        leadKeys.Add(leadKey);
                    }
                }
            }
            int campId;

            // A non-numeric or empty campaign id leaves campId at 0, and the request is still sent
            // with that id.
            int.TryParse(txtRequestCampaignId.Text, out campId);
            var successRequestCampaign = _soapService.RequestCampaign(leadKeys, reqCampSourceType, campId);
            var sb = new StringBuilder();
            if (successRequestCampaign != null && successRequestCampaign.result != null)
            {
                // Only the result's success value is written. It is not passed through HtmlEncode
                // like the JSON outputs.
                sb.AppendLine(successRequestCampaign.result.success.ToString());
                sb.AppendLine("<br/>");
            }

            pRequestCampaign.InnerHtml = sb.ToString();
            pRequestCampaign.Visible = true;
        }

        /// <summary>
        /// Uses the same source dropdown and lead list box as RequestCampaign_Click. It identifies
        /// the campaign by campaign and program names instead of an id, plus program tokens.
        /// </summary>
        protected void RequestCampaignByName_Click(object sender, EventArgs e)
        {
            var reqCampSourceType = cboSourceRequestCampaign.SelectedIndex == 0 ? ReqCampSourceType.MKTOWS : ReqCampSourceType.SALES;

            var leadKeys = new List<LeadKey>();
            var strLeads = txtLeadListRequestCampaign.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strLead in strLeads)
            {
                var keyValuePair = strLead.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    var selectedKeyType = Enum.Parse(typeof(LeadKeyRef), keyValuePair[0], true);
                    if (selectedKeyType != null)
                    {
                        var leadKey = new LeadKey() { keyType = (LeadKeyRef)selectedKeyType, keyValue = keyValuePair[1] };
                        leadKeys.Add(leadKey);
                    }
                }
            }

            var attribs = new List<Attrib>();

            // Program tokens are "name:value" pairs separated by commas. For "my.token:a:b", the
            // name is "my.token" and the value is "a:b", because only the first colon splits.
            var attribsTokenList = txtRequestCampaignProgramTokenList.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var attribItem in attribsTokenList)
            {
                var nameValuePair = attribItem.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (nameValuePair.Length >= 2)
                {
                    attribs.Add(new Attrib() { name = nameValuePair[0], value = nameValuePair[1] });
                }
            }
            // The lead keys go in as a List rather than an array, and both names are passed
            // untrimmed.
            var successRequestCampaign = _soapService.RequestCampaign(leadKeys,reqCampSourceType, txtRequestCampaignName.Text, txtRequestCampaignProgramName.Text, attribs);
            var sb = new StringBuilder();
            if (successRequestCampaign != null && successRequestCampaign.result != null)
            {
                sb.AppendLine(successRequestCampaign.result.success.ToString());
                sb.AppendLine("<br/>");
            }

            // The result shares pRequestCampaign with RequestCampaign_Click, so whichever ran last
            // is what shows.
            pRequestCampaign.InnerHtml = sb.ToString();
            pRequestCampaign.Visible = true;
        }

        /// <summary>
        /// Schedules a campaign by program and campaign name at the date picked in dtpRuntAt, with
        /// program tokens parsed like those in RequestCampaignByName_Click.
        /// </summary>
        protected void soapScheduleCampaign_Click(object sender, EventArgs e)
        {
            var attribs = new List<Attrib>();

            var attribsTokenList = txtScheduleCampaignProgramTokenList.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var attribItem in attribsTokenList)
            {
                var nameValuePair = attribItem.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (nameValuePair.Length >= 2)
                {
                    attribs.Add(new Attrib() { name = nameValuePair[0], value = nameValuePair[1] });
                }
            }
            // If no date was picked, SelectedDate is DateTime.MinValue, and that is sent as the
            // run time.
            var successScheduleCampaign = _soapService.ScheduleCampaign(txtScheduleCampaignProgramName.Text, txtScheduleCampaignName.Text,dtpRuntAt.SelectedDate,attribs);
            var sb = new StringBuilder();
            if (successScheduleCampaign != null && successScheduleCampaign.result != null)
            {
                sb.AppendLine(successScheduleCampaign.result.success.ToString());
                sb.AppendLine("<br/>");
            }

            pSOAPScheduleCampaign.InnerHtml = sb.ToString();
            pSOAPScheduleCampaign.Visible = true;
        }
        protected void GetChannels_Click(object sender, EventArgs e)
        {

                // An empty or whitespace-only tag type sends null, meaning no tag filter.
                // Otherwise one Tag is built with the trimmed type and the comma-split values.
                var tags = string.IsNullOrEmpty(txtTagType.Text.Trim())
                    ? null
                    : new Tag() {type = txtTagType.Text.Trim(), values = txtTagValues.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries)};
                   var successGetChannels = _soapService.GetChannels(tags);
            var sb = new StringBuilder();
            if (successGetChannels != null && successGetChannels.result != null)
            {
                // Each tag returned in the result is rendered as its own JSON line.
                foreach (var success in successGetChannels.result.tags)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pGetChannels.InnerHtml = sb.ToString();
            pGetChannels.Visible = true;
        }

        protected void GetTags_Click(object sender, EventArgs e)
        {
            var tags = new List<Tag>();
            // As in GetChannels_Click, the tag is built from the type and values boxes. Here it is
            // wrapped in a list for the service call.
            var tag = string.IsNullOrEmpty(txtGetTags_TagType.Text.Trim())
                ? null
                : new Tag() {type = txtGetTags_TagType.Text.Trim(), values = txtGetTags_TagValues.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries)};
                tags.Add(tag);

                var successGetTags = _soapService.GetTags(tags);
            var sb = new StringBuilder();
            if (successGetTags != null && successGetTags.result != null)
            {
                // The output walks the result's tagList rather than its tags field.
                foreach (var success in successGetTags.result.tagList)
                {
                    sb.AppendLine(HttpUtility.HtmlEncode(success.ToJson()));
                    sb.AppendLine("<br/>");
                }
            }

            pGetTags.InnerHtml = sb.ToString();
            pGetTags.Visible = true;
        }

        protected void ListOperation_Click(object sender, EventArgs e)
        {
            // Both enums are parsed case-insensitively from the dropdown text. An unmatched name
            // throws ArgumentException before any service call is made.
            var listOperationType = Enum.Parse(typeof(ListOperationType), cboListOperation.Text, true);
            var keyType = Enum.Parse(typeof(ListKeyType), cboKeyType.Text, true);

            var leadKeyArray = new List<LeadKey>();
            // List members use the same "keytype:value" comma-separated format as the campaign
            // lead lists.
            var strLeads = txtListMember.Text.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var strLead in strLeads)
            {
                var keyValuePair = strLead.Split(colonSeperator, 2, StringSplitOptions.RemoveEmptyEntries);
                if (keyValuePair.Length >= 2)
                {
                    var selectedKeyType = Enum.Parse(typeof(LeadKeyRef), keyValuePair[0], true);
                    if (selectedKeyType != null)
                    {
                        var leadKey = new LeadKey() { keyType = (LeadKeyRef)selectedKeyType, keyValue = keyValuePair[1] };
                        leadKeyArray.Add(leadKey);
                    }
                }
            }

            // The list key value is trimmed. chkStrict's state is passed through as the final
            // argument.
            var successListOperation = _soapService.ListOperation((ListOperationType)listOperationType, (ListKeyType)keyType, txtOperationKeyValue.Text.Trim(), leadKeyArray.ToArray(), chkStrict.Checked);
            if (successListOperation != null && successListOperation.result != null)
            {
                var sb = new StringBuilder();
                // When the result carries per-member statuses, each is rendered as JSON. Otherwise
                // only the overall success value is shown.
                if (successListOperation.result.statusList != null)
                {
                    foreach (var successItem in successListOperation.result.statusList)
                    {
                        sb.AppendLine(HttpUtility.HtmlEncode(successItem.ToJson()));
                        sb.AppendLine("<br/>");
                    }
                    pListOperation.InnerHtml = sb.ToString();
                }
                else
                {
                    pListOperation.InnerHtml = successListOperation.result.success.ToString();
                }
            }
            else
            {
                // A null response or result is reported as the literal text "Not found" instead of
                // an empty element.
                pListOperation.InnerHtml = "Not found";
            }
            pListOperation.Visible = true;
        }
    }
}
