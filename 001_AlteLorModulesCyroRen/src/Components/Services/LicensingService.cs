/*
 * Stores licensing records: converts between Licensing entities and LicensingDto with AutoMapper
 * and passes reads, creates and updates to GenericService<Licensing>.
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
    public class LicensingService : ServiceLocator<ILicensingService, LicensingService>, ILicensingService
    {
        public LicensingService()
        {
            // The maps are created in the constructor, so they exist before any Map call made
            // through an instance of this service.
            Mapper.CreateMap<Licensing, LicensingDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<LicensingDto, Licensing>().IgnoreAllNonExisting();
        }

        protected override Func<ILicensingService> GetFactory()
        {
            return () => new LicensingService();
        }

        public IEnumerable<LicensingDto> GetAll()
        {
            return Mapper.Map<IEnumerable<LicensingDto>>(GenericService<Licensing>.GetAll());
        }

        public LicensingDto GetById(Guid id)
        {
            var item = GenericService<Licensing>.GetById(id);
            if (item == null)
            {
                return null;
            }

            return Mapper.Map<LicensingDto>(item);
        }

        public Guid Save(LicensingDto licensingDto)
        {
            Licensing item;
            // A present, non-empty Id updates the stored entity in place and returns its Id;
            // otherwise a new entity is filled from the DTO, created, and its Id returned.
            if (licensingDto.Id != null && licensingDto.Id != Guid.Empty)
            {
                item = GenericService<Licensing>.GetById(licensingDto.Id.Value);
                Mapper.Map(licensingDto, item);
                GenericService<Licensing>.Update(item);
                return item.Id;
            }

            item = new Licensing();

            Mapper.Map(licensingDto, item);
            GenericService<Licensing>.Create(item);
            return item.Id;
        }

        public bool Exists(string encryptedDomain)
        {
            // Compares against stored domain values, which are encrypted, so callers pass the
            // encrypted domain.
            return GenericService<Licensing>.GetAll().Any(c => c.Domain == encryptedDomain);
        }
    }
}
