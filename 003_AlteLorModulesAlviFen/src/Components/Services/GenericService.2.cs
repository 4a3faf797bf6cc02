using System.Collections.Generic;
using System.Linq;
using DotNetNuke.Data;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace  AlteLor.Modules.AlviFen.Components.Services
{
    public abstract class GenericService<TDomain> where TDomain : DomainObject
    {
        public static List<TDomain> GetAll()
        {
            try
            {
                return DataContext.Instance().ExecuteQuery<TDomain>(System.Data.CommandType.Text, string.Format("select * from {{databaseOwner}}{{objectQualifier}}{0}", DataContext.GetTableName<TDomain>())).ToList();
            }
            catch { }
            return null;
        }

        public static List<TDomain> GetAll(IEnumerable<KeyValuePair<string, string>> keyValuePairs)
        {
            var objCtx = DataContext.Instance();
            List<TDomain> ret;
            
            var sql = "select * from {databaseOwner}{objectQualifier}" + DataContext.GetTableName<TDomain>();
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

            ret = objCtx.ExecuteQuery<TDomain>(System.Data.CommandType.Text, sql, pars.ToArray()).ToList();
            
            return ret;
        }

        public static TDomain GetItemById(string id)
        {
            var ctx = DataContext.Instance();
            var rep = ctx.GetRepository<TDomain>();
            return rep.GetById(id);
        }

        public static TDomain Create(TDomain item)
        {
            var rep = DataContext.Instance().GetRepository<TDomain>();
            rep.Insert(item);

            return item;
        }

        public static void Delete(TDomain item)
        {
            var rep = DataContext.Instance().GetRepository<TDomain>();

            rep.Delete(item);
        }

        public static TDomain Update(TDomain item)
        {
            var rep = DataContext.Instance().GetRepository<TDomain>();

            rep.Update(item);
            return item;
        }
    }
}
