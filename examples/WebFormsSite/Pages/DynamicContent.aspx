<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebFormsSite.DynamicContentPage, WebFormsSite" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Personalization dynamic content</title></head>
<body>
    <form id="form1" runat="server">
        <h1>Personalization dynamic content</h1>
        <asp:ValidationSummary ID="summary" runat="server" />
        <asp:PlaceHolder ID="editor" runat="server" />
        <asp:Button ID="save" runat="server" Text="Save" />
        <p id="saved" runat="server" visible="false">Saved. <a href="/cms/page">Show the page</a></p>
    </form>
</body>
</html>
