<%@ Control Language="C#" AutoEventWireup="false" Inherits="Episerver.Marketing.Connector.Silverpop.Views.Admin.SettingsControl" %>
<%@ Import Namespace="EPiServer.Framework.Localization" %>
<fieldset>
    <legend id="controlDescription" runat="server"></legend>
    <p id="pErrorMessage" runat="server" visible="false"></p>
    <p id="pStatusMessage" runat="server" visible="false"></p>
    <div><asp:Label ID="lblConnectorName" runat="server" AssociatedControlID="uxConnectorName"><%= LocalizationService.Current.GetString("/episerver/silverpop/admin/connectorname") %></asp:Label>
        <asp:TextBox ID="uxConnectorName" runat="server" /> <asp:Label ID="uxConnectorNameRequired" runat="server" /></div>
    <div><%= LocalizationService.Current.GetString("/episerver/silverpop/admin/podnumber") %>
        <asp:DropDownList ID="ddlEngagePodNumber" runat="server">
            <asp:ListItem>0</asp:ListItem><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem>
            <asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem>
        </asp:DropDownList></div>
    <div><%= LocalizationService.Current.GetString("/episerver/silverpop/admin/clientid") %>
        <asp:TextBox ID="txtClientId" runat="server" /> <asp:Label ID="uxClientIdRequired" runat="server" /></div>
    <div><%= LocalizationService.Current.GetString("/episerver/silverpop/admin/clientsecret") %>
        <asp:TextBox ID="txtClientSecret" runat="server" /> <asp:Label ID="uxClientSecretRequired" runat="server" /></div>
    <div><%= LocalizationService.Current.GetString("/episerver/silverpop/admin/refreshtoken") %>
        <asp:TextBox ID="txtoAuthRefreshToken" runat="server" /> <asp:Label ID="uxRefreshTokenRequired" runat="server" /></div>
    <div><asp:Label ID="lblIncludeAllLists" runat="server" AssociatedControlID="chkIncludeAllLists" /> <asp:CheckBox ID="chkIncludeAllLists" runat="server" /></div>
    <div><asp:Label ID="lblDatabaseFolderId" runat="server" AssociatedControlID="txtDatabaseFolderId" /> <asp:TextBox ID="txtDatabaseFolderId" runat="server" /></div>
    <div id="divTrackingScripts" runat="server">
        <asp:RadioButtonList ID="rbScriptOption" runat="server" />
        <asp:TextBox ID="txtDefaultTracking" runat="server" TextMode="MultiLine" />
        <asp:TextBox ID="txtCustomTracking" runat="server" TextMode="MultiLine" />
    </div>
    <asp:Button ID="uxEdit" runat="server" OnClick="EditClick" />
    <asp:Button ID="uxSave" runat="server" OnClick="SaveClick" />
    <asp:Button ID="uxRemove" runat="server" OnClick="RemoveClick" />
</fieldset>
