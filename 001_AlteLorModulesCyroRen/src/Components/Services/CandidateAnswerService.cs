/*
 * Links candidates to application answers through CandidateAnswer records and resolves those links
 * in either direction. Lookups filter the stored links by candidate or by answer id. Each link's
 * other id then goes to the answer or candidate service, and results that come back null are
 * dropped. Save creates or updates one link, and the delete methods remove one link or every link
 * for a candidate or an answer, reporting failure as false instead of throwing. The AutoMapper
 * maps it relies on are registered on the static Mapper whenever an instance is constructed.
 */
using DotNetNuke.Framework;

using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

using System.Collections.Generic;
using System.Linq;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CandidateAnswerService : ServiceLocator<ICandidateAnswerService, CandidateAnswerService>, ICandidateAnswerService
    {
        private readonly IApplicationAnswerService _applicationAnswerService;
        private readonly ICandidateService _candidateService;

        public CandidateAnswerService(
            IApplicationAnswerService applicationAnswerService,
            ICandidateService candidateService)
        {
            DotNetNuke.Common.Requires.NotNull(applicationAnswerService);
            DotNetNuke.Common.Requires.NotNull(candidateService);

            _applicationAnswerService = applicationAnswerService;
            _candidateService = candidateService;

            // Registers both mapping directions on the shared static Mapper each time an instance
            // is built, so GetById and Save can map without further setup; members missing on the
            // other side are left unmapped.
            AutoMapper.Mapper.CreateMap<CandidateAnswer, CandidateAnswerDto>().IgnoreAllNonExisting();
            AutoMapper.Mapper.CreateMap<CandidateAnswerDto, CandidateAnswer>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// The parameterless constructor wires in the singleton instances of the answer and
        /// candidate services; the factory below relies on it.
        /// </summary>
        public CandidateAnswerService() : this(ApplicationAnswerService.Instance, CandidateService.Instance)
        {
            // Do nothing
        }

        /// <summary>
        /// Tells the DotNetNuke ServiceLocator base how to create the object it hands out as
        /// Instance.
        /// </summary>
        protected override System.Func<ICandidateAnswerService> GetFactory()
        {
            return () => new CandidateAnswerService();
        }

        /// <summary>
        /// Each link for the candidate costs one call to the answer service with the language code,
        /// and links whose answer is not found are dropped. ToList runs all these lookups now
        /// rather than when the caller enumerates.
        /// </summary>
        public IEnumerable<ApplicationAnswerDto> GetApplicationAnswers(System.Guid candidateId, string languageCode)
        {
            return GenericService<Backend.Domain.CandidateAnswer>.GetAll()
                        .Where(c => c.CandidateId == candidateId)
                        .Select(candidateAnswer => _applicationAnswerService.GetApplicationAnswerById(candidateAnswer.ApplicationAnswerId, languageCode))
                        .Where(applicationAnswer => applicationAnswer != null)
                        .ToList();
        }

        public IEnumerable<CandidateDto> GetCandidates(System.Guid applicationAnswerId)
        {
            // Mirrors GetApplicationAnswers: each link to the answer is resolved to its candidate,
            // and candidates that are not found are skipped.
            return GenericService<Backend.Domain.CandidateAnswer>.GetAll()
                        .Where(c => c.ApplicationAnswerId == applicationAnswerId)
                        .Select(candidateAnswer => _candidateService.GetById(candidateAnswer.CandidateId))
                        .Where(candidate => candidate != null)
                        .ToList();
        }

        public CandidateAnswerDto GetById(System.Guid id)
        {
            var candidateAnswer = GenericService<Backend.Domain.CandidateAnswer>.GetById(id);

            // Returns null for an unknown id instead of mapping a null source.
            return candidateAnswer == null ? null : AutoMapper.Mapper.Map<CandidateAnswerDto>(candidateAnswer);
        }

        public System.Guid Save(CandidateAnswerDto candidateAnswerDto)
        {
            Backend.Domain.CandidateAnswer candidateAnswer;

            // A DTO without an Id means a new link. With an Id, the stored entity is loaded,
            // overwritten with the DTO values and then updated.
            if (!candidateAnswerDto.Id.HasValue)
            {
                candidateAnswer = new Backend.Domain.CandidateAnswer();
                AutoMapper.Mapper.Map(candidateAnswerDto, candidateAnswer);

                GenericService<Backend.Domain.CandidateAnswer>.Create(candidateAnswer);
            }
            else
            {
                candidateAnswer = GenericService<Backend.Domain.CandidateAnswer>.GetById(candidateAnswerDto.Id.Value);
                AutoMapper.Mapper.Map(candidateAnswerDto, candidateAnswer);

                GenericService<Backend.Domain.CandidateAnswer>.Update(candidateAnswer);
            }

            // For a new link, this is whatever Id the entity holds after Create.
            return candidateAnswer.Id;
        }

        public bool Delete(System.Guid id)
        {
            // Any exception thrown by the delete is turned into false.
            try
            {
                GenericService<Backend.Domain.CandidateAnswer>.Delete(id);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public bool DeleteByCandidateId(System.Guid candidateId)
        {
            try
            {
                // Returns true even when the candidate has no links. If a delete throws partway,
                // the method returns false and does not restore links it already removed.
                foreach (var candidateAnswer in GenericService<Backend.Domain.CandidateAnswer>.GetAll().Where(c => c.CandidateId == candidateId))
                {
                    GenericService<Backend.Domain.CandidateAnswer>.Delete(candidateAnswer.Id);
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public bool DeleteByAnswerId(System.Guid applicationAnswerId)
        {
            try
            {
                // Same pattern as DeleteByCandidateId, keyed by the application answer id.
                foreach (var candidateAnswer in GenericService<Backend.Domain.CandidateAnswer>.GetAll().Where(c => c.ApplicationAnswerId == applicationAnswerId))
                {
                    GenericService<Backend.Domain.CandidateAnswer>.Delete(candidateAnswer.Id);
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
