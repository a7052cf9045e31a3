<%@ Page Language="C#" AutoEventWireup="false" Inherits="EPiServer.MarketingAutomationIntegration.Views.Admin.Settings" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%= Translate("/episerver/mai/admin/displayname") %></title>
</head>
<body>
    <form id="form1" runat="server">
        <h1><%= Translate("/episerver/mai/admin/displayname") %></h1>
        <asp:PlaceHolder ID="phSettings" runat="server" />
    </form>
</body>
</html>
