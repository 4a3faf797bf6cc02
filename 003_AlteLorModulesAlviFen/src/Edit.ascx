<%@ Control Language="C#" AutoEventWireup="true" Inherits="AlteLor.Modules.AlviFen.Edit" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<div class="dnnForm">
    <fieldset>
        <div class="dnnFormItem">
            <dnn:Label ID="lblJobListingViewTab" runat="server" ControlName="ddlTabsForJobListingView" />
            <asp:DropDownList ID="ddlTabsForJobListingView" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblColor" runat="server" ControlName="txtColor" />
            <asp:TextBox ID="txtColor" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblCompanies" runat="server" ControlName="ddlCompanies" />
            <asp:DropDownList ID="ddlCompanies" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblAreas" runat="server" ControlName="ddlAreas" />
            <asp:DropDownList ID="ddlAreas" runat="server" />
        </div>
        <div class="dnnFormItem">
            <dnn:Label ID="lblStates" runat="server" ControlName="ddlStates" />
            <asp:DropDownList ID="ddlStates" runat="server" />
            <asp:LinkButton ID="btnAssign" runat="server" CssClass="dnnSecondaryAction" Text="Assign" />
        </div>
        <asp:PlaceHolder ID="MessagePlaceHolder" runat="server" />
    </fieldset>
    <ul class="dnnActions dnnClear">
        <li><asp:LinkButton ID="btnSubmit" runat="server" CssClass="dnnPrimaryAction" Text="Update" OnClick="btnSubmit_Click" /></li>
        <li><asp:LinkButton ID="btnCancel" runat="server" CssClass="dnnSecondaryAction" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" /></li>
    </ul>
</div>
