<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Edit.ascx.cs" Inherits="AlteLor.Modules.DorraTia.Edit" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<div class="dnnForm">
    <fieldset>
        <div class="dnnFormItem">
            <dnn:Label ID="lblDelay" runat="server" ControlName="txtDelay" />
            <asp:TextBox ID="txtDelay" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblNumberOfItems" runat="server" ControlName="txtNumberOfItems" />
            <asp:TextBox ID="txtNumberOfItems" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblRotatorItems" runat="server" ControlName="ddlRotatorItems" />
            <asp:DropDownList ID="ddlRotatorItems" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblLinkText" runat="server" ControlName="txtLinkText" />
            <asp:TextBox ID="txtLinkText" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblJobListingViewTab" runat="server" ControlName="ddlTabsForJobListingView" />
            <asp:DropDownList ID="ddlTabsForJobListingView" runat="server" />
        </div>
    </fieldset>
    <ul class="dnnActions dnnClear">
        <li><asp:LinkButton ID="btnSubmit" runat="server" CssClass="dnnPrimaryAction" Text="Update" OnClick="btnSubmit_Click" /></li>
        <li><asp:LinkButton ID="btnCancel" runat="server" CssClass="dnnSecondaryAction" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" /></li>
    </ul>
</div>
