/*
 * Carries a job listing with its portal, company, number, dates and flags. The type, category and
 * area ids are held as strings, next to the display texts for title, info and labels.
 */
using System;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class JobListingDto : ResourceBaseDto
    {
        public virtual int PortalId { get; set; }

        public virtual System.Guid CompanyId { get; set; }

        public virtual string JobListingNumber { get; set; }

        public virtual System.DateTime? DatePosted { get; set; }

        public virtual string JobTypeId { get; set; }

        public virtual string JobCategoryId { get; set; }

        public virtual string AreaId { get; set; }

        public virtual bool IsActive { get; set; }

        public virtual bool UseInRotator { get; set; }

        public virtual string Comment { get; set; }

        public virtual System.DateTime? ExpirationDate { get; set; }

        public virtual string Title { get; set; }

        public virtual string JobInfo { get; set; }

        public virtual string Area { get; set; }

        public virtual string Category { get; set; }

        public virtual string JobType { get; set; }

        /// <summary>
        /// Splits the posted date for display; day 5 gives 5. All three parts return empty text
        /// when DatePosted is null.
        /// </summary>
        public virtual string DayPosted => DatePosted?.Day.ToString() ?? "";

        /// <summary>
        /// MMM gives the abbreviated month name of the current culture, such as Mar for the third
        /// month in English.
        /// </summary>
        public virtual string MonthPosted => DatePosted != null ? $"{DatePosted:MMM}" : "";

        public virtual string YearPosted => DatePosted?.Year.ToString() ?? "";
    }
}
