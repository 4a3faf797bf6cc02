/*
 * Shows a message in a placeholder through Skin.AddModuleMessage, one method for each message
 * type: green success, blue info, yellow warning and red error.
 */
using System.Web.UI.WebControls;
using DotNetNuke.UI.Skins;
using DotNetNuke.UI.Skins.Controls;

namespace AlteLor.Modules.AlviFen.Helper
{
    public class MessageHelper
    {
        public static void ShowSuccessMessage(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.GreenSuccess);
        }

        public static void ShowInfoMessage(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.BlueInfo);
        }

        public static void ShowWarning(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.YellowWarning);
        }

        public static void ShowErrorMessage(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.RedError);
        }
    }
}
