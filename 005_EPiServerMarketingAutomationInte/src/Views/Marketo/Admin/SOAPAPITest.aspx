<%@ Page Language="C#" AutoEventWireup="false" Inherits="EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin.SOAPAPITest" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Marketo SOAP API test</title></head>
<body>
<form id="form1" runat="server">
<EPiServerUI:RefreshFrame ID="frameUpdater" runat="server" />
<p id="pStatusMessage" runat="server" visible="false"></p>
<fieldset><legend>Lead</legend>
    Key type <asp:DropDownList ID="ddlKeyType" runat="server"><asp:ListItem>IDNUM</asp:ListItem><asp:ListItem>COOKIE</asp:ListItem><asp:ListItem>EMAIL</asp:ListItem><asp:ListItem>LEADOWNEREMAIL</asp:ListItem><asp:ListItem>SFDCACCOUNTID</asp:ListItem><asp:ListItem>SFDCCONTACTID</asp:ListItem><asp:ListItem>SFDCLEADID</asp:ListItem><asp:ListItem>SFDCLEADOWNERID</asp:ListItem><asp:ListItem>SFDCOPPTYID</asp:ListItem></asp:DropDownList>
    Key value <asp:TextBox ID="txtKeyValue" runat="server" />
    <EPiServerUI:ToolButton runat="server" OnClick="GetLead_Click" Text="Get lead" />
    <EPiServerUI:ToolButton runat="server" OnClick="GetLeadActivity_Click" Text="Get lead activity" />
    <p id="pGetLead" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Multiple leads</legend>
    Key type <asp:DropDownList ID="ddlLKSKeyType" runat="server"><asp:ListItem>IDNUM</asp:ListItem><asp:ListItem>COOKIE</asp:ListItem><asp:ListItem>EMAIL</asp:ListItem><asp:ListItem>LEADOWNEREMAIL</asp:ListItem><asp:ListItem>SFDCACCOUNTID</asp:ListItem><asp:ListItem>SFDCCONTACTID</asp:ListItem><asp:ListItem>SFDCLEADID</asp:ListItem><asp:ListItem>SFDCLEADOWNERID</asp:ListItem><asp:ListItem>SFDCOPPTYID</asp:ListItem></asp:DropDownList>
    Key values <asp:TextBox ID="txtLKSKeyValues" runat="server" />
    <EPiServerUI:ToolButton runat="server" OnClick="GetMultipleLeads_Click" Text="Get leads" />
    <p id="pGetMultipleLeads" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Sync lead</legend>
    Attributes (name:value,...) <asp:TextBox ID="txtLeadAttributes" runat="server" />
    Lookup <asp:DropDownList ID="ddlLookupFieldKey" runat="server"><asp:ListItem>email</asp:ListItem><asp:ListItem>id</asp:ListItem><asp:ListItem>cookie</asp:ListItem></asp:DropDownList>
    Value <asp:TextBox ID="txtLookupFieldValue" runat="server" />
    <EPiServerUI:ToolButton ID="btnSyncLead" runat="server" OnClick="SyncLead_Click" Text="Sync lead" />
    <p id="pSyncLead" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Sync multiple leads</legend>
    Lead 1 attributes <asp:TextBox ID="txtLead1Attributes" runat="server" />
    Lookup <asp:DropDownList ID="ddlLookupFieldKey1" runat="server"><asp:ListItem>email</asp:ListItem><asp:ListItem>id</asp:ListItem></asp:DropDownList>
    Value <asp:TextBox ID="txtLookupFieldValue1" runat="server" />
    Lead 2 attributes <asp:TextBox ID="txtLead2Attributes" runat="server" />
    Lookup <asp:DropDownList ID="ddlLookupFieldKey2" runat="server"><asp:ListItem>email</asp:ListItem><asp:ListItem>id</asp:ListItem></asp:DropDownList>
    Value <asp:TextBox ID="txtLookupFieldValue2" runat="server" />
    <EPiServerUI:ToolButton runat="server" OnClick="SyncMultipleLeads_Click" Text="Sync leads" />
    <p id="pSyncMultipleLeads" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Merge leads</legend>
    Winning lead (name:value) <asp:TextBox ID="txtWinningLeadKey" runat="server" />
    Losing lead (name:value,...) <asp:TextBox ID="txtLosingLeadKeyList" runat="server" />
    <EPiServerUI:ToolButton runat="server" OnClick="MergeLeads_Click" Text="Merge leads" />
    <p id="pMergeLeads" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Lead changes</legend>
    Created since <asp:Calendar ID="cldCreatedAt" runat="server" />
    <EPiServerUI:ToolButton runat="server" OnClick="GetLeadChanges_Click" Text="Get lead changes" />
    <p id="pGetLeadChanges" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Leads by key</legend>
    Key type <asp:DropDownList ID="cboLeadKey" runat="server"><asp:ListItem>IDNUM</asp:ListItem><asp:ListItem>COOKIE</asp:ListItem><asp:ListItem>EMAIL</asp:ListItem><asp:ListItem>LEADOWNEREMAIL</asp:ListItem><asp:ListItem>SFDCACCOUNTID</asp:ListItem><asp:ListItem>SFDCCONTACTID</asp:ListItem><asp:ListItem>SFDCLEADID</asp:ListItem><asp:ListItem>SFDCLEADOWNERID</asp:ListItem><asp:ListItem>SFDCOPPTYID</asp:ListItem></asp:DropDownList>
    Key values <asp:TextBox ID="txtLeadValues" runat="server" />
    Include attributes <asp:TextBox ID="txtIncludeAttributes" runat="server" />
    Batch size <asp:TextBox ID="txtBatchSize" runat="server" />
    Stream position <asp:TextBox ID="txtStreamPosition" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetMultipleLists" runat="server" OnClick="GetMultipleLists_Click" Text="Get leads" />
    <p id="pGetMultipleLists" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Campaigns for source</legend>
    Source <asp:DropDownList ID="cboSource" runat="server"><asp:ListItem>MKTOWS</asp:ListItem><asp:ListItem>SALES</asp:ListItem></asp:DropDownList>
    Name <asp:TextBox ID="txtCampaignForSourceName" runat="server" />
    <asp:CheckBox ID="chkExactName" runat="server" Text="Exact name" />
    <EPiServerUI:ToolButton ID="btnGetCampaignsForSource" runat="server" OnClick="GetCampaignsForSource_Click" Text="Get campaigns" />
    <p id="pGetCampaignsForSource" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Request campaign</legend>
    Source <asp:DropDownList ID="cboSourceRequestCampaign" runat="server"><asp:ListItem>MKTOWS</asp:ListItem><asp:ListItem>SALES</asp:ListItem></asp:DropDownList>
    Leads (keyType:value,...) <asp:TextBox ID="txtLeadListRequestCampaign" runat="server" />
    <asp:Panel ID="pnlRequestCampaign" runat="server"><EPiServerUI:TabStrip ID="stripRequestCampaignMain" runat="server"><EPiServerUI:Tab ID="tabRequestCampaignByID" runat="server" Text="By id" /><EPiServerUI:Tab ID="tabRequestCampaignByNames" runat="server" Text="By names" /></EPiServerUI:TabStrip>
    <asp:Panel ID="pnlRequestCampaignTabs" runat="server"><asp:Panel ID="pnlRequestCampaignByID" runat="server">Campaign id <asp:TextBox ID="txtRequestCampaignId" runat="server" /> <EPiServerUI:ToolButton ID="btnRequestCampaign" runat="server" OnClick="RequestCampaign_Click" Text="Request campaign" /></asp:Panel>
    <asp:Panel ID="pnlRequestCampaignByNames" runat="server">Campaign <asp:TextBox ID="txtRequestCampaignName" runat="server" /> Program <asp:TextBox ID="txtRequestCampaignProgramName" runat="server" /> Tokens (name:value,...) <asp:TextBox ID="txtRequestCampaignProgramTokenList" runat="server" /> <EPiServerUI:ToolButton ID="btnRequestCampaignByName" runat="server" OnClick="RequestCampaignByName_Click" Text="Request campaign" /></asp:Panel></asp:Panel></asp:Panel>
    <p id="pRequestCampaign" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Schedule campaign</legend>
    Program <asp:TextBox ID="txtScheduleCampaignProgramName" runat="server" />
    Campaign <asp:TextBox ID="txtScheduleCampaignName" runat="server" />
    Run at <asp:Calendar ID="dtpRuntAt" runat="server" />
    Tokens (name:value,...) <asp:TextBox ID="txtScheduleCampaignProgramTokenList" runat="server" />
    <EPiServerUI:ToolButton ID="btnSOAPScheduleCampaign" runat="server" OnClick="soapScheduleCampaign_Click" Text="Schedule campaign" />
    <p id="pSOAPScheduleCampaign" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Channels</legend>
    Tag type <asp:TextBox ID="txtTagType" runat="server" />
    Tag values <asp:TextBox ID="txtTagValues" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetChannels" runat="server" OnClick="GetChannels_Click" Text="Get channels" />
    <p id="pGetChannels" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Tags</legend>
    Tag type <asp:TextBox ID="txtGetTags_TagType" runat="server" />
    Tag values <asp:TextBox ID="txtGetTags_TagValues" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetTags" runat="server" OnClick="GetTags_Click" Text="Get tags" />
    <p id="pGetTags" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>List operation</legend>
    Operation <asp:DropDownList ID="cboListOperation" runat="server"><asp:ListItem>ADDTOLIST</asp:ListItem><asp:ListItem>ISMEMBEROFLIST</asp:ListItem><asp:ListItem>REMOVEFROMLIST</asp:ListItem></asp:DropDownList>
    List key type <asp:DropDownList ID="cboKeyType" runat="server"><asp:ListItem>MKTOLISTNAME</asp:ListItem><asp:ListItem>MKTOSALESUSERID</asp:ListItem><asp:ListItem>SFDCLEADOWNERID</asp:ListItem></asp:DropDownList>
    List key <asp:TextBox ID="txtOperationKeyValue" runat="server" />
    Leads (keyType:value,...) <asp:TextBox ID="txtListMember" runat="server" />
    <asp:CheckBox ID="chkStrict" runat="server" Text="Strict" />
    <EPiServerUI:ToolButton ID="btnListOperation" runat="server" OnClick="ListOperation_Click" Text="Run" />
    <p id="pListOperation" runat="server" visible="false"></p>
</fieldset>
</form>
</body>
</html>
