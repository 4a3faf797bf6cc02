// Stand-in for DNN's ModuleMessage: only its message types (Skin.AddModuleMessage renders the message).
using System.Web.UI;

namespace DotNetNuke.UI.Skins.Controls
{
    public class ModuleMessage : UserControl
    {
        public enum ModuleMessageType
        {
            GreenSuccess,
            YellowWarning,
            RedError,
            BlueInfo
        }
    }
}
