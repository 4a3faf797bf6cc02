using System;
using System.Collections.Generic;
using System.Linq;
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
                
                var repo = ctx.GetRepository<T>();

                repo.Insert(t);
            }
        }

        public static void Delete(Guid id)
        {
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

        public IPagedList<T> GetAll(int pageIndex, int pageSize)
        {
            var result = new PagedList<T>(GenericService<T>.GetAll(), pageIndex, pageSize);

            return result;
        }

        public static T GetById(Guid id)
        {
            T t;

            using (IDataContext ctx = DataContext.Instance())
            {
                var rep = ctx.GetRepository<T>();

                t = rep.GetById<Guid>(id);
            }

            return t;
        }

        public static void Update(T t)
        {
            using (IDataContext ctx = DataContext.Instance())
            {
                t.LastModified = DateTime.Now;

                if (t.LastModifiedByUserId == 0)
                {
                    t.LastModifiedByUserId = PortalSettings.Current.UserId;
                }

                var repo = ctx.GetRepository<T>();

                repo.Update(t);
            }
        }
    }

    public partial class GenericService<T> where T : DomainObject
    {
        public static List<T> GetAll(IEnumerable<KeyValuePair<string, string>> keyValuePairs)
        {
            var objCtx = DataContext.Instance();
            List<T> ret;
            
            var sql = "select * from {databaseOwner}{objectQualifier}" + DataContext.GetTableName<T>();
            var pars = new List<object>();
            if (keyValuePairs != null)
            {
                var where = new List<string>();
                foreach (var pair in keyValuePairs)
                {
                    where.Add("[" + (pair.Key ?? "").Replace("]", "]]") + "] = @" + pars.Count);
                    pars.Add(pair.Value);
                }
                if (where.Count > 0)
                {
                    sql += " where " + string.Join(" and ", where);
                }
            }

            ret = objCtx.ExecuteQuery<T>(System.Data.CommandType.Text, sql, pars.ToArray()).ToList();
            
            return ret;
        }

        public static T GetItemById(string id)
        {
            var ctx = DataContext.Instance();
            var rep = ctx.GetRepository<T>();
            return rep.GetById(id);
        }
    }
}
