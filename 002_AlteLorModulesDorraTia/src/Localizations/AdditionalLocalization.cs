namespace AlteLor.Modules.DorraTia.Localizations
{
    /// <summary>
    /// The AdditionalLocalization returns the path to the resource file.
    /// </summary>
    public class AdditionalLocalization
    {
        /// <summary>
        /// Gets the path for the resource file.
        /// </summary>
        public static string ResourceFile
        {
            get { return "DesktopModules/DorraTia/App_LocalResources/Additional"; }
        }
    }
}
