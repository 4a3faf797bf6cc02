/*
 * Carries the name of one area level of a company in one language; LevelId is an integer kept
 * alongside the Guid key AreaLevelId.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class AreaLevelDto : ResourceBaseDto
    {
        public virtual System.Guid AreaLevelId { get; set; }

        public virtual System.Guid CompanyId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual int LevelId { get; set; }

        public virtual string AreaLevelName { get; set; }

        public virtual bool IsEditMode { get; set; }
    }
}
