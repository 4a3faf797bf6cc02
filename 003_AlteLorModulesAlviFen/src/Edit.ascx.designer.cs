namespace AlteLor.Modules.AlviFen
{
    public partial class Edit
    {
        protected global::DotNetNuke.UI.UserControls.LabelControl lblJobListingViewTab;

        protected global::System.Web.UI.WebControls.DropDownList ddlTabsForJobListingView;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblColor;

        protected global::System.Web.UI.WebControls.TextBox txtColor;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblCompanies;

        protected global::System.Web.UI.WebControls.DropDownList ddlCompanies;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblAreas;

        protected global::System.Web.UI.WebControls.DropDownList ddlAreas;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblStates;

        protected global::System.Web.UI.WebControls.DropDownList ddlStates;

        protected global::System.Web.UI.WebControls.LinkButton btnAssign;

        protected global::System.Web.UI.WebControls.PlaceHolder MessagePlaceHolder;

        protected global::System.Web.UI.WebControls.LinkButton btnSubmit;

        protected global::System.Web.UI.WebControls.LinkButton btnCancel;
    }
}
