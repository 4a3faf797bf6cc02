/*
 * Carries one message between a candidate and an agent about a job listing, with its attached
 * files. Derived properties tell who sent it and format it for display.
 */
using System;
using System.Collections.Generic;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CandidateCommunicationDto : ResourceBaseDto
    {
        public virtual System.Guid CandidateId { get; set; }

        public virtual System.Guid JobListingId { get; set; }

        public virtual int? AgentUserId { get; set; }

        public virtual string Subject { get; set; }

        public virtual string Message { get; set; }

        public virtual System.DateTime Created { get; set; }

        public virtual string CommunicationDate
        {
            get { return Created.ToShortDateString(); }
        }

        /// <summary>
        /// A missing AgentUserId means the candidate sent the message; any agent id, 0 included,
        /// marks it as sent by an agent.
        /// </summary>
        public virtual bool IsCandidate
        {
            get
            {
                return !AgentUserId.HasValue;
            }
        }

        /// <summary>
        /// Gives agent when AgentUserId is set, otherwise candidate.
        /// </summary>
        public virtual string CssClass
        {
            get
            {
                if (!IsCandidate)
                    return "agent";
                else
                    return "candidate";
            }
        }

        public virtual List<CandidateFileDto> CandidateFiles { get; set; }
    }
}
