<%@ Control Language="C#" AutoEventWireup="false" Inherits="EPiServer.MarketingAutomationIntegration.Marketo.Views.Marketo.Admin.Settings" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<EPiServerUI:RefreshFrame ID="frameUpdater" runat="server" />
<p id="pStatusMessage" runat="server" visible="false"></p>
<div id="divSettings" runat="server">
    <fieldset>
        <legend><%= Translate("/episerver/marketo/admin/rest") %></legend>
        <div><%= Translate("/episerver/marketo/admin/restendpoint") %> <asp:TextBox ID="txtEndpoint" runat="server" /></div>
        <div><%= Translate("/episerver/marketo/admin/clientid") %> <asp:TextBox ID="txtClientId" runat="server" /></div>
        <div><%= Translate("/episerver/marketo/admin/clientsecret") %> <asp:TextBox ID="txtClientSecret" runat="server" /></div>
    </fieldset>
    <fieldset>
        <legend><%= Translate("/episerver/marketo/admin/soap") %></legend>
        <div><%= Translate("/episerver/marketo/admin/soapendpoint") %> <asp:TextBox ID="txtEndpointUrl" runat="server" /></div>
        <div><%= Translate("/episerver/marketo/admin/userid") %> <asp:TextBox ID="txtUserId" runat="server" /></div>
        <div><%= Translate("/episerver/marketo/admin/encryptionkey") %> <asp:TextBox ID="txtEncryptionKey" runat="server" /></div>
    </fieldset>
    <fieldset>
        <legend><%= Translate("/episerver/marketo/admin/trackingcode") %></legend>
        <input type="radio" id="optUseTrackingCode" name="trackingCode" runat="server" /> <%= Translate("/episerver/marketo/admin/usetrackingcode") %>
        <input type="radio" id="optNoTrackingCode" name="trackingCode" runat="server" /> <%= Translate("/episerver/marketo/admin/notrackingcode") %>
        <div id="divTrackingCode" runat="server"><asp:TextBox ID="txtTracking" runat="server" TextMode="MultiLine" /></div>
        <asp:CustomValidator ID="cvTrackingCode" runat="server" OnServerValidate="ValidateTrackingCode" Display="None" />
    </fieldset>
    <EPiServerUI:ToolButton ID="btnSave" runat="server" OnClick="Save_Click" Text="Save" />
</div>
