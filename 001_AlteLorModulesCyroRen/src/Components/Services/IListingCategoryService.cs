/*
 * Declares work on listing categories owned by a company Guid. It covers reads, with or without a
 * language code, a bulk create and an update. Deletes can target one category, one language of a
 * company, or all of a company.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.Configuration;
using DotNetNuke.Entities.Users;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListingCategoryService
    {
        IEnumerable<ListingCategoryDto> GetCategories(Guid companyId, string languageCode);
        IEnumerable<ListingCategoryDto> GetAll(Guid companyId);
        ListingCategoryDto GetById(Guid id);
        /// <summary>
        /// Adds a language to a company's categories, and returns nothing to say what was added.
        /// </summary>
        void AddLanguage(Guid companyId, string languageCode);
        /// <summary>
        /// Takes a whole list of DTOs, so several categories are created for the company in one
        /// call.
        /// </summary>
        void Create(Guid companyId, List<ListingCategoryDto> listingCategoryDtos);
        void Update(Guid companyId, ListingCategoryDto listingCategoryDto);
        bool Delete(Guid listingCategoryId);
        /// <summary>
        /// This Delete overload selects by company and language code rather than by a single
        /// category Guid.
        /// </summary>
        bool Delete(Guid companyId, string languageCode);
        bool DeleteAll(Guid companyId);
    }
}
