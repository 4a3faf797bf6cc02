using DotNetNuke.UI.Skins;
using DotNetNuke.UI.Skins.Controls;
using System.Web.UI.WebControls;

namespace AlteLor.Modules.DorraTia.Helper
{
    public class MessageHelper
    {
        /// <summary>
        /// Add a success message to a place holder.
        /// </summary>
        /// <param name="placeHolder"></param>
        /// <param name="message"></param>
        public static void ShowSuccessMessage(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.GreenSuccess);
        }

        /// <summary>
        /// Add a info message to a place holder.
        /// </summary>
        /// <param name="placeHolder"></param>
        /// <param name="message"></param>
        public static void ShowInfoMessage(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.BlueInfo);
        }

        /// <summary>
        /// Add a warning message to a place holder.
        /// </summary>
        /// <param name="placeHolder"></param>
        /// <param name="message"></param>
        public static void ShowWarning(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.YellowWarning);
        }

        /// <summary>
        /// Add a error message to a place holder.
        /// </summary>
        /// <param name="placeHolder"></param>
        /// <param name="message"></param>
        public static void ShowErrorMessage(PlaceHolder placeHolder, string message)
        {
            Skin.AddModuleMessage(placeHolder, message, ModuleMessage.ModuleMessageType.RedError);
        }
    }
}
