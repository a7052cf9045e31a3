<%@ Page Language="C#" AutoEventWireup="false" Inherits="Episerver.Marketing.Connector.Silverpop.Views.Admin.Settings" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Silverpop Connector</title>
    <script type="text/javascript">
        function confirmRemove(nameId) {
            return confirm('Remove ' + document.getElementById(nameId).value + '?');
        }
        function OnClick_ScriptOptionChanged(optionsId, defaultId, customId, errorId) {
            var selected = document.querySelector('#' + optionsId + ' input:checked').value;
            document.getElementById(defaultId).style.display = selected === 'DefaultScripts' ? 'block' : 'none';
            document.getElementById(customId).style.display = selected === 'CustomScripts' ? 'block' : 'none';
            document.getElementById(errorId).style.display = 'none';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p id="parentStatusMessage" runat="server"></p>
        <asp:Button ID="uxAdd" runat="server" OnClick="AddClick" />
        <asp:PlaceHolder ID="ConnectorControlsContainer" runat="server" />
    </form>
</body>
</html>
