/*
 * Static data access for ApplicationAnswerType records through the DotNetNuke data layer. Each
 * method opens its own DataContext, uses the repository for the type, and disposes the context
 * when the using block ends.
 */
using System.Collections.Generic;
using DotNetNuke.Data;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class ApplicationAnswerTypeService
    {
        public static ApplicationAnswerType GetById(int id)
        {
            ApplicationAnswerType applicationAnswerType;
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<ApplicationAnswerType>();
                // The lookup is by an integer key.
                applicationAnswerType = rep.GetById<int>(id);
            }
            return applicationAnswerType;
        }

        public static IEnumerable<ApplicationAnswerType> GetAll()
        {
            IEnumerable<ApplicationAnswerType> applicationAnswerTypes;
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<ApplicationAnswerType>();
                // The result is returned after the context has already been disposed.
                applicationAnswerTypes = rep.Get();
            }

            return applicationAnswerTypes;
        }

        public static void Update(ApplicationAnswerType t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<ApplicationAnswerType>();
                // Writes the given entity back through the repository.
                rep.Update(t);
            }
        }
    }
}
