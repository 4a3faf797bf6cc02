<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="View.ascx.cs" Inherits="AlteLor.Modules.DorraTia.View" %>
<asp:PlaceHolder ID="MessagePlaceHolder" runat="server" />
<asp:PlaceHolder ID="RotatorPlaceHolder" runat="server" />
<script type="text/javascript">
    if (window.jQuery) {
        jQuery(function ($) {
            if ($.fn.sss) {
                $('.slider').sss({ slideShow: true, speed: <%= Delay %> });
            }
        });
    }
</script>
