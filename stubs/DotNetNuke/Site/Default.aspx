<%@ Page Language="C#" AutoEventWireup="false" Inherits="DotNetNuke.Framework.CDefault" %>
<%-- Stand-in for DNN's Default.aspx: shows the module control chosen by the query string (see CDefault). --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Site</title>
    <style>
        body { font-family: sans-serif; margin: 1em 2em; }
        ul.nav, ul.actions { list-style: none; padding: 0; }
        ul.nav li, ul.actions li { display: inline; margin-right: 1em; }
        .dnnFormMessage { padding: .5em; margin: .5em 0; border: 1px solid #ccc; }
        .dnnFormSuccess { background: #dfd; } .dnnFormInfo { background: #def; }
        .dnnFormWarning { background: #ffd; } .dnnFormError { background: #fdd; }
    </style>
</head>
<body>
    <form id="Form" runat="server">
        <asp:PlaceHolder ID="NavPane" runat="server" />
        <asp:PlaceHolder ID="ContentPane" runat="server" />
    </form>
</body>
</html>
