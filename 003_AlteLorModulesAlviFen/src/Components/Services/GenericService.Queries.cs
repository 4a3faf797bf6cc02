/*
 * Reads rows of the table mapped to T through DNN's data layer. GetAll returns every row that
 * matches a set of column-equals-value filters, and GetItemById returns one row by its key.
 */
using System.Collections.Generic;
using System.Linq;
using DotNetNuke.Data;
using AlteLor.Modules.AlviFen.Components.Domain;

namespace AlteLor.Modules.AlviFen.Components.Services
{
    public partial class GenericService<T> where T : DomainObject
    {
        public static List<T> GetAll(IEnumerable<KeyValuePair<string, string>> keyValuePairs)
        {
            var objCtx = DataContext.Instance();
            
            var sql = "select * from {databaseOwner}{objectQualifier}" + DataContext.GetTableName<T>();
            var pars = new List<object>();
            if (keyValuePairs != null)
            {
                var where = new List<string>();
                // Keys are bracket-quoted with ] doubled so each stays one identifier, while
                // values go in as numbered parameters; each number is the list's size before its
                // add.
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

            return objCtx.ExecuteQuery<T>(System.Data.CommandType.Text, sql, pars.ToArray()).ToList();
        }

        public static T GetItemById(string id)
        {
            var ctx = DataContext.Instance();
            var rep = ctx.GetRepository<T>();
            return rep.GetById(id);
        }
    }
}
