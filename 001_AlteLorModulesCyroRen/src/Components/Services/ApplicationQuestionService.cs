/*
 * Serves and maintains application questions stored as one row per language, all rows of a
 * question sharing one ApplicationQuestionId while each row keeps its own Id. Reads filter rows by
 * group or question and by language, map them to DTOs through the AutoMapper maps set up in the
 * constructor, and fill in answer type and answers. Adding writes one row per company language
 * under a new shared id; moving and deleting act on every language row of that id. Deleting a
 * question also removes its answers and their candidate answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DotNetNuke.Common;
using DotNetNuke.Framework;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Mapping;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class ApplicationQuestionService : ServiceLocator<IApplicationQuestionService, ApplicationQuestionService>, IApplicationQuestionService
    {
        private readonly IApplicationAnswerService _applicationAnswerService;

        /// <summary>
        /// Sets up the AutoMapper maps in both directions, so every method here that maps depends
        /// on an instance having been built first. Null answer services are rejected by
        /// Requires.NotNull.
        /// </summary>
        public ApplicationQuestionService(IApplicationAnswerService applicationAnswerService)
        {
            Requires.NotNull(applicationAnswerService);

            _applicationAnswerService = applicationAnswerService;

            Mapper.CreateMap<ApplicationQuestion, ApplicationQuestionDto>().IgnoreAllNonExisting<ApplicationQuestion, ApplicationQuestionDto>();
            Mapper.CreateMap<ApplicationQuestionDto, ApplicationQuestion>().IgnoreAllNonExisting<ApplicationQuestionDto, ApplicationQuestion>();
        }

        /// <summary>
        /// The default constructor is the one GetFactory uses, and it pulls in the shared
        /// ApplicationAnswerService instance.
        /// </summary>
        public ApplicationQuestionService()
            : this(ApplicationAnswerService.Instance)
        {
        }

        protected override Func<IApplicationQuestionService> GetFactory()
        {
            return () => new ApplicationQuestionService();
        }

        /// <summary>
        /// Returns the questions of one group in one language, compared ignoring case and ordered
        /// by SortOrderId. Answer type and answers are then set on the mapped DTOs, and that same
        /// sequence is returned.
        /// </summary>
        public IEnumerable<ApplicationQuestionDto> GetApplicationQuestions(Guid questionGroupId, string languageCode)
        {
            IEnumerable<ApplicationQuestionDto> applicationQuestionDtoList = Mapper.Map<IEnumerable<ApplicationQuestionDto>>(
                GenericService<ApplicationQuestion>.GetAll().Where(c => c.QuestionGroupId == questionGroupId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase)).OrderBy(c => c.SortOrderId));

            foreach (ApplicationQuestionDto applicationQuestion in applicationQuestionDtoList)
            {
                // If the type name holds "(", only the part from the first "(" to the end is kept,
                // so "Choice (single)" becomes "(single)". Without "(" the whole name stays.
                string answerType = ApplicationAnswerTypeService.GetById(applicationQuestion.AnswerTypeId).AnswerType;
                if (answerType.Contains("("))
                    answerType = answerType.Substring(answerType.IndexOf("(", StringComparison.Ordinal));
                applicationQuestion.AnswerType = answerType;
                // Answers are loaded in the same language as the question. The .Value call throws
                // if the mapped DTO has no ApplicationQuestionId.
                applicationQuestion.ApplicationAnswers = _applicationAnswerService.GetApplicationAnswers(applicationQuestion.ApplicationQuestionId.Value, languageCode).ToList();
            }

            return applicationQuestionDtoList;
        }

        /// <summary>
        /// Matches on the shared question id plus language, so it picks one language row. It
        /// returns null when no row matches.
        /// </summary>
        public ApplicationQuestionDto GetApplicationQuestionById(Guid applicationQuestionId, string languageCode)
        {
            ApplicationQuestion applicationQuestion =
                GenericService<ApplicationQuestion>.GetAll().FirstOrDefault(c => c.ApplicationQuestionId == applicationQuestionId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            return applicationQuestion == null ? null : Mapper.Map<ApplicationQuestionDto>(applicationQuestion);
        }

        /// <summary>
        /// Looks up by the row's own Id, not the shared question id, and so ignores language.
        /// </summary>
        public ApplicationQuestionDto GetById(Guid id)
        {
            ApplicationQuestion question = GenericService<ApplicationQuestion>.GetById(id);
            return question == null ? null : Mapper.Map<ApplicationQuestionDto>(question);
        }

        /// <summary>
        /// A DTO with no Id counts as new and gets rows for every company language. Otherwise the
        /// one row with that Id is loaded, overwritten from the DTO and updated. The returned value
        /// is the shared question id in both cases.
        /// </summary>
        public Guid Save(Guid companyId, ApplicationQuestionDto applicationQuestionDto)
        {
            Guid applicationQuestionId = Guid.Empty;
            if (!applicationQuestionDto.Id.HasValue)
            {
                applicationQuestionId = AddQuestions(companyId, applicationQuestionDto);
            }
            else
            {
                // The row must exist, because the next line reads from the result without a null
                // check.
                ApplicationQuestion applicationQuestion = GenericService<ApplicationQuestion>.GetById(applicationQuestionDto.Id.Value);
                applicationQuestionId = applicationQuestion.ApplicationQuestionId;

                Mapper.Map(applicationQuestionDto, applicationQuestion);
                GenericService<ApplicationQuestion>.Update(applicationQuestion);
            }
            return applicationQuestionId;
        }

        /// <summary>
        /// Moves the question one place up or down within its group, repeating the move for each
        /// language row of the shared id. It returns that id, or Guid.Empty when no row matches.
        /// </summary>
        public Guid Move(bool moveUp, ApplicationQuestionDto applicationQuestionDto)
        {
            var applicationQuestionId = Guid.Empty;
            foreach (ApplicationQuestion applicationQuestion in GenericService<ApplicationQuestion>.GetAll().Where(c => c.ApplicationQuestionId == applicationQuestionDto.ApplicationQuestionId.Value))
            {
                applicationQuestionId = applicationQuestion.ApplicationQuestionId;

                if (moveUp)
                {
                    // The neighbour above is the row with the highest SortOrderId not greater than
                    // this one's, in the same language and group, excluding the row itself.
                    ApplicationQuestion previousApplicationQuestion =
                    GenericService<ApplicationQuestion>.GetAll().Where(c => c.Id != applicationQuestion.Id && c.LanguageCode == applicationQuestion.LanguageCode &&
                                                    c.QuestionGroupId == applicationQuestion.QuestionGroupId && c.SortOrderId <= applicationQuestion.SortOrderId).OrderByDescending(c => c.SortOrderId).FirstOrDefault();

                    if (previousApplicationQuestion != null)
                    {
                        var tempSortOrderId = applicationQuestion.SortOrderId;
                        // Distinct values are swapped, so 3 and previous 2 become 2 and 3. Equal
                        // values cannot be swapped, so the neighbour's value is raised instead: 3
                        // and 3 become 3 and 4.
                        if (applicationQuestion.SortOrderId != previousApplicationQuestion.SortOrderId)
                        {
                            applicationQuestion.SortOrderId = previousApplicationQuestion.SortOrderId;
                            previousApplicationQuestion.SortOrderId = tempSortOrderId;
                        }
                        else
                        {
                            previousApplicationQuestion.SortOrderId = previousApplicationQuestion.SortOrderId + 1;
                        }
                        // Both rows are written even when only one of them changed.
                        GenericService<ApplicationQuestion>.Update(applicationQuestion);
                        GenericService<ApplicationQuestion>.Update(previousApplicationQuestion);
                    }

                }
                else
                {
                    // The neighbour below is the row with the lowest SortOrderId not less than
                    // this one's, in the same language and group.
                    ApplicationQuestion nextApplicationQuestion =
                    GenericService<ApplicationQuestion>.GetAll().Where(c => c.Id != applicationQuestion.Id && c.LanguageCode == applicationQuestion.LanguageCode &&
                                                    c.QuestionGroupId == applicationQuestion.QuestionGroupId && c.SortOrderId >= applicationQuestion.SortOrderId).OrderBy(c => c.SortOrderId).FirstOrDefault();

                    if (nextApplicationQuestion != null)
                    {
                        var tempSortOrderId = applicationQuestion.SortOrderId;
                        // Distinct values are swapped. When both values are equal, this row's
                        // value is raised instead, so 5 and 5 leave it at 6 and the neighbour at
                        // 5.
                        if (applicationQuestion.SortOrderId != nextApplicationQuestion.SortOrderId)
                        {
                            applicationQuestion.SortOrderId = nextApplicationQuestion.SortOrderId;
                            nextApplicationQuestion.SortOrderId = tempSortOrderId;
                        }
                        else
                        {
                            applicationQuestion.SortOrderId = applicationQuestion.SortOrderId + 1;
                        }
                        GenericService<ApplicationQuestion>.Update(applicationQuestion);
                        GenericService<ApplicationQuestion>.Update(nextApplicationQuestion);
                    }
                }
            }
            return applicationQuestionId;
        }

        /// <summary>
        /// Deletes from the leaves up: candidate answers first, then their application answers,
        /// then the question row. This runs for every language row of the shared id. Any exception
        /// ends the work and returns false.
        /// </summary>
        public bool Delete(Guid applicationQuestionId)
        {
            try
            {
                IEnumerable<ApplicationQuestion> applicationQuestions = GenericService<ApplicationQuestion>.GetAll().Where(c => c.ApplicationQuestionId == applicationQuestionId);
                foreach (ApplicationQuestion applicationQuestion in applicationQuestions)
                {
                    IEnumerable<ApplicationAnswer> applicationAnswers = GenericService<ApplicationAnswer>.GetAll().Where(c => c.ApplicationQuestionId == applicationQuestion.ApplicationQuestionId);
                    foreach (ApplicationAnswer applicationAnswer in applicationAnswers)
                    {
                        IEnumerable<CandidateAnswer> candidateAnswers = GenericService<CandidateAnswer>.GetAll().Where(c => c.ApplicationAnswerId == applicationAnswer.ApplicationAnswerId);
                        foreach (var candidateAnswer in candidateAnswers)
                        {
                            GenericService<CandidateAnswer>.Delete(candidateAnswer.Id);
                        }
                        GenericService<ApplicationAnswer>.Delete(applicationAnswer.Id);
                    }
                    GenericService<ApplicationQuestion>.Delete(applicationQuestion.Id);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Every language row of a question carries the same ApplicationQuestionId. The first
        /// Delete call for an id therefore removes all its language rows, and later calls for that
        /// id find nothing. Exceptions give false.
        /// </summary>
        public bool DeleteAll(Guid questionGroupId)
        {
            try
            {
                IEnumerable<ApplicationQuestion> applicationQuestions = GenericService<ApplicationQuestion>.GetAll().Where(c => c.QuestionGroupId == questionGroupId);
                foreach (ApplicationQuestion applicationQuestion in applicationQuestions)
                {
                    Delete(applicationQuestion.ApplicationQuestionId);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Creates one row per language of the company, all sharing a freshly made question id.
        /// With no languages nothing is written, but the id is still returned.
        /// </summary>
        private Guid AddQuestions(Guid companyId, ApplicationQuestionDto applicationQuestionDto)
        {
            var applicationQuestionId = Guid.NewGuid();
            IEnumerable<Language> languages = GenericService<Language>.GetAll().Where(c => c.CompanyId == companyId);

            // Walks the group's existing questions in sort order and raises the requested
            // SortOrderId each time it is not above the current one. Example: existing 1, 2, 3
            // with requested 2 gives 2<=1 no, 2<=2 to 3, 3<=3 to 4, so the new question lands at
            // 4. This changes the DTO that was passed in.
            foreach (ApplicationQuestion applicationQuestion in GenericService<ApplicationQuestion>.GetAll().Where(c => c.QuestionGroupId == applicationQuestionDto.QuestionGroupId).OrderBy(c => c.SortOrderId))
            {
                if (applicationQuestionDto.SortOrderId <= applicationQuestion.SortOrderId)
                {
                    applicationQuestionDto.SortOrderId = applicationQuestionDto.SortOrderId + 1;
                }
            }

            foreach (Language language in languages)
            {
                var applicationQuestion = new ApplicationQuestion();
                // Each language row gets a copy of the DTO's mapped fields. The shared id and the
                // language code are then set over the copied values.
                Mapper.Map(applicationQuestionDto, applicationQuestion);
                applicationQuestion.ApplicationQuestionId = applicationQuestionId;
                applicationQuestion.LanguageCode = language.LanguageCode;
                GenericService<ApplicationQuestion>.Create(applicationQuestion);
            }

            return applicationQuestionId;
        }
    }
}
