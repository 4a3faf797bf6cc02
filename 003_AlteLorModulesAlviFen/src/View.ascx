<%@ Control Language="C#" AutoEventWireup="true" Inherits="AlteLor.Modules.AlviFen.View" %>
<asp:PlaceHolder ID="MessagePlaceHolder" runat="server" />
<div id="mapArea" runat="server"></div>
