/*
 * Manages a company's question categories, converting between QuestionCategory rows and
 * QuestionCategoryDto with AutoMapper. Save treats a DTO without an Id as new and one with an Id
 * as an edit of the stored row. Delete refuses to remove a category that still has question
 * groups, while DeleteAll removes every category of a company without that check. Both delete
 * methods report failure as false instead of throwing.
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
    public class QuestionCategoryService : DotNetNuke.Framework.ServiceLocator<IQuestionCategoryService, QuestionCategoryService>, IQuestionCategoryService
    {
        /// <summary>
        /// Registers both mapping directions on the static Mapper each time an instance is built.
        /// </summary>
        public QuestionCategoryService()
        {
            Mapper.CreateMap<QuestionCategory, QuestionCategoryDto>().IgnoreAllNonExisting();
            Mapper.CreateMap<QuestionCategoryDto, QuestionCategory>().IgnoreAllNonExisting();
        }

        protected override Func<IQuestionCategoryService> GetFactory()
        {
            return () => new QuestionCategoryService();
        }

        /// <summary>
        /// Filters by company in memory and sorts by CategoryName.
        /// </summary>
        public IEnumerable<QuestionCategoryDto> GetQuestionCategories(Guid companyId)
        {
            return Mapper.Map<IEnumerable<QuestionCategoryDto>>(GenericService<QuestionCategory>.GetAll().Where(c => c.CompanyId == companyId).OrderBy(c => c.CategoryName));
        }

        public QuestionCategoryDto GetById(Guid id)
        {
            var data = GenericService<QuestionCategory>.GetById(id);
            return data == null ? null : Mapper.Map<QuestionCategoryDto>(data);
        }

        /// <summary>
        /// A null Id means insert; CompanyId is set after mapping so the DTO cannot change it. On
        /// update the stored row is loaded, overwritten by the DTO's mapped fields and saved, and
        /// the returned value is the entity's Id either way.
        /// </summary>
        public Guid Save(Guid companyId, QuestionCategoryDto questionCategoryDto)
        {
            QuestionCategory questionCategory;
            if (questionCategoryDto.Id == null)
            {
                questionCategory = new QuestionCategory();
                Mapper.Map(questionCategoryDto, questionCategory);
                questionCategory.CompanyId = companyId;
                GenericService<QuestionCategory>.Create(questionCategory);

            }
            else
            {
                questionCategory = GenericService<QuestionCategory>.GetById(questionCategoryDto.Id.Value);
                Mapper.Map(questionCategoryDto, questionCategory);
                GenericService<QuestionCategory>.Update(questionCategory);
            }

            return questionCategory.Id;
        }

        /// <summary>
        /// Returns false if any QuestionGroup still references this category or if any step throws;
        /// only then is the category itself removed.
        /// </summary>
        public bool Delete(Guid id)
        {
            try
            {
                var questionGroupCount = GenericService<QuestionGroup>.GetAll().Count(c => c.QuestionCategoryId == id);
                if (questionGroupCount > 0)
                {
                    return false;
                }

                GenericService<QuestionCategory>.Delete(id);
                return true;

            }
            catch (Exception)
            {
                return false;
            }


        }

        /// <summary>
        /// Deletes each category one by one by Id; an exception stops the loop and returns false,
        /// leaving the categories already deleted removed.
        /// </summary>
        public bool DeleteAll(Guid companyId)
        {
            try
            {
                var toDeleted = GenericService<QuestionCategory>.GetAll().Where(c => c.CompanyId == companyId);
                foreach (var questionCategory in toDeleted)
                {
                    GenericService<QuestionCategory>.Delete(questionCategory.Id);

                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
