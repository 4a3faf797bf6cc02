namespace AlteLor.Modules.AlviFen
{
    public partial class View
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mapArea;

        protected global::System.Web.UI.WebControls.PlaceHolder MessagePlaceHolder;
    }
}
