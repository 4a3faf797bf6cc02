/*
 * Keeps records of files attached to a candidate's messages, along with the stored files they
 * point to. Each record's FileUrl holds a file id written as "FileID=" followed by a number. That
 * number is parsed to an int and used both to ask the file service for a file name when building
 * the download link and to delete the stored file. Deletions remove the stored file before the
 * record and report any failure as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;

using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CandidateFileService : ServiceLocator<ICandidateFileService, CandidateFileService>, ICandidateFileService
    {
        private readonly IFileService _fileService;

        public CandidateFileService(IFileService fileService)
        {
            DotNetNuke.Common.Requires.NotNull(fileService);

            _fileService = fileService;

            // FileLink is computed when a record is mapped, not when the map is registered. For
            // FileUrl "FileID=42" the prefix is stripped and 42 is parsed; the link becomes
            // "/Portals/", the current portal id, a fixed folder path and the file name for id 42.
            // Mapping throws if FileUrl is not in that form.
            AutoMapper.Mapper.CreateMap<CandidateFile, CandidateFileDto>().IgnoreAllNonExisting()
                .ForMember(dest => dest.FileLink, opt => opt.MapFrom(src => "/Portals/" + PortalSettings.Current.PortalId + "/JobListingPro/CandidateFiles/" + _fileService.GetFileName(Convert.ToInt32(src.FileUrl.Replace("FileID=", "")))));

            
            AutoMapper.Mapper.CreateMap<CandidateFileDto, CandidateFile>().IgnoreAllNonExisting();
        }

        public CandidateFileService() : this(FileService.Instance)
        {
            // Do nothing
        }

        protected override Func<ICandidateFileService> GetFactory()
        {
            return () => new CandidateFileService();
        }

        public IEnumerable<CandidateFileDto> GetAll(Guid candidateId, Guid communicationId)
        {
            return AutoMapper.Mapper.Map<IEnumerable<CandidateFileDto>>(GenericService<CandidateFile>.GetAll()
                .Where(c => c.CandidateId == candidateId && c.CommunicationId == communicationId));
        }

        public CandidateFileDto GetById(Guid id)
        {
            return AutoMapper.Mapper.Map<CandidateFileDto>(GenericService<CandidateFile>.GetById(id));
        }

        public Guid Create(Guid candidateId, CandidateFileDto candidateFileDto)
        {
            var candidateFile = new CandidateFile();
            AutoMapper.Mapper.Map(candidateFileDto, candidateFile);
            // Set after mapping so that the candidateId argument overrides any CandidateId in the
            // DTO.
            candidateFile.CandidateId = candidateId;

            GenericService<CandidateFile>.Create(candidateFile);

            return candidateFile.Id;
        }

        public bool Delete(Guid id)
        {
            try
            {
                // The stored file is deleted before the record, so if that step throws, the record
                // stays and false is returned.
                var candidateFile = GetById(id);
                _fileService.DeleteFile(Convert.ToInt32(candidateFile.FileUrl.Replace("FileID=", "")));
                GenericService<CandidateFile>.Delete(id);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Delete(Guid candidateId, Guid communicationId)
        {
            try
            {
                // Returns true when no files match. A failure stops the loop, and this method does
                // not restore the files or records it removed before the failure.
                foreach (var candidateFile in GenericService<CandidateFile>.GetAll().Where(c => c.CandidateId == candidateId && c.CommunicationId == communicationId))
                {
                    _fileService.DeleteFile(Convert.ToInt32(candidateFile.FileUrl.Replace("FileID=", "")));
                    GenericService<CandidateFile>.Delete(candidateFile.Id);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
