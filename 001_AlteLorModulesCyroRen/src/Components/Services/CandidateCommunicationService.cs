/*
 * Stores the messages exchanged with a candidate for a job listing and keeps the files attached to
 * each message in step with it. Reads map stored CandidateCommunication records to DTOs, then ask
 * the file service for each message's files. Deletion removes a message's files through that same
 * service before removing the message itself, and stops if that step fails. Failures during
 * deletion surface as false rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using DotNetNuke.Framework;

using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CandidateCommunicationService : ServiceLocator<ICandidateCommunicationService, CandidateCommunicationService>, ICandidateCommunicationService
    {
        private readonly ICandidateFileService _candidateFileService;

        public CandidateCommunicationService(ICandidateFileService candidateFileService)
        {
            DotNetNuke.Common.Requires.NotNull(candidateFileService);

            _candidateFileService = candidateFileService;
            // Both mapping directions are registered on the static Mapper at construction, so they
            // exist before any method below maps.
            AutoMapper.Mapper.CreateMap<CandidateCommunication, CandidateCommunicationDto>().IgnoreAllNonExisting();
            AutoMapper.Mapper.CreateMap<CandidateCommunicationDto, CandidateCommunication>().IgnoreAllNonExisting();
        }

        public CandidateCommunicationService() : this(CandidateFileService.Instance)
        {
            // Do nothing
        }

        protected override Func<ICandidateCommunicationService> GetFactory()
        {
            return () => new CandidateCommunicationService();
        }

        public IEnumerable<CandidateCommunicationDto> GetAll(Guid candidateId, Guid listingId)
        {
            // Messages come back oldest first, ordered by Created.
            IEnumerable<CandidateCommunicationDto> candidateCommunications = AutoMapper.Mapper.Map<IEnumerable<CandidateCommunicationDto>>(GenericService<CandidateCommunication>.GetAll()
                .Where(c => c.CandidateId == candidateId && c.JobListingId == listingId).OrderBy(c => c.Created));

            // Add the download links to the files related to the candidate communication
            foreach (var data in candidateCommunications)
            {
                // Files are looked up by candidate and message id, and a DTO without an Id gets no
                // file list. The lists are set on the mapped objects in place, so the returned
                // sequence must be the one this loop modified.
                if (data.Id != null)
                {
                    data.CandidateFiles = _candidateFileService.GetAll(candidateId, data.Id.Value).ToList();
                }
            }

            return candidateCommunications;
        }

        public CandidateCommunicationDto GetById (Guid id)
        {
            return AutoMapper.Mapper.Map<CandidateCommunicationDto>(GenericService<CandidateCommunication>.GetById(id));
        }

        public Guid Create(Guid candidateId, CandidateCommunicationDto candidateCommunicationDto)
        {
            var candidateCommunication = new CandidateCommunication();
            AutoMapper.Mapper.Map(candidateCommunicationDto, candidateCommunication);
            // Set after mapping so that the candidateId argument wins over any CandidateId carried
            // in the DTO.
            candidateCommunication.CandidateId = candidateId;

            GenericService<CandidateCommunication>.Create(candidateCommunication);

            return candidateCommunication.Id;
        }

        public bool Delete(Guid id)
        {
            try
            {
                // An unknown id yields null here; the next line then throws, and the catch returns
                // false.
                var candidateCommunication = GenericService<CandidateCommunication>.GetById(id);

                // Files go first, and if their removal reports false the message record is kept.
                if (!_candidateFileService.Delete(candidateCommunication.CandidateId, id))
                {
                    return false;
                }
                GenericService<CandidateCommunication>.Delete(candidateCommunication);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteByCandidateId(Guid candidateId)
        {
            try
            {
                // Starts as true, so a candidate with no messages reports success. The &= keeps
                // deleting the rest after one failure and returns false if any failed: with three
                // messages where the second fails, all three are attempted and the result is
                // false.
                var result = true;
                foreach (var candidateCommunication in GenericService<CandidateCommunication>.GetAll().Where(c => c.CandidateId == candidateId))
                {
                    result &= Delete(candidateCommunication.Id);
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
