using DotNetNuke.Entities.Modules;

namespace AlteLor.Modules.DorraTia
{
    /// <summary>
    /// Add any common methods or properties here that are shared between all
    /// the module setting controls
    /// </summary>
    public class DorraTiaModuleSettingsBase : ModuleSettingsBase
    {
    }
}
