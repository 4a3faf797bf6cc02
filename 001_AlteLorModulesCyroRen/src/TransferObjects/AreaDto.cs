/*
 * Carries an area name in one language, with its level, its parent and the parent's display name.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class AreaDto : ResourceBaseDto
    {
        public virtual System.Guid AreaId { get; set; }

        public virtual System.Guid AreaLevelId { get; set; }

        /// <summary>
        /// Typed as string, unlike the Guid ids, so it can be null.
        /// </summary>
        public virtual string ParentId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string AreaName { get; set; }

        public virtual bool IsEditMode { get; set; }

        public virtual string ParentName { get; set; }
    }
}
