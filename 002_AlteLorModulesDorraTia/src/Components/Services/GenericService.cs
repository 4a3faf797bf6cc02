using DotNetNuke.Collections;
using DotNetNuke.Data;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.DorraTia.Components.Domain;
using System;
using System.Collections.Generic;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class GenericService<T> where T : DomainObject
    {
        /// <summary>
        /// Create the generic object in the database
        /// </summary>
        /// <param name="t"></param>
        public static void Create(T t)
        {
            using (var ctx = DataContext.Instance())
            {
                if (t.Created == DateTime.MinValue)
                {
                    t.Created = DateTime.Now;
                }
                t.LastModified = DateTime.Now;

                if (t.CreatedByUserId == 0)
                {
                    t.CreatedByUserId = PortalSettings.Current.UserId;
                }

                if (t.LastModifiedByUserId == 0)
                {
                    t.LastModifiedByUserId = PortalSettings.Current.UserId;
                }

                var rep = ctx.GetRepository<T>();
                rep.Insert(t);
            }
        }

        /// <summary>
        /// Delete the generic object in the database by id
        /// </summary>
        /// <param name="id"></param>
        public static void Delete(Guid id)
        {
            Delete(GetById(id));
        }

        /// <summary>
        /// Delete the generic object in the database
        /// </summary>
        /// <param name="t"></param>
        public static void Delete(T t)
        {
            using (var ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<T>();
                rep.Delete(t);
            }
        }


        /// <summary>
        /// Get all records from the database
        /// </summary>
        public static IEnumerable<T> GetAll()
        {
            IEnumerable<T> all;
            using (var ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<T>();
                all = rep.Get();
            }
            return all;
        }

        /// <summary>
        /// Get all record from the database in a paged list, sorted by date
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        public IPagedList<T> GetAll(int pageIndex, int pageSize)
        {
            return new PagedList<T>(GetAll(), pageIndex, pageSize);
        }

        /// <summary>
        /// Get the record from the database by id
        /// </summary>
        /// <param name="id"></param>
        public static T GetById(Guid id)
        {
            T t;
            using (var ctx = DataContext.Instance())
                t = ctx.GetRepository<T>().GetById(id);
            return t;
        }

        /// <summary>
        /// Update the generic object in the database
        /// </summary>
        /// <param name="t"></param>
        public static void Update(T t)
        {
            using (var ctx = DataContext.Instance())
            {
                t.LastModified = DateTime.Now;

                if (t.LastModifiedByUserId == 0)
                {
                    t.LastModifiedByUserId = PortalSettings.Current.UserId;
                }

                var rep = ctx.GetRepository<T>();
                rep.Update(t);
            }
        }
    }
}
