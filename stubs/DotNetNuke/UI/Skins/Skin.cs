// Stand-in for DNN's DotNetNuke.UI.Skins.Skin: AddModuleMessage puts the message (HTML, as in DNN)
// into the given control as a div whose class tells its type.
using System.Web.UI;
using DotNetNuke.UI.Skins.Controls;

namespace DotNetNuke.UI.Skins
{
    public class Skin
    {
        public static void AddModuleMessage(Control control, string message, ModuleMessage.ModuleMessageType moduleMessageType)
        {
            string css;
            switch (moduleMessageType)
            {
                case ModuleMessage.ModuleMessageType.GreenSuccess: css = "dnnFormSuccess"; break;
                case ModuleMessage.ModuleMessageType.YellowWarning: css = "dnnFormWarning"; break;
                case ModuleMessage.ModuleMessageType.RedError: css = "dnnFormError"; break;
                default: css = "dnnFormInfo"; break;
            }

            control.Controls.Add(new LiteralControl("<div class=\"dnnFormMessage " + css + "\">" + message + "</div>"));
        }
    }
}
