<%@ Page Language="C#" AutoEventWireup="false" Inherits="EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin.RESTAPITest" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Marketo REST API test</title></head>
<body>
<form id="form1" runat="server">
<EPiServerUI:RefreshFrame ID="frameUpdater" runat="server" />
<p id="pStatusMessage" runat="server" visible="false"></p>
<fieldset><legend>OAuth</legend>
    <asp:CheckBox ID="chkIgnoreCache" runat="server" Text="Ignore cache" />
    <EPiServerUI:ToolButton ID="btnGetOAuthToken" runat="server" OnClick="GetOAuthToken_Click" Text="Get OAuth token" />
    <p id="pGetOAuthToken" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Campaigns</legend>
    Ids <asp:TextBox ID="txtCampaignID" runat="server" />
    Names <asp:TextBox ID="txtCampaignName" runat="server" />
    Program names <asp:TextBox ID="txtProgramName" runat="server" />
    Workspace names <asp:TextBox ID="txtWorkspaceName" runat="server" />
    Batch size <asp:TextBox ID="txtBatchSize" runat="server" />
    Next page token <asp:TextBox ID="txtNextPageToken" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetCampaigns" runat="server" OnClick="GetCampaigns_Click" Text="Get campaigns" />
    <p id="pGetCampaigns" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Campaign</legend>
    Id <asp:TextBox ID="txtID" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetCampaign" runat="server" OnClick="GetCampaign_Click" Text="Get campaign" />
    <p id="pGetCampaign" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Request campaign</legend>
    Campaign id <asp:TextBox ID="txtCampID" runat="server" />
    Lead ids <asp:TextBox ID="txtLeadIDCollection" runat="server" />
    Tokens (name:value;...) <asp:TextBox ID="txtToken" runat="server" />
    <EPiServerUI:ToolButton ID="btnUpdateCampaign" runat="server" OnClick="UpdateCampaign_Click" Text="Request campaign" />
    <p id="pUpdateCampaign" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Schedule campaign</legend>
    Campaign id <asp:TextBox ID="txtCID" runat="server" />
    Run at <asp:TextBox ID="txtRunAt" runat="server" />
    Tokens (name:value;...) <asp:TextBox ID="txtTokenValues" runat="server" />
    <EPiServerUI:ToolButton ID="btnScheduleCampaign" runat="server" OnClick="ScheduleCampaign_Click" Text="Schedule campaign" />
    <p id="pScheduleCampaign" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Lead by id</legend>
    Lead id <asp:TextBox ID="txtLeadID" runat="server" />
    <EPiServerUI:ToolButton ID="txtGetLeadById" runat="server" OnClick="GetLeadById_Click" Text="Get lead" />
    <p id="pGetLeadById" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Leads by filter</legend>
    Filter type <asp:TextBox ID="txtFilterType" runat="server" />
    Filter values <asp:TextBox ID="txtFilterValues" runat="server" />
    Batch size <asp:TextBox ID="txtBatchSizeForLead1" runat="server" />
    Next page token <asp:TextBox ID="txtNextPageTokenForLead1" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetMultipleLeadsByFilterType" runat="server" OnClick="GetMultipleLeadsByFilterType_Click" Text="Get leads" />
    <p id="pGetMultipleLeadsByFilterType" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Leads by list</legend>
    List id <asp:TextBox ID="txtLeadByListID" runat="server" />
    Batch size <asp:TextBox ID="txtBatchSizeForLead2" runat="server" />
    Next page token <asp:TextBox ID="txtNextPageTokenForLead2" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetMultipleLeadsByListId" runat="server" OnClick="GetMultipleLeadsByListId_Click" Text="Get leads" />
    <p id="pGetMultipleLeadsByListId" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Add leads to list</legend>
    List id <asp:TextBox ID="txtListID" runat="server" />
    Lead ids <asp:TextBox ID="txtLeadIds" runat="server" />
    <EPiServerUI:ToolButton ID="btnAddLeadsToList" runat="server" OnClick="AddLeadsToList_Click" Text="Add" />
    <p id="pAddLeadsToList" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Remove leads from list</legend>
    List id <asp:TextBox ID="txtSourceListID" runat="server" />
    Lead ids <asp:TextBox ID="txtSourceLeadIds" runat="server" />
    <EPiServerUI:ToolButton ID="btnRemoveLeadsFromList" runat="server" OnClick="RemoveLeadsFromList_Click" Text="Remove" />
    <p id="pRemoveLeadsFromList" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Member of list</legend>
    List id <asp:TextBox ID="txtMemberListID" runat="server" />
    Lead ids <asp:TextBox ID="txtMemberLeadIds" runat="server" />
    <EPiServerUI:ToolButton ID="btnMemberOfList" runat="server" OnClick="MemberOfList_Click" Text="Check" />
    <p id="pMemberOfList" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Create or update lead</legend>
    Leads (field:value;...) <asp:TextBox ID="txtLeadRecord" runat="server" />
    Lookup field <asp:TextBox ID="txtLookupField" runat="server" />
    <EPiServerUI:ToolButton ID="btnCreateOrUpdateLead" runat="server" OnClick="CreateOrUpdateLead_Click" Text="Create or update" />
    <p id="pCreateOrUpdateLead" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>List by id</legend>
    List id <asp:TextBox ID="txtSearchListID" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetListById" runat="server" OnClick="GetListById_Click" Text="Get list" />
    <p id="pGetListById" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Lists</legend>
    Ids <asp:TextBox ID="txtListIDs" runat="server" />
    Names <asp:TextBox ID="txtListName" runat="server" />
    Program names <asp:TextBox ID="txtProgramNameForList" runat="server" />
    Workspace names <asp:TextBox ID="txtWorkspaceNameForList" runat="server" />
    Batch size <asp:TextBox ID="txtBatchSizeForList" runat="server" />
    Next page token <asp:TextBox ID="txtNextPageTokenForList" runat="server" />
    <EPiServerUI:ToolButton ID="btnGetMultipleLists" runat="server" OnClick="GetMultipleLists_Click" Text="Get lists" />
    <p id="pGetMultipleLists" runat="server" visible="false"></p>
</fieldset>
<fieldset><legend>Describe</legend>
    <EPiServerUI:ToolButton ID="btnDescribe" runat="server" OnClick="Describe_Click" Text="Describe leads" />
    <p id="pDescribe" runat="server" visible="false"></p>
</fieldset>
</form>
</body>
</html>
