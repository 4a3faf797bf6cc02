/*
 * Manages question groups stored as one row per language, all sharing a QuestionGroupId, while
 * each row keeps its own Id. Saving a new group creates one row for every language of the company
 * under a fresh QuestionGroupId; saving an existing one updates only the row whose Id the DTO
 * carries. Delete walks from each group row down through its questions, their answer options and
 * candidate answers, removing the deepest rows first. Lookups load whole tables through
 * GenericService and filter them with LINQ in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class QuestionGroupService : DotNetNuke.Framework.ServiceLocator<IQuestionGroupService, QuestionGroupService>, IQuestionGroupService
    {
        public QuestionGroupService()
        {
            Mapper.CreateMap<QuestionGroup, QuestionGroupDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<QuestionGroupDto, QuestionGroup>().IgnoreAllNonExisting();
        }

        protected override Func<IQuestionGroupService> GetFactory()
        {
            return () => new QuestionGroupService();
        }

        /// <summary>
        /// Returns one category's groups in a single language, compared case-insensitively, ordered
        /// by SortOrderId.
        /// </summary>
        public IEnumerable<QuestionGroupDto> GetQuestionGroups(Guid questionCategoryId, string languageCode)
        {
            return
                Mapper.Map<IEnumerable<QuestionGroupDto>>(
                    GenericService<QuestionGroup>.GetAll()
                        .Where(
                            c =>
                            c.QuestionCategoryId == questionCategoryId &&
                            string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                        .OrderBy(c => c.SortOrderId));
        }

        /// <summary>
        /// Looks up by the shared QuestionGroupId plus language, not by row Id; returns null if
        /// that language has no row.
        /// </summary>
        public QuestionGroupDto GetQuestionGroupById(Guid questionGroupId, string languageCode)
        {
            var group = GenericService<QuestionGroup>.GetAll().FirstOrDefault(c => c.QuestionGroupId == questionGroupId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
            return group == null ? null : Mapper.Map<QuestionGroupDto>(group);
        }

        /// <summary>
        /// Looks up a single language row by its own Id.
        /// </summary>
        public QuestionGroupDto GetById(Guid id)
        {
            var group = GenericService<QuestionGroup>.GetById(id);
            return group == null ? null : Mapper.Map<QuestionGroupDto>(group);
        }

        /// <summary>
        /// Returns the shared QuestionGroupId, not the row Id, in both branches.
        /// </summary>
        public Guid Save(Guid companyId, QuestionGroupDto questionGroupDto)
        {
            Guid questionGroupId;
            if (questionGroupDto.Id == null)
            {
                //new one, add for all languages
                questionGroupId = AddGroups(companyId, questionGroupDto);


            }
            else
            {
                // Only this one language row changes; the other languages' rows of the same group
                // keep their values.
                var dataToUpdate = GenericService<QuestionGroup>.GetById(questionGroupDto.Id.Value);
                // The shared id is read before mapping, so the value returned is the one stored on
                // the row.
                questionGroupId = dataToUpdate.QuestionGroupId;
                Mapper.Map(questionGroupDto, dataToUpdate);
                GenericService<QuestionGroup>.Update(dataToUpdate);
            }

            return questionGroupId;
        }

        /// <summary>
        /// Deletes every language row with this QuestionGroupId together with its dependents:
        /// candidate answers first, then answer options, then questions, then the group row. This
        /// order means no row is removed while others that point to it remain. Any exception
        /// returns false, and whatever was deleted before it stays deleted.
        /// </summary>
        public bool Delete(Guid questionGroupId)
        {
            try
            {
                //delete candidateanswer
                //delete applicationanswer
                //delete applicationquestion
                //delete group
                var toDeleted = GenericService<QuestionGroup>.GetAll().Where(c => c.QuestionGroupId == questionGroupId);
                foreach (var group in toDeleted)
                {
                    var questions =
                        GenericService<ApplicationQuestion>.GetAll().Where(c => c.QuestionGroupId == group.QuestionGroupId);
                    foreach (var applicationQuestion in questions)
                    {
                        var answers =
                            GenericService<ApplicationAnswer>.GetAll()
                                .Where(c => c.ApplicationQuestionId == applicationQuestion.ApplicationQuestionId);
                        foreach (var applicationAnswer in answers)
                        {
                            var candidateAnswers =
                                GenericService<CandidateAnswer>.GetAll()
                                    .Where(c => c.ApplicationAnswerId == applicationAnswer.ApplicationAnswerId);
                            foreach (var candidateAnswer in candidateAnswers)
                            {
                                GenericService<CandidateAnswer>.Delete(candidateAnswer.Id);
                            }

                            GenericService<ApplicationAnswer>.Delete(applicationAnswer.Id);
                        }

                        GenericService<ApplicationQuestion>.Delete(applicationQuestion.Id);
                    }

                    GenericService<QuestionGroup>.Delete(group.Id);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Deletes every group row of the category by Id; unlike Delete it removes only
        /// QuestionGroup rows, not their questions or answers. Exceptions return false.
        /// </summary>
        public bool DeleteAll(Guid questionCategoryId)
        {
            try
            {
                var toDeleted = GenericService<QuestionGroup>.GetAll().Where(c => c.QuestionCategoryId == questionCategoryId);
                foreach (var questionGroup in toDeleted)
                {
                    GenericService<QuestionGroup>.Delete(questionGroup.Id);

                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Creates one row per company language, all sharing one new QuestionGroupId; for example a
        /// company with en-US and de-DE gets two rows that differ only in LanguageCode and row Id.
        /// If the company has no Language rows, none are created, but the new id is still returned.
        /// </summary>
        private Guid AddGroups(Guid companyId, QuestionGroupDto questionGroupDto)
        {
            var questionGroupId = Guid.NewGuid();
            var languages = GenericService<Language>.GetAll().Where(c => c.CompanyId == companyId);
            foreach (var language in languages)
            {
                var group = new QuestionGroup();
                // QuestionGroupId and LanguageCode are set after mapping, so these values take
                // precedence over anything the DTO maps.
                Mapper.Map(questionGroupDto, group);
                group.QuestionGroupId = questionGroupId;
                group.LanguageCode = language.LanguageCode;
                GenericService<QuestionGroup>.Create(group);
            }

            return questionGroupId;

        }
    }
}
