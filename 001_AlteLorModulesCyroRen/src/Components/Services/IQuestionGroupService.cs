/*
 * Declares question groups that sit under a question category and are read with a language code.
 */
using System;
using System.Collections.Generic;
using DotNetNuke.Entities.Users;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IQuestionGroupService
    {
        IEnumerable<QuestionGroupDto> GetQuestionGroups(Guid questionCategoryId, string languageCode);
        /// <summary>
        /// Differs from GetById by also taking a language code, which lets callers choose the
        /// language of the returned group.
        /// </summary>
        QuestionGroupDto GetQuestionGroupById(Guid questionGroupId, string languageCode);
        QuestionGroupDto GetById(Guid id);
        /// <summary>
        /// Save takes a company Guid, while the list read and DeleteAll take a question category
        /// Guid.
        /// </summary>
        Guid Save(Guid companyId, QuestionGroupDto questionGroupDto);
        bool Delete(Guid questionGroupId);
        bool DeleteAll(Guid questionCategoryId);
    }
}
