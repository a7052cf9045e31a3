<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PersonalizationEdit.ascx.cs" Inherits="EPiServer.MarketingAutomationIntegration.Views.Edit.DynamicContent.PersonalizationEdit" %>
<asp:Panel ID="Data" runat="server">
    <p>
        <asp:Label ID="lblDatabase" runat="server" AssociatedControlID="ddlDatabase"><%= Translate("/episerver/mai/dynamiccontent/database") %></asp:Label>
        <asp:DropDownList ID="ddlDatabase" runat="server" AutoPostBack="true" />
    </p>
    <p><asp:Label ID="lblDraggable" runat="server"><%= Translate("/episerver/mai/dynamiccontent/columns") %></asp:Label></p>
    <asp:Panel ID="pnlDraggable" runat="server" />
    <p><asp:Label ID="lblSystem" runat="server"><%= Translate("/episerver/mai/dynamiccontent/newline") %></asp:Label></p>
    <p><asp:Label ID="lblDroppable" runat="server" AssociatedControlID="txtDroppable"><%= Translate("/episerver/mai/dynamiccontent/text") %></asp:Label></p>
    <textarea id="txtDroppable" runat="server" rows="8" cols="60"></textarea>
</asp:Panel>
<asp:Panel ID="pnlError" runat="server" Visible="false" />
<script type="text/javascript">
    // A column tag dropped (or clicked) is put into the text as its %%column%% placeholder.
    (function () {
        var text = document.getElementById("<%= txtDroppable.ClientID %>");
        var tags = document.getElementById("<%= pnlDraggable.ClientID %>").getElementsByTagName("div");
        for (var i = 0; i < tags.length; i++) {
            tags[i].draggable = true;
            tags[i].ondragstart = function (e) { e.dataTransfer.setData("text", "%%" + this.innerText + "%%"); };
            tags[i].onclick = function () { text.value += "%%" + this.innerText + "%%"; };
        }
    })();
</script>
