<%@ Control Language="C#" AutoEventWireup="false" Inherits="DotNetNuke.UI.UserControls.LabelControl" %>
<%-- Stand-in for DNN's controls/LabelControl.ascx: a label with its resource text and help. --%>
