<%@ Control Language="C#" AutoEventWireup="false" Inherits="EPiServer.MarketingAutomationIntegration.Silverpop.Views.Silverpop.Admin.Settings" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<p id="pStatusMessage" runat="server" visible="false"></p>
<fieldset>
    <legend><%= Translate("/episerver/silverpop/admin/engage") %></legend>
    <div><%= Translate("/episerver/silverpop/admin/podnumber") %> <asp:TextBox ID="txtPodNumber" runat="server" /></div>
    <div><%= Translate("/episerver/silverpop/admin/clientid") %> <asp:TextBox ID="txtClientId" runat="server" /></div>
    <div><%= Translate("/episerver/silverpop/admin/clientsecret") %> <asp:TextBox ID="txtClientSecret" runat="server" /></div>
    <div><%= Translate("/episerver/silverpop/admin/refreshtoken") %> <asp:TextBox ID="txtRefreshToken" runat="server" /></div>
</fieldset>
<fieldset>
    <legend><%= Translate("/episerver/silverpop/admin/trackingscripts") %></legend>
    <asp:RadioButtonList ID="rblScriptOption" runat="server" />
    <asp:TextBox ID="txtCustomTracking" runat="server" TextMode="MultiLine" />
</fieldset>
<fieldset>
    <legend><%= Translate("/episerver/silverpop/admin/mailingdefaults") %></legend>
    <div><%= Translate("/episerver/silverpop/admin/fromname") %> <asp:TextBox ID="txtFromName" runat="server" /></div>
    <div><%= Translate("/episerver/silverpop/admin/fromaddress") %> <asp:TextBox ID="txtFromAddress" runat="server" /></div>
    <div><%= Translate("/episerver/silverpop/admin/replytoaddress") %> <asp:TextBox ID="txtReplyToAddress" runat="server" /></div>
</fieldset>
<EPiServerUI:ToolButton ID="btnSave" runat="server" OnClick="Save_Click" Text="Save" />
