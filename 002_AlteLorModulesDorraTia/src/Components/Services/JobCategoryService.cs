using System;
using System.Linq;
using AlteLor.Modules.DorraTia.Components.Domain;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class JobCategoryService
    {
        /// <summary>
        /// Get the job category from the database. If the jobCategoryId is null it will return an empty string.
        /// </summary>
        /// <param name="jobCategoryId"></param>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public static string GetJobCategory(Guid? jobCategoryId, string languageCode)
        {
            if (jobCategoryId == null)
            {
                return "";
            }

            var jobCategory = GenericService<JobCategory>.GetAll().FirstOrDefault(c => c.JobCategoryId == jobCategoryId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            return jobCategory == null ? "" : jobCategory.Category;
        }
    }
}
