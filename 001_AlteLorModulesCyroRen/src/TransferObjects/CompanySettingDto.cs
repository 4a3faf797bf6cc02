/*
 * Holds one named setting value for a company, as a pair of strings.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CompanySettingDto : ResourceBaseDto
    {
        public virtual System.Guid CompanyId { get; set; }

        public virtual string SettingName { get; set; }

        public virtual string SettingValue { get; set; }
    }
}
