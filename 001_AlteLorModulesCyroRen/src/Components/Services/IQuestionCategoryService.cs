/*
 * Declares question categories owned by a company: list them, fetch one, save with the owning
 * company Guid, delete one or all.
 */
using System;
using System.Collections.Generic;
using DotNetNuke.Entities.Users;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IQuestionCategoryService
    {
        IEnumerable<QuestionCategoryDto> GetQuestionCategories(Guid companyId);
        QuestionCategoryDto GetById(Guid id);
        Guid Save(Guid companyId, QuestionCategoryDto questionCategoryDto);
        bool Delete(Guid id);
        /// <summary>
        /// Takes a company Guid, not a category Guid as Delete does.
        /// </summary>
        bool DeleteAll(Guid companyId);
    }
}
