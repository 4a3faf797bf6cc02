/*
 * Maps one named string setting for a portal; SettingService reads and writes these rows by name
 * and portal.
 */
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    [ TableName("SOLRORIX_JLPro_BasicSetting")]
    public class BasicSetting : DomainObject
    {
        public int PortalId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
    }
}
