/*
 * Static reads and updates of CandidateStatus records, each call opening its own DotNetNuke data
 * context and disposing it when the call ends. CandidateService uses GetById to print an
 * application's status.
 */
using System.Collections.Generic;
using DotNetNuke.Data;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class CandidateStatusService
    {
        public static CandidateStatus GetById(int id)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                return ctx.GetRepository<CandidateStatus>().GetById(id);
            }
        }

        public static IEnumerable<CandidateStatus> GetAll()
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                return ctx.GetRepository<CandidateStatus>().Get();
            }
        }

        /// <summary>
        /// Update writes the passed entity directly, without reading it first.
        /// </summary>
        public static void Update(CandidateStatus t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<CandidateStatus>();
                rep.Update(t);
            }
        }
    }
}
