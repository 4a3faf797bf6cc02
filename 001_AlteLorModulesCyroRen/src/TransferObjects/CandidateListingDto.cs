/*
 * Carries one application by a candidate to a job listing, with its status, availability to start,
 * salary requirements, listing labels, message and attached files.
 */
using System;
using System.Collections.Generic;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CandidateListingDto : ResourceBaseDto
    {
        public virtual System.Guid CandidateId { get; set; }

        public virtual System.Guid JobListingId { get; set; }

        /// <summary>
        /// StatusId holds the numeric status and Status its display text; the two are set
        /// separately.
        /// </summary>
        public virtual int StatusId { get; set; }

        public virtual DateTime? AvailableToStart { get; set; }

        public virtual string SalaryRequirements { get; set; }

        public virtual string StartDate {
            get
            {
                // Formats AvailableToStart as a short date in the current culture, or returns a
                // hyphen when no date is set.
                return AvailableToStart?.ToShortDateString() ?? "-";
            }
        }

        public virtual string Title { get; set; }

        public virtual string Area { get; set; }

        public virtual string JobType { get; set; }

        public virtual string JobCategory { get; set; }

        public virtual string Message { get; set; }

        public virtual List<CandidateFileDto> CandidateFiles { get; set; }

        public virtual string Status { get; set; }

        public virtual bool ShowData { get; set; }
    }
}
