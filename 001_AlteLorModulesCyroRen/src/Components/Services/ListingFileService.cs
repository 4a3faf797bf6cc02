/*
 * Maps job-listing file records between domain entities and DTOs, and reads, saves and deletes
 * them through the generic entity service. On delete it also removes the stored file through the
 * injected file service. The constructor registers both AutoMapper maps, so an instance must exist
 * before any Map call here. The FileUrl text, with "FileID=" stripped, is parsed as the numeric
 * file id that builds the download link and selects the stored file to delete.
 */
namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web;
    using AutoMapper;
    using DotNetNuke.Common;
    using DotNetNuke.Entities.Portals;
    using AlteLor.Modules.CyroRen.Mapping;
    using DotNetNuke.Framework;
    using AlteLor.Modules.CyroRen.Backend.Domain;
    using AlteLor.Modules.CyroRen.TransferObjects;

    public class ListingFileService : ServiceLocator<IListingFileService, ListingFileService>, IListingFileService
    {
        private readonly IFileService _fileService;
        public ListingFileService(IFileService fileService)
        {
            Requires.NotNull(fileService);
            _fileService = fileService;

            // FileLink is computed on each map call, not stored. For FileUrl "FileID=42" in portal
            // 0 it becomes "/Portals/0/JobListingPro/" plus the name the file service returns for
            // 42. Mapping therefore needs a current portal and a FileUrl in that form, or Convert
            // throws.
            Mapper.CreateMap<ListingFile, ListingFileDto>()
                .ForMember(dest => dest.FileLink,
                                opt => opt.MapFrom(
                                   src => "/Portals/" + PortalSettings.Current.PortalId + "/JobListingPro/" + _fileService.GetFileName(Convert.ToInt32(src.FileUrl.Replace("FileID=", ""))))
                                )
                .IgnoreAllNonExisting();
            Mapper.CreateMap<ListingFileDto, ListingFile>()
                .IgnoreAllNonExisting();
        }
        /// <summary>
        /// Parameterless form used by the locator factory; it takes the file service from that
        /// service's own locator.
        /// </summary>
        public ListingFileService() : this(ServiceLocator<IFileService, FileService>.Instance) { }
        protected override Func<IListingFileService> GetFactory()
        {
            return () => new ListingFileService();
        }
        public ListingFileDto GetById(Guid id)
        {
            return Mapper.Map<ListingFileDto>(GenericService<ListingFile>.GetById(id));
        }

        public IEnumerable<ListingFileDto> GetAll(Guid listingId)
        {
            // Only files of the given listing, sorted by file name, with no language filter.
            return Mapper.Map<IEnumerable<ListingFileDto>>(GenericService<ListingFile>.GetAll().Where(c => c.JobListingId == listingId).OrderBy(c=>c.FileName));
        }
        public IEnumerable<ListingFileDto> GetAll(Guid listingId, string languageCode)
        {
            return Mapper.Map<IEnumerable<ListingFileDto>>(GenericService<ListingFile>.GetAll().Where(c => c.JobListingId == listingId && c.LanguageCode == languageCode).OrderBy(c => c.FileName));
        }

        public Guid Save(Guid listingId, ListingFileDto listingFileDto)
        {
            ListingFile listingFile;
            // A null or empty Id means a new record; any other Id must name an existing entity,
            // which is loaded and overwritten from the DTO.
            if (listingFileDto.Id == null || listingFileDto.Id == Guid.Empty)
            {

                listingFile = new ListingFile();
                Mapper.Map(listingFileDto, listingFile);
                // Set after mapping, so the listing argument replaces whatever listing id the DTO
                // carried.
                listingFile.JobListingId = listingId;
                GenericService<ListingFile>.Create(listingFile);
            }
            else
            {
                listingFile = GenericService<ListingFile>.GetById(listingFileDto.Id.Value);
                Mapper.Map(listingFileDto, listingFile);
                GenericService<ListingFile>.Update(listingFile);
            }
            return listingFile.Id;
        }

        public bool Delete(Guid id)
        {
            try
            {
                ListingFileDto listingFileDto = GetById(id);
                // The stored file is removed before the record. If parsing or either delete
                // throws, false is returned and anything already removed stays removed.
                _fileService.DeleteFile(Convert.ToInt32(listingFileDto.FileUrl.Replace("FileID=", "")));
                GenericService<ListingFile>.Delete(id);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public bool DeleteAll(Guid listingId)
        {
            try
            {
                // Each record's file and row are removed in turn; a failure partway returns false
                // with the earlier ones already gone.
                foreach (ListingFile listingFile in GenericService<ListingFile>.GetAll().Where(c => c.JobListingId == listingId))
                {
                    _fileService.DeleteFile(Convert.ToInt32(listingFile.FileUrl.Replace("FileID=", "")));
                    GenericService<ListingFile>.Delete(listingFile);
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
