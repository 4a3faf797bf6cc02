/*
 * Reads, creates, reorders and deletes application answers for questions, mapping between stored
 * ApplicationAnswer rows and ApplicationAnswerDto objects with AutoMapper. One logical answer is
 * stored as one row per company language: the rows share an ApplicationAnswerId, and each has its
 * own Id and LanguageCode. Save creates a full set of language rows for a new answer but updates
 * only the single row named by Id for an existing one. Move and Delete act on every language row
 * that carries the logical answer's ApplicationAnswerId.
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
    public class ApplicationAnswerService : DotNetNuke.Framework.ServiceLocator<IApplicationAnswerService, ApplicationAnswerService>, IApplicationAnswerService
    {
        /// <summary>
        /// Registers the entity-to-DTO and DTO-to-entity maps on the static Mapper. Every
        /// Mapper.Map call below depends on them, and they are registered again each time an
        /// instance is built.
        /// </summary>
        public ApplicationAnswerService()
        {
            Mapper.CreateMap<ApplicationAnswer, ApplicationAnswerDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<ApplicationAnswerDto, ApplicationAnswer>().IgnoreAllNonExisting();
        }

        /// <summary>
        /// Supplies the factory the ServiceLocator base uses to build its instance, so the maps are
        /// registered through the constructor.
        /// </summary>
        protected override Func<IApplicationAnswerService> GetFactory()
        {
            return () => new ApplicationAnswerService();
        }

        /// <summary>
        /// Returns the answers of one question in one language, matched without regard to case and
        /// ordered by SortOrderId.
        /// </summary>
        public IEnumerable<ApplicationAnswerDto> GetApplicationAnswers(Guid applicationQuestionId, string languageCode)
        {
            return Mapper.Map<IEnumerable<ApplicationAnswerDto>>(
                GenericService<ApplicationAnswer>.GetAll().Where(c => c.ApplicationQuestionId == applicationQuestionId &&
                                                                     string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                                                      .OrderBy(c => c.SortOrderId));
        }

        /// <summary>
        /// Looks an answer up by its shared ApplicationAnswerId plus a language, so it returns at
        /// most one language row, or null when none matches.
        /// </summary>
        public ApplicationAnswerDto GetApplicationAnswerById(Guid applicationAnswerId, string languageCode)
        {
            var applicationAnswer = GenericService<ApplicationAnswer>.GetAll()
                                                     .FirstOrDefault(c => c.ApplicationAnswerId == applicationAnswerId &&
                                                                          string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
            return applicationAnswer == null ? null : Mapper.Map<ApplicationAnswerDto>(applicationAnswer);
        }

        /// <summary>
        /// Looks a row up by its own Id rather than by the shared ApplicationAnswerId.
        /// </summary>
        public ApplicationAnswerDto GetById(Guid id)
        {
            var applicationAnswer = GenericService<ApplicationAnswer>.GetById(id);
            return applicationAnswer == null ? null : Mapper.Map<ApplicationAnswerDto>(applicationAnswer);
        }

        public Guid Save(Guid companyId, ApplicationAnswerDto applicationAnswerDto)
        {
            Guid applicationAnswerId;
            // A DTO without an Id is treated as new, and a row is created for each company
            // language.
            if (!applicationAnswerDto.Id.HasValue)
            {
                applicationAnswerId = AddAnswers(companyId, applicationAnswerDto);
            }
            else
            {
                var applicationAnswer = GenericService<ApplicationAnswer>.GetById(applicationAnswerDto.Id.Value);
                applicationAnswerId = applicationAnswer.ApplicationAnswerId;

                // Copies the DTO onto the loaded entity so that only the mapped members change
                // before the update.
                Mapper.Map(applicationAnswerDto, applicationAnswer);
                GenericService<ApplicationAnswer>.Update(applicationAnswer);
            }

            return applicationAnswerId;
        }

        /// <summary>
        /// Swaps the answer with its nearest neighbour in the same question and language, repeating
        /// this for each language row. It returns the shared id, or Guid.Empty when no row matched.
        /// </summary>
        public Guid Move(bool moveUp, ApplicationAnswerDto applicationAnswerDto)
        {
            var applicationAnswerId = Guid.Empty;

            foreach (var applicationAnswer in GenericService<ApplicationAnswer>.GetAll().Where(c => c.ApplicationAnswerId == applicationAnswerDto.ApplicationAnswerId.Value))
            {
                applicationAnswerId = applicationAnswer.ApplicationAnswerId;

                if (moveUp)
                {
                    // Finds the closest earlier answer: the one with the highest SortOrderId that
                    // is not above this answer's. The first answer has no such neighbour and is
                    // left unchanged.
                    var swapWithAnswer = GenericService<ApplicationAnswer>.GetAll()
                                                                .Where(c => c.Id != applicationAnswer.Id &&
                                                                            c.LanguageCode == applicationAnswer.LanguageCode &&
                                                                            c.ApplicationQuestionId == applicationAnswer.ApplicationQuestionId &&
                                                                            c.SortOrderId <= applicationAnswer.SortOrderId)
                                                                .OrderByDescending(c => c.SortOrderId)
                                                                .FirstOrDefault();
                    if (swapWithAnswer != null)
                    {
                        var sortOrderId = applicationAnswer.SortOrderId;

                        // With different values the two are swapped, for example 3 and 1 become 1
                        // and 3. With equal values, say 2 and 2, the neighbour becomes 3, so this
                        // answer now sorts first.
                        if (applicationAnswer.SortOrderId != swapWithAnswer.SortOrderId)
                        {
                            applicationAnswer.SortOrderId = swapWithAnswer.SortOrderId;
                            swapWithAnswer.SortOrderId = sortOrderId;
                        }
                        else
                        {
                            swapWithAnswer.SortOrderId = swapWithAnswer.SortOrderId + 1;
                        }

                        GenericService<ApplicationAnswer>.Update(applicationAnswer);
                        GenericService<ApplicationAnswer>.Update(swapWithAnswer);
                    }
                }
                else
                {
                    // Finds the closest later answer: the one with the lowest SortOrderId that is
                    // not below this answer's.
                    var swapWithAnswer = GenericService<ApplicationAnswer>.GetAll()
                                                                .Where(c => c.Id != applicationAnswer.Id &&
                                                                        c.LanguageCode == applicationAnswer.LanguageCode &&
                                                                        c.ApplicationQuestionId == applicationAnswer.ApplicationQuestionId &&
                                                                        c.SortOrderId >= applicationAnswer.SortOrderId)
                                                                .OrderBy(c => c.SortOrderId)
                                                                .FirstOrDefault();
                    if (swapWithAnswer != null)
                    {
                        var sortOrderId = applicationAnswer.SortOrderId;

                        if (applicationAnswer.SortOrderId != swapWithAnswer.SortOrderId)
                        {
                            applicationAnswer.SortOrderId = swapWithAnswer.SortOrderId;
                            swapWithAnswer.SortOrderId = sortOrderId;
                        }
                        else
                        {
                            // On a tie this answer is bumped by one instead, so it now sorts after
                            // the neighbour.
                            applicationAnswer.SortOrderId = applicationAnswer.SortOrderId + 1;
                        }

                        GenericService<ApplicationAnswer>.Update(applicationAnswer);
                        GenericService<ApplicationAnswer>.Update(swapWithAnswer);
                    }
                }
            }

            return applicationAnswerId;
        }

        /// <summary>
        /// Removes every language row of the logical answer. Any exception makes it return false,
        /// and rows deleted before the failure stay deleted.
        /// </summary>
        public bool Delete(Guid applicationAnswerId)
        {
            try
            {
                foreach (var applicationAnswer in GenericService<ApplicationAnswer>.GetAll().Where(c => c.ApplicationAnswerId == applicationAnswerId))
                {
                    GenericService<ApplicationAnswer>.Delete(applicationAnswer.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes every answer row of the question in all languages, and returns false on any
        /// exception in the same way as Delete.
        /// </summary>
        public bool DeleteAll(Guid applicationQuestionId)
        {
            try
            {
                foreach (var applicationAnswer in GenericService<ApplicationAnswer>.GetAll().Where(c => c.ApplicationQuestionId == applicationQuestionId))
                {
                    GenericService<ApplicationAnswer>.Delete(applicationAnswer.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates one row per language of the company under a single new ApplicationAnswerId, and
        /// returns that id even when the company has no languages.
        /// </summary>
        private Guid AddAnswers(Guid companyId, ApplicationAnswerDto applicationAnswerDto)
        {
            var applicationAnswerId = Guid.NewGuid();
            var languages = GenericService<Language>.GetAll().Where(c => c.CompanyId == companyId);

            // Pushes the new answer's SortOrderId past each existing value it does not exceed, and
            // changes the caller's DTO. For example, 2 against 1, 2, 3 becomes 3 and then 4. Rows
            // from all languages are counted.
            foreach (var answer in GenericService<ApplicationAnswer>.GetAll().Where(c => c.ApplicationQuestionId == applicationAnswerDto.ApplicationQuestionId).OrderBy(c => c.SortOrderId))
            {
                if (applicationAnswerDto.SortOrderId <= answer.SortOrderId)
                {
                    applicationAnswerDto.SortOrderId += 1;
                }
            }

            foreach (var language in languages)
            {
                var applicationAnswer = new ApplicationAnswer();
                Mapper.Map(applicationAnswerDto, applicationAnswer);
                // These are set after the mapping so the values copied from the DTO cannot
                // overwrite the shared id and the row's language.
                applicationAnswer.ApplicationAnswerId = applicationAnswerId;
                applicationAnswer.LanguageCode = language.LanguageCode;
                GenericService<ApplicationAnswer>.Create(applicationAnswer);
            }

            return applicationAnswerId;
        }
    }
}
