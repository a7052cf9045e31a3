<%@ Page Language="C#" AutoEventWireup="false" Inherits="Episerver.Marketing.Connector.Framework.Views.Admin.Settings" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%= Translate("/episerver/marketing/connectors/admin/globalsettings/displayname") %></title>
</head>
<body>
    <form id="form1" runat="server">
        <h1><%= Translate("/episerver/marketing/connectors/admin/globalsettings/displayname") %></h1>
        <p id="statusMessage" runat="server" visible="false"></p>
        <div><asp:CheckBox ID="chkEnableFormsAutofill" runat="server" /> <asp:Label ID="lblEnableFormsAutofill" runat="server" AssociatedControlID="chkEnableFormsAutofill" /></div>
        <div><asp:CheckBox ID="chkHideSubmissionError" runat="server" /> <asp:Label ID="lblHideSubmissionError" runat="server" AssociatedControlID="chkHideSubmissionError" /></div>
        <div id="divFailureMessage" runat="server">
            <asp:Label ID="lblFormSubmissionFailureMessage" runat="server" AssociatedControlID="uxFormSubmissionFailureMessage" />
            <asp:TextBox ID="uxFormSubmissionFailureMessage" runat="server" />
        </div>
        <asp:Button ID="uxSave" runat="server" OnClick="uxSave_OnClick" Text="Save" />
    </form>
</body>
</html>
