/*
 * Holds one named setting value for a portal, as a pair of strings.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class BasicSettingDto : ResourceBaseDto
    {
        public virtual int PortalId { get; set; }

        public virtual string SettingName { get; set; }

        public virtual string SettingValue { get; set; }
    }
}
