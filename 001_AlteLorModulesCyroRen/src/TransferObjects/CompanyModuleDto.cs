/*
 * Links a company to one module instance by ModuleId.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CompanyModuleDto : ResourceBaseDto
    {
        public virtual System.Guid CompanyId { get; set; }

        public virtual int ModuleId { get; set; }
    }
}
