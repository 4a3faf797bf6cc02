/*
 * Empty base class for the module's controls; it inherits all behaviour from PortalModuleBase.
 */
using DotNetNuke.Entities.Modules;

namespace AlteLor.Modules.AlviFen
{
    public class AlviFenModuleBase : PortalModuleBase
    {
    }
}
