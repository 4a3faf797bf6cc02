/*
 * Links a candidate to one chosen application answer by their ids.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CandidateAnswerDto : ResourceBaseDto
    {
        public virtual System.Guid CandidateId { get; set; }

        public virtual System.Guid ApplicationAnswerId { get; set; }
    }
}
