/*
 * Generic data access for any DomainObject through the DNN DataContext repository. Each call opens
 * its own context and disposes it when it returns. Create and Update also fill the audit fields.
 * Dates come from DateTime.Now, and user ids from the current portal user when they are still
 * zero.
 */
using System;
using System.Collections.Generic;
using DotNetNuke.Collections;
using DotNetNuke.Data;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace AlteLor.Modules.AlviFen.Components.Services
{
    public partial class GenericService<T> where T : DomainObject
    {
        public static void Create(T t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                // A preset Created date is kept; only the unset default, DateTime.MinValue, is
                // replaced.
                if (t.Created == DateTime.MinValue)
                {
                    t.Created = DateTime.Now;
                }

                // LastModified is always overwritten, even on insert.
                t.LastModified = DateTime.Now;

                if (t.CreatedByUserId == 0)
                {
                    t.CreatedByUserId = PortalSettings.Current.UserId;
                }

                if (t.LastModifiedByUserId == 0)
                {
                    t.LastModifiedByUserId = PortalSettings.Current.UserId;
                }
                
                var repo = ctx.GetRepository<T>();

                repo.Insert(t);
            }
        }

        public static void Delete(Guid id)
        {
            // Loads the entity by id first, because the repository deletes by entity.
            Delete(GenericService<T>.GetById(id));
        }

        public static void Delete(T t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                var repo = ctx.GetRepository<T>();

                repo.Delete(t);
            }
        }

        public static IEnumerable<T> GetAll()
        {
            IEnumerable<T> list;

            using (IDataContext ctx = DataContext.Instance())
            {
                var repo = ctx.GetRepository<T>();

                list = repo.Get();
            }

            return list;
        }

        /// <summary>
        /// Unlike the other members this is an instance method, so it needs a
        /// GenericService&lt;T&gt; object. It pages in memory over the full list from GetAll.
        /// </summary>
        public IPagedList<T> GetAll(int pageIndex, int pageSize)
        {
            return new PagedList<T>(GenericService<T>.GetAll(), pageIndex, pageSize);
        }

        public static T GetById(Guid id)
        {
            T t;

            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<T>();

                // The repository is queried with a Guid key.
                t = rep.GetById<Guid>(id);
            }

            return t;
        }

        public static void Update(T t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                t.LastModified = DateTime.Now;

                // Only a zero user id is filled in, so a LastModifiedByUserId that is already set
                // stays unchanged.
                if (t.LastModifiedByUserId == 0)
                {
                    t.LastModifiedByUserId = PortalSettings.Current.UserId;
                }

                var repo = ctx.GetRepository<T>();

                repo.Update(t);
            }
        }
    }
}
