/*
 * Reads, saves, copies, deletes and counts a company's job listings. It maps JobListing entities
 * to JobListingDto objects with AutoMapper and reads storage through the static
 * GenericService<JobListing>. Text for each language is not stored on the listing row: titles,
 * info, areas, categories and types come from the injected services and are written onto the DTOs
 * after mapping. Area filters and area counts both call GetParentList once per level between the
 * chosen area's level and the company's top level, and compare the resulting ids with each
 * listing's AreaId. Copy and Delete work through the same dependent services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Services.Localization;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
	/// <summary>
	/// Acts as the DNN service locator for IJobListingService, so JobListingService.Instance
	/// resolves to an instance built by GetFactory.
	/// </summary>
	public class JobListingService : ServiceLocator<IJobListingService, JobListingService>, IJobListingService
	{
		private readonly IListingTitleService _listingTitleService;
		private readonly IListingInfoService _listingInfoService;
		private readonly IListingContentService _listingContentService;
		private readonly IAreaLevelService _areaLevelService;
		private readonly IAreaService _areaService;
		private readonly IJobCategoryService _jobCategoryService;
		private readonly IJobTypeService _jobTypeService;
		private readonly IListingFileService _listingFileService;
		private readonly IFileService _fileService;
		private readonly ICandidateListingService _candidateListingService;
		private readonly IListingCategoryService _listingCategoryService;
		private readonly IBasicSettingService _basicSettingService;

		/// <summary>
		/// Takes every collaborator explicitly so each one can be replaced; the parameterless
		/// constructor supplies the default singletons.
		/// </summary>
		public JobListingService(IListingTitleService listingTitleService, IListingInfoService listingInfoService,
			IListingContentService listingContentService, IAreaLevelService areaLevelService, IAreaService areaService,
			IJobCategoryService jobCategoryService, IJobTypeService jobTypeService, IListingFileService listingFileService,
			IFileService fileService, ICandidateListingService candidateListingService, IListingCategoryService listingCategoryService,
			IBasicSettingService basicSettingService)
		{
			// Requires.NotNull throws on a null argument, so a half-built service can never be
			// created.
			Requires.NotNull(listingTitleService);
			Requires.NotNull(listingInfoService);
			Requires.NotNull(listingContentService);
			Requires.NotNull(areaLevelService);
			Requires.NotNull(areaService);
			Requires.NotNull(jobCategoryService);
			Requires.NotNull(jobTypeService);
			Requires.NotNull(listingFileService);
			Requires.NotNull(fileService);
			Requires.NotNull(candidateListingService);
			Requires.NotNull(listingCategoryService);
			Requires.NotNull(basicSettingService);

			_listingTitleService = listingTitleService;
			_listingInfoService = listingInfoService;
			_listingContentService = listingContentService;
			_areaLevelService = areaLevelService;
			_areaService = areaService;
			_jobCategoryService = jobCategoryService;
			_jobTypeService = jobTypeService;
			_listingFileService = listingFileService;
			_fileService = fileService;
			_candidateListingService = candidateListingService;
			_listingCategoryService = listingCategoryService;
			_basicSettingService = basicSettingService;

			// Registers the entity and DTO maps in both directions on the static Mapper each time
			// an instance is constructed; every Mapper.Map call below depends on them.
			Mapper.CreateMap<JobListing, JobListingDto>().IgnoreAllNonExisting();
			Mapper.CreateMap<JobListingDto, JobListing>().IgnoreAllNonExisting();
		}

		public JobListingService() : this(
			ListingTitleService.Instance,
			ListingInfoService.Instance,
			ListingContentService.Instance,
			AreaLevelService.Instance,
			AreaService.Instance,
			JobCategoryService.Instance,
			JobTypeService.Instance,
			ListingFileService.Instance,
			FileService.Instance,
			CandidateListingService.Instance,
			ListingCategoryService.Instance,
			BasicSettingService.Instance)
		{
		}

		/// <summary>
		/// The locator calls this factory to create the default instance, which gets the default
		/// service singletons.
		/// </summary>
		protected override Func<IJobListingService> GetFactory()
		{
			return () => new JobListingService();
		}

		/// <summary>
		/// Returns every listing of the company with no localized fields filled in, so Title stays
		/// as mapped.
		/// </summary>
		public IEnumerable<JobListingDto> GetAll(Guid companyId)
		{
			return Mapper.Map<IEnumerable<JobListingDto>>(GenericService<JobListing>.GetAll().Where(c => c.CompanyId == companyId));
		}

		public IEnumerable<JobListingDto> GetAll(Guid companyId, string languageCode)
		{
			// The query is lazy, so filtering and mapping happen here in one pass.
			IEnumerable<JobListingDto> jobListingDtos = Mapper.Map<IEnumerable<JobListingDto>>(GenericService<JobListing>.GetAll().Where(c => c.CompanyId == companyId));
			// The DTOs are materialized once so that the titles set below land on the same objects
			// that are returned; re-enumerating a lazy sequence could produce fresh copies without
			// them.
			JobListingDto[] jobListings = jobListingDtos as JobListingDto[] ?? jobListingDtos.ToArray();
			foreach (var jobListingDto in jobListings.Where(jobListingDto => jobListingDto.Id.HasValue))
			{
				// A listing with no title in this language gets an empty string instead of null.
				jobListingDto.Title = _listingTitleService.GetListingTitle((Guid)jobListingDto.Id, languageCode)?.Title ?? "";
			}
			return jobListings;
		}

		public IEnumerable<JobListingDto> GetListings(Guid companyId, string languageCode, List<FilterIdDto>
			areas, List<FilterIdDto> categories, List<FilterIdDto> types)
		{
			// Keeps only active listings that have no expiration date or expire today or later.
			// Because the query is lazy, DateTime.Today is read when the query is enumerated at
			// the Mapper.Map call.
			IEnumerable<JobListing> jobListings = GenericService<JobListing>.GetAll().Where(c => c.CompanyId == companyId && c.IsActive && (!c.ExpirationDate.HasValue || c.ExpirationDate.Value >= DateTime.Today));
			
			// Replaces the requested language with the one the company settings resolve to, and
			// every later lookup uses that result.
			languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);
				
			if (areas != null && areas.Count > 0)
			{
				// The level of the first area filter decides the branch for all of the filters.
				AreaDto area = _areaService.GetArea(areas[0].Id, languageCode);
				AreaLevelDto topLevel = _areaLevelService.GetTopLevel(companyId, languageCode);
				AreaLevelDto areaLevel = _areaLevelService.GetByAreaLevelId(area.AreaLevelId, languageCode);

				// Filters chosen at the top level are compared with AreaId directly, without any
				// conversion.
				if (area.AreaLevelId == topLevel.AreaLevelId)
				{
					jobListings = jobListings.Where(c => areas.Any(filter => filter.Id == c.AreaId));
				}
				else
				{
					List<FilterIdDto> areaIds = areas;
					// Runs topLevel.LevelId minus areaLevel.LevelId passes. For example, level 1
					// under top level 3 gives two passes; if the area's level is not below the top
					// level, no pass runs and the filter ids are used as given.
					for (int i = areaLevel.LevelId; i < topLevel.LevelId; i++)
					{
						areaIds = GetParentList(areaIds, languageCode);
					}
					jobListings = jobListings.Where(c => areaIds.Any(filter => filter.Id == c.AreaId));
				}
			}

			if (categories != null && categories.Count > 0)
			{
				// Filters are combined with AND between kinds and with OR within a kind, so a
				// listing needs one matching category and one matching type when both are given.
				jobListings = jobListings.Where(c => categories.Any(cat => cat.Id == c.JobCategoryId));
			}

			if (types != null && types.Count > 0)
			{
				jobListings = jobListings.Where(c => types.Any(filter => filter.Id == c.JobTypeId));
			}

			IEnumerable<JobListingDto> jobListingDtos = Mapper.Map<IEnumerable<JobListingDto>>(jobListings);
			JobListingDto[] jobListingDtoArray = jobListingDtos as JobListingDto[] ?? jobListingDtos.ToArray();
			foreach (var jobListingDto in jobListingDtoArray.Where(jobListingDto => jobListingDto.Id.HasValue))
			{
				jobListingDto.Title = _listingTitleService.GetListingTitle((Guid)jobListingDto.Id, languageCode)?.Title ?? "";
				jobListingDto.JobInfo = _listingInfoService.GetListinginfo((Guid)jobListingDto.Id, languageCode)?.InfoValue ?? "";
				// AreaId, JobCategoryId and JobTypeId are strings on the DTO. An empty or null id
				// gives an empty name, and a non-Guid value makes Guid.Parse throw.
				jobListingDto.Area = !string.IsNullOrEmpty(jobListingDto.AreaId) ? _areaService.GetArea(Guid.Parse(jobListingDto.AreaId), languageCode)?.AreaName ?? "" : "";
				jobListingDto.Category = !string.IsNullOrEmpty(jobListingDto.JobCategoryId) ? _jobCategoryService.GetJobCategory(Guid.Parse(jobListingDto.JobCategoryId), languageCode)?.Category ?? "" : "";
				jobListingDto.JobType = !string.IsNullOrEmpty(jobListingDto.JobTypeId) ? _jobTypeService.GetJobType(Guid.Parse(jobListingDto.JobTypeId), languageCode)?.JobTypeValue ?? "" : "";
			}
			return jobListingDtoArray;
		}

		public JobListingDto GetById(Guid id)
		{
			return Mapper.Map<JobListingDto>(GenericService<JobListing>.GetById(id));
		}

		/// <summary>
		/// The companyId is used only to resolve the language; the listing is looked up by id
		/// alone.
		/// </summary>
		public JobListingDto GetListing(Guid companyId, Guid id, string languageCode)
		{
			JobListingDto jobListingDto = Mapper.Map<JobListingDto>(GenericService<JobListing>.GetById(id));
			
			// A missing listing returns null before any language lookup is done.
			if (jobListingDto == null) return null;

			languageCode = _basicSettingService.GetLanguage(languageCode, companyId, PortalSettings.Current.PortalId);			
			
			jobListingDto.Title = _listingTitleService.GetListingTitle((Guid)jobListingDto.Id, languageCode)?.Title ?? "";
			jobListingDto.JobInfo = _listingInfoService.GetListinginfo((Guid)jobListingDto.Id, languageCode)?.InfoValue ?? "";
			jobListingDto.Area = !string.IsNullOrEmpty(jobListingDto.AreaId) ? _areaService.GetArea(Guid.Parse(jobListingDto.AreaId), languageCode)?.AreaName ?? "" : "";
			jobListingDto.Category = !string.IsNullOrEmpty(jobListingDto.JobCategoryId) ? _jobCategoryService.GetJobCategory(Guid.Parse(jobListingDto.JobCategoryId), languageCode)?.Category ?? "" : "";
			jobListingDto.JobType = !string.IsNullOrEmpty(jobListingDto.JobTypeId) ? _jobTypeService.GetJobType(Guid.Parse(jobListingDto.JobTypeId), languageCode)?.JobTypeValue ?? "" : "";
			
			return jobListingDto;
		}

		/// <summary>
		/// A DTO without an Id creates a new listing; a DTO with an Id overwrites the stored one.
		/// The companyId argument is used only on the create path.
		/// </summary>
		public Guid Save(Guid companyId, JobListingDto jobListingDto)
		{
			JobListing jobListing;
			if (jobListingDto.Id == null)
			{
				jobListing = new JobListing();
				Mapper.Map(jobListingDto, jobListing);
				// Portal and company come from the context and the argument, not from the DTO.
				jobListing.PortalId = PortalSettings.Current.PortalId;
				jobListing.CompanyId = companyId;
				// DatePosted is set only when a listing is created already active; an inactive new
				// listing keeps whatever the DTO carried.
				if (jobListing.IsActive)
				{
					jobListing.DatePosted = DateTime.Today;
				}
				GenericService<JobListing>.Create(jobListing);
			}
			else
			{
				jobListing = GenericService<JobListing>.GetById((Guid)jobListingDto.Id);
				// Only a change from inactive to active restamps DatePosted. It is written onto
				// the DTO before mapping so that the mapping copies it over the stored value.
				if (jobListingDto.IsActive && !jobListing.IsActive)
				{
					jobListingDto.DatePosted = DateTime.Today;
				}
				Mapper.Map(jobListingDto, jobListing);
				GenericService<JobListing>.Update(jobListing);
			}
			return jobListing.Id;
		}

		/// <summary>
		/// Clones a listing as a new inactive draft, then copies its title, info and per-category
		/// content for each given language.
		/// </summary>
		public void Copy(Guid listingId, List<LanguageDto> languages)
		{
			JobListing jobListingOriginal = GenericService<JobListing>.GetById(listingId);
			JobListingDto jobListingDto = Mapper.Map<JobListingDto>(jobListingOriginal);
			// Clearing Id sends Save down the create path. For example, number "N-12" becomes
			// "N-12 [Copy]", and because the copy is inactive with no DatePosted, Save does not
			// stamp one.
			jobListingDto.Id = null;
			jobListingDto.JobListingNumber += " [Copy]";
			jobListingDto.IsActive = false;
			jobListingDto.DatePosted = null;
			Guid newListingId = Save(jobListingOriginal.CompanyId, jobListingDto);

			foreach (LanguageDto language in languages)
			{
				ListingTitleDto listingTitleDto = _listingTitleService.GetListingTitle(jobListingOriginal.Id, language.LanguageCode);
				// Each Id is cleared so that the dependent service saves a new record under
				// newListingId instead of overwriting the original's record.
				listingTitleDto.Id = null;
				_listingTitleService.Save(newListingId, listingTitleDto);

				ListingInfoDto listingInfoDto = _listingInfoService.GetListinginfo(jobListingOriginal.Id, language.LanguageCode);
				listingInfoDto.Id = null;
				_listingInfoService.Save(newListingId, listingInfoDto);

				// Content is copied once for each listing category of the company in that
				// language.
				foreach (ListingCategoryDto listingCategoryDto in _listingCategoryService.GetCategories(jobListingOriginal.CompanyId, language.LanguageCode))
				{
					ListingContentDto listingContentDto = _listingContentService.GetListingContent(jobListingOriginal.CompanyId,
						jobListingOriginal.Id, listingCategoryDto.ListingCategoryId, language.LanguageCode);
					listingContentDto.Id = null;
					listingContentDto.JobListingId = Guid.Empty;
					_listingContentService.Save(newListingId, listingContentDto);
				}
			}
		}

		/// <summary>
		/// Removes dependent records first and the listing row last. Any exception returns false,
		/// and deletions that finished before the failure are not undone here.
		/// </summary>
		public bool Delete(Guid id)
		{
			try
			{
				_listingTitleService.DeleteAll(id);
				_listingInfoService.DeleteAll(id);
				_listingContentService.DeleteAll(id);
				foreach (ListingFileDto listingFileDto in _listingFileService.GetAll(id))
				{
					// FileUrl is expected to hold "FileID=" followed by a number. For example,
					// "FileID=123" becomes 123, and a value that is not numeric throws, which
					// makes Delete return false.
					_fileService.DeleteFile(Convert.ToInt32(listingFileDto.FileUrl.Replace("FileID=", "")));
				}
				_listingFileService.DeleteAll(id);
				_candidateListingService.DeleteByListingId(id);
				GenericService<JobListing>.Delete(id);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Counts across every listing GenericService returns, with no company or IsActive filter,
		/// using the same level walk as GetListings.
		/// </summary>
		public int CountByAreaId(Guid areaId, Guid companyId, string languageCode)
		{
			AreaDto area = _areaService.GetArea(areaId, languageCode);
			AreaLevelDto topLevel = _areaLevelService.GetTopLevel(companyId, languageCode);
			AreaLevelDto areaLevel = _areaLevelService.GetByAreaLevelId(area.AreaLevelId, languageCode);

			if (area.AreaLevelId == topLevel.AreaLevelId)
			{
				return GenericService<JobListing>.GetAll().Count(c => c.AreaId == areaId);
			}

			var areaIds = new List<FilterIdDto> { new FilterIdDto { Id = areaId } };
			for (int i = areaLevel.LevelId; i < topLevel.LevelId; i++)
			{
				areaIds = GetParentList(areaIds, languageCode);
			}
			return GenericService<JobListing>.GetAll().Count(c => areaIds.Any(filter => filter.Id == c.AreaId));
		}

		public int CountByAreaLevelId(Guid areaLevelId, Guid companyId, string languageCode)
		{
			// Uses all areas that _areaService.GetAll returns for the level as the starting ids.
			IEnumerable<AreaDto> areaDtos = _areaService.GetAll(areaLevelId);
			AreaLevelDto topLevel = _areaLevelService.GetTopLevel(companyId, languageCode);
			AreaLevelDto areaLevel = _areaLevelService.GetByAreaLevelId(areaLevelId, languageCode);

			if (areaLevelId == topLevel.AreaLevelId)
			{
				// areaDtos is enumerated again for each listing counted here.
				return GenericService<JobListing>.GetAll().Count(c => areaDtos.Any(a => a.AreaId == c.AreaId));
			}

			List<FilterIdDto> areaIds = areaDtos.Select(areaDto => new FilterIdDto {Id = areaDto.AreaId}).ToList();
			for (int i = areaLevel.LevelId; i < topLevel.LevelId; i++)
			{
				areaIds = GetParentList(areaIds, languageCode);
			}
			return GenericService<JobListing>.GetAll().Count(c => areaIds.Any(filter => filter.Id == c.AreaId));
		}

		public int CountByJobCategoryId(Guid jobCategoryId)
		{
			return GenericService<JobListing>.GetAll().Count(c => c.JobCategoryId == jobCategoryId);
		}

		public int CountByJobTypeId(Guid jobTypeId)
		{
			return GenericService<JobListing>.GetAll().Count(c => c.JobTypeId == jobTypeId);
		}

		/// <summary>
		/// Builds a PDF of the listing. Client resource strings follow the current thread culture,
		/// while languageCode is passed separately for the listing's own content.
		/// </summary>
		public byte[] GetJobListingFile(Guid id, string languageCode)
		{
			var jobListing = GenericService<JobListing>.GetById(id);
			var cultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
			var init = new LocalizationController.InitData
			{
				ClientResources =
					LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current,
						"/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", cultureName)
			};

			return PdfService.GetDataAsRaw(jobListing, languageCode, init);
		}

		/// <summary>
		/// Builds the next id list by collecting, for each input id, every area that
		/// _areaService.GetAll returns for that id and language. Duplicates are kept, and an empty
		/// input gives an empty list.
		/// </summary>
		private List<FilterIdDto> GetParentList(List<FilterIdDto> childList, string languageCode)
		{
			var parentIdList = new List<FilterIdDto>();
			foreach (FilterIdDto filterIdDto in childList)
			{
				IEnumerable<AreaDto> parentAreaDtos = _areaService.GetAll(filterIdDto.Id, languageCode);
				foreach (AreaDto parentAreaDto in parentAreaDtos)
				{
					var parentId = new FilterIdDto {Id = parentAreaDto.AreaId};
					parentIdList.Add(parentId);
				}
			}
			return parentIdList;
		}
	}
}
