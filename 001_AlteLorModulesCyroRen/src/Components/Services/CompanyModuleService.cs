/*
 * Records which DotNetNuke module ids belong to which company, stored as CompanyModule links
 * through GenericService. Callers can list a company's module ids, find the company for a module,
 * and add or remove a link. Save and Delete report failure as false instead of throwing. The
 * constructor registers AutoMapper maps between CompanyModule and CompanyModuleDto, which GetById
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CompanyModuleService : ServiceLocator<ICompanyModuleService, CompanyModuleService>, ICompanyModuleService
    {
        /// <summary>
        /// init detail mappings
        /// </summary>
        public CompanyModuleService()
        {             
            Mapper.CreateMap<CompanyModule, CompanyModuleDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<CompanyModuleDto, CompanyModule>().IgnoreAllNonExisting();
            
        }
    
        protected override Func<ICompanyModuleService> GetFactory()
        {
            return () => new CompanyModuleService();
        }
        
        public IEnumerable<int> GetModuleIds(Guid companyId)
        {
            // The Where and Select are deferred, so the filtering runs when the caller enumerates
            // the result.
            return GenericService<CompanyModule>.GetAll().Where(c => c.CompanyId == companyId).Select(c => c.ModuleId);
        }

        public CompanyModuleDto GetById(Guid id)
        {
            return Mapper.Map<CompanyModuleDto>(GenericService<CompanyModule>.GetById(id));
        }

        public Guid? GetCompanyId(int moduleId)
        {
            // Returns null when no link exists for the module; if several exist, the first one's
            // company is returned.
            var module = GenericService<CompanyModule>.GetAll().FirstOrDefault(c => c.ModuleId == moduleId);
            return module == null ? null : (Guid?)module.CompanyId;
        }

        public bool Save(int moduleId, Guid companyId)
        {
            try
            {
            // A link is created only when the pair is missing, so calling Save again with the same
            // module and company adds nothing and still returns true.
            var module = GenericService<CompanyModule>.GetAll().FirstOrDefault(c => c.CompanyId == companyId && c.ModuleId == moduleId);
            if (module == null)
            {
                 var companyModule = new CompanyModule()
                {
                    CompanyId = companyId,
                    ModuleId = moduleId
                };

                GenericService<CompanyModule>.Create(companyModule);
            }
            return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Delete(int moduleId, Guid companyId)
        {
            try
            {
                // Any exception during the lookup or the delete is reported as false.
                GenericService<CompanyModule>.Delete(GenericService<CompanyModule>.GetAll().FirstOrDefault(c => c.CompanyId == companyId && c.ModuleId == moduleId));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
