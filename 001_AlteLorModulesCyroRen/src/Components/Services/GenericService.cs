/*
 * Gives static create, read, update and delete access to any DomainObject table through the DNN
 * DataContext repository, opening a new context per call. Create and Update stamp audit fields
 * (timestamps and the current portal user id) before writing. GetAll returns every row, and
 * callers filter it with LINQ in memory.
 */
using System;
using System.Collections.Generic;
using DotNetNuke.Collections;
using DotNetNuke.Data;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class GenericService<T> where T : DomainObject
    {
        /// <summary>
        /// Created and both user ids are only filled when still at their default (MinValue or 0),
        /// so values the caller set are kept; LastModified is always reset to now.
        /// </summary>
        public static void Create(T t)
        {
            using (var db = DataContext.Instance())
            {
                var rep = db.GetRepository<T>();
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

                rep.Insert(t);
            }
        }

        /// <summary>
        /// Loads the row by id first, then deletes that entity.
        /// </summary>
        public static void Delete(Guid id)
        {
            Delete(GetById(id));
        }

        public static void Delete(T t)
        {
            using (var db = DataContext.Instance())
            {
                var rep = db.GetRepository<T>();
                rep.Delete(t);
            }
        }

        public static IEnumerable<T> GetAll()
        {
            using (var db = DataContext.Instance())
            {
                var rep = db.GetRepository<T>();
                return rep.Get();
            }
        }

        /// <summary>
        /// Unlike the other members this is an instance method; it pages the full GetAll result,
        /// for example pageIndex 2 and pageSize 10 over 35 rows.
        /// </summary>
        public IPagedList<T> GetAll(int pageIndex, int pageSize)
        {
            var query = GetAll();
            return new PagedList<T>(query, pageIndex, pageSize);
        }

        public static T GetById(Guid id)
        {
            using (var db = DataContext.Instance())
            {
                var rep = db.GetRepository<T>();
                return rep.GetById<Guid>(id);
            }
        }

        /// <summary>
        /// LastModifiedByUserId is only set when it is 0, so a nonzero value already on the entity
        /// is written unchanged.
        /// </summary>
        public static void Update(T t)
        {
            using (var db = DataContext.Instance())
            {
                var rep = db.GetRepository<T>();
                t.LastModified = DateTime.Now;
                if (t.LastModifiedByUserId == 0)
                {
                    t.LastModifiedByUserId = PortalSettings.Current.UserId;
                }

                rep.Update(t);
            }
        }
    }
}
