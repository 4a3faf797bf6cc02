using DotNetNuke.Entities.Modules;

namespace AlteLor.Modules.DorraTia
{
    /// <summary>
    /// Add any common methods or properties here that are shared between Edit, View,
    /// and Settings controls
    /// </summary>
    public class DorraTiaModuleBase : PortalModuleBase
    {
    }
}
