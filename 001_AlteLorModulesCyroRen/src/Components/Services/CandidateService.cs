/*
 * Manages candidate records scoped to a company: listing, lookup by id or email, create, update,
 * delete and export to a spreadsheet file. Reads and writes go through GenericService, and
 * AutoMapper converts between Candidate entities and CandidateDto objects using maps registered in
 * the constructor. Deleting a candidate first removes its communications and listings through the
 * two injected services. The export path filters candidates, loads localized labels for the
 * current culture and hands both to ExcelService. GetDataTable turns the same kind of inputs into
 * rows, reusing a per-thread table that CreateTableDefinition rebuilds on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AutoMapper;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.ComponentModel;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Services.Localization;
using GemBox.Spreadsheet;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using DataTable=System.Data.DataTable;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    /// <summary>
    /// Gets its shared Instance from the DotNetNuke ServiceLocator base, which builds it through
    /// GetFactory unless another implementation has been set.
    /// </summary>
    public class CandidateService : ServiceLocator<ICandidateService, CandidateService>, ICandidateService
    {
        #region Constructors

        /// <summary>
        /// Both dependencies are required; Requires.NotNull throws for a null argument before
        /// anything is stored.
        /// </summary>
        public CandidateService(ICandidateCommunicationService candidateCommunicationService, ICandidateListingService candidateListingService)
        {
            Requires.NotNull(candidateCommunicationService);
            _candidateCommunicationService = candidateCommunicationService;
            Requires.NotNull(candidateListingService);
            _candidateListingService = candidateListingService;

            // The entity-to-DTO map fills the DTO's LastActivity from the entity's LastModified,
            // so UpdateLastActivity changes what callers see as last activity.
            Mapper.CreateMap<Candidate, CandidateDto>()
                .ForMember(dest => dest.LastActivity, opt => opt.MapFrom(src => src.LastModified))
                .IgnoreAllNonExisting();
            
            Mapper.CreateMap<CandidateDto, Candidate>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// Resolves both dependencies from their own ServiceLocator instances.
        /// </summary>
        public CandidateService()
            :this(ServiceLocator<ICandidateCommunicationService, CandidateCommunicationService>.Instance,
                  ServiceLocator<ICandidateListingService, CandidateListingService>.Instance)
        {
        }

        #endregion

        #region ICandidateService Implementation

        protected override Func<ICandidateService> GetFactory()
        {
            // Each factory call creates a fresh service through the parameterless constructor.
            return () => new CandidateService();
        }

        /// <summary>
        /// statusId selects the set: 0 keeps active candidates, 1 keeps inactive ones, and any
        /// other value, such as 2, makes the condition true for every candidate. Results are sorted
        /// by last name, then first name.
        /// </summary>
        public IEnumerable<CandidateDto> GetAll(Guid companyId, int statusId)
        {
            return Mapper.Map<IEnumerable<CandidateDto>>
                  (GenericService<Candidate>.GetAll()
                      .Where(c => c.CompanyId == companyId && 
                          (statusId == 0 ? c.IsActive : statusId == 1 ? !c.IsActive : c.IsActive || !c.IsActive)).OrderBy(c => c.LastName).ThenBy(c => c.FirstName));
        }

        public CandidateDto GetById(Guid id)
        {
            return Mapper.Map<CandidateDto>(GenericService<Candidate>.GetById(id));
        }

        public Guid Create(Guid companyId, CandidateDto candidateDto)
        {
            var candidate = new Candidate();
            // The DTO is mapped first so that the next three assignments override whatever it
            // carried: the company comes from the argument, a new candidate always starts active,
            // and Description starts empty.
            Mapper.Map(candidateDto, candidate);
            candidate.CompanyId = companyId;
            candidate.IsActive = true;
            candidate.Description = "";

            GenericService<Candidate>.Create(candidate);

            // The Id is read after GenericService.Create, so the caller receives the value held by
            // the saved entity.
            return candidate.Id;
        }

        public Guid Update(CandidateDto candidateDto)
        {
            // Id must be set on the DTO, because Value throws InvalidOperationException when it is
            // null. The DTO is mapped onto the stored entity rather than onto a new one.
            var candidate = GenericService<Candidate>.GetById(candidateDto.Id.Value);
            Mapper.Map(candidateDto, candidate);

            GenericService<Candidate>.Update(candidate);

            return candidate.Id;
        }

        public void UpdateLastActivity(Guid candidateId)
        {
            var candidate = GenericService<Candidate>.GetById(candidateId);
            // Uses local server time; this value becomes the DTO's LastActivity.
            candidate.LastModified = DateTime.Now;
            GenericService<Candidate>.Update(candidate);
        }

        public bool Delete(Guid id)
        {
            // Any exception in the steps below is caught and reported as false instead of being
            // thrown.
            try
            {
                var candidate = GenericService<Candidate>.GetById(id);
                // Communications and listings for the candidate are removed before the candidate
                // itself is deleted.
                _candidateCommunicationService.DeleteByCandidateId(id);
                _candidateListingService.DeleteByCandidateId(id);
                GenericService<Candidate>.Delete(candidate);
                return true;
            }
            catch (Exception)
            {
               return false;
            }
        }

        public bool DeleteByCompanyId(Guid companyId)
        {
            try
            {
                // Each candidate goes through Delete, which catches its own exceptions, so one
                // failed candidate neither stops the loop nor changes the true result; false comes
                // only from an exception outside those calls, such as while querying.
                foreach (var candidate in GenericService<Candidate>.GetAll().Where(c => c.CompanyId == companyId))
                {
                    Delete(candidate.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Exist(Guid companyId, string emailAddress)
        {
            // Matching is scoped to the company and ignores case under the current culture, so
            // upper- and lower-case variants of the same address match.
            return GenericService<Candidate>.GetAll().Where(c => c.CompanyId == companyId && 
                string.Equals(c.Email, emailAddress, StringComparison.CurrentCultureIgnoreCase)).Any();
        }

        public CandidateDto GetByEmail(Guid companyId, string emailAddress)
        {
            // With several matches the first one is returned; with none, null.
            var candidate = GenericService<Candidate>.GetAll().FirstOrDefault(c => c.CompanyId == companyId && 
                string.Equals(c.Email, emailAddress, StringComparison.CurrentCultureIgnoreCase));
            if (candidate == null)
            {
                return null;
            }
            return Mapper.Map<CandidateDto>(candidate);
        }

        public byte[] GetCandidateListFile(Guid companyId, int statusId)
        {
            // Same status filter and ordering as GetAll: 0 gives active, 1 inactive, any other
            // value all candidates.
            var candidates = GenericService<Candidate>.GetAll().Where(c => c.CompanyId == companyId && (statusId == 0 ? c.IsActive : statusId == 1 ? !c.IsActive : c.IsActive || !c.IsActive))
                            .OrderBy(c => c.LastName).ThenBy(c => c.FirstName).ToList();

            // Labels come from the module's client resource file, compiled for the current
            // thread's culture, so the localized text follows the user's language.
            var currentCulture = Thread.CurrentThread.CurrentCulture.Name;
            var initData = new LocalizationController.InitData
            {
                ClientResources = LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current, "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", currentCulture)
            };

            // The returned stream's content is copied into a byte array for the caller.
            return ExcelService.GetStream(candidates, initData).ToArray();
        }

        /// <summary>
        /// Static, so it uses no instance state. Each call replaces the per-thread table with a new
        /// one, so a table returned by an earlier call is not refilled.
        /// </summary>
        public static DataTable GetDataTable(List<Candidate> candidates, LocalizationController.InitData initData)
        {
            CreateTableDefinition();
            // Application titles are looked up in this language: en-US unless a BasicSetting named
            // DefaultLanguage exists, in which case its value is used.
            var defaultLanguage = "en-US";
            var defaultLanguageSetting = GenericService<BasicSetting>.GetAll().FirstOrDefault(c => c.SettingName == "DefaultLanguage");
            if (defaultLanguageSetting != null)
            {
                defaultLanguage = defaultLanguageSetting.SettingValue;
            }

            foreach (var candidate in candidates)
            {
                var dr = _dataTable.NewRow();
                dr["LastName"] = candidate.LastName;
                dr["FirstName"] = candidate.FirstName;
                dr["Prefix"] = candidate.Prefix;
                dr["Title"] = candidate.Title;
                dr["Address"] = candidate.Address;
                dr["City"] = candidate.City;
                dr["ZipCode"] = candidate.ZipCode;
                dr["State"] = candidate.State;
                dr["Country"] = candidate.Country;
                dr["Email"] = candidate.Email;
                dr["Phone"] = candidate.Phone;
                dr["CellPhone"] = candidate.CellPhone;
                dr["Description"] = candidate.Description;
                var applications = new StringBuilder();
                // Each application adds five lines: title with listing number, status, salary
                // requirement, available start date and a separator. Listings with no title in the
                // default language are left out of the text entirely.
                foreach (var candidatelisting in GenericService<CandidateListing>.GetAll().Where(c => c.CandidateId == candidate.Id))
                {
                    var listing = GenericService<JobListing>.GetById(candidatelisting.JobListingId);
                    var title = GenericService<ListingTitle>.GetAll().FirstOrDefault(c => c.JobListingId == candidatelisting.JobListingId && string.Equals(c.LanguageCode, defaultLanguage, StringComparison.CurrentCultureIgnoreCase));
                    if (title != null)
                    {
                        applications.AppendLine(title.Title + " [" + listing.JobListingNumber + "]");
                        applications.AppendLine(initData.ClientResources["Status_Text"] + ": " + CandidateStatusService.GetById(candidatelisting.StatusId).Status);
                        // A missing salary or start date prints a dash; the start date uses the
                        // current culture's short date format.
                        applications.AppendLine(initData.ClientResources["SalaryRequirement_Text"] + ": " + (!string.IsNullOrEmpty(candidatelisting.SalaryRequirements) ? candidatelisting.SalaryRequirements : "-"));
                        applications.AppendLine(initData.ClientResources["AvailableStartDate_Text"] + ": " + (candidatelisting.AvailableToStart.HasValue ? candidatelisting.AvailableToStart.GetValueOrDefault().ToShortDateString() : "-"));
                        applications.AppendLine("---------------------------------------");
                    }
                }
                dr["Applications"] = applications.ToString();
                // Invariant culture keeps the timestamp format independent of the thread's
                // culture; Active is written as True or False.
                dr["LastActivity"] = candidate.LastModified.ToString(CultureInfo.InvariantCulture);
                dr["Active"] = candidate.IsActive.ToString();
               _dataTable.Rows.Add(dr);
            }
            return _dataTable;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// ThreadStatic gives each thread its own table, so exports running on different threads do
        /// not add rows to each other's tables.
        /// </summary>
        [ThreadStatic]
        static DataTable _dataTable;
        private readonly ICandidateCommunicationService _candidateCommunicationService;
        private readonly ICandidateListingService _candidateListingService;

        /// <summary>
        /// All sixteen columns are strings; their names are the keys GetDataTable writes to.
        /// </summary>
        private static void CreateTableDefinition()
        {
            _dataTable = new DataTable();
            _dataTable.Columns.Add("LastName", Type.GetType("System.String"));
            _dataTable.Columns.Add("FirstName", Type.GetType("System.String"));
            _dataTable.Columns.Add("Prefix", Type.GetType("System.String"));
            _dataTable.Columns.Add("Title", Type.GetType("System.String"));
            _dataTable.Columns.Add("Address", Type.GetType("System.String"));
            _dataTable.Columns.Add("City", Type.GetType("System.String"));
            _dataTable.Columns.Add("ZipCode", Type.GetType("System.String"));
            _dataTable.Columns.Add("State", Type.GetType("System.String"));
            _dataTable.Columns.Add("Country", Type.GetType("System.String"));
            _dataTable.Columns.Add("Email", Type.GetType("System.String"));
            _dataTable.Columns.Add("Phone", Type.GetType("System.String"));
            _dataTable.Columns.Add("CellPhone", Type.GetType("System.String"));
            _dataTable.Columns.Add("Description", Type.GetType("System.String"));
            _dataTable.Columns.Add("Applications", Type.GetType("System.String"));
            _dataTable.Columns.Add("LastActivity", Type.GetType("System.String"));
            _dataTable.Columns.Add("Active", Type.GetType("System.String"));
        }
        #endregion
    }
}
