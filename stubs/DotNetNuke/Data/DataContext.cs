// Stand-in for DNN's data layer (DAL2): DataContext and repositories over the site's SQLite file,
// through Mono.Data.Sqlite. Tables, keys and columns come from the data annotations; Guids are stored
// as text; {databaseOwner} and {objectQualifier} become empty.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DotNetNuke.ComponentModel.DataAnnotations;
using DotNetNuke.Hosting;
using Mono.Data.Sqlite;

namespace DotNetNuke.Data
{
    public interface IDataContext : IDisposable
    {
        IEnumerable<T> ExecuteQuery<T>(CommandType type, string sql, params object[] args);

        IRepository<T> GetRepository<T>() where T : class;
    }

    public interface IRepository<T> where T : class
    {
        IEnumerable<T> Get();

        T GetById<TProperty>(TProperty id);

        void Insert(T item);

        void Update(T item);

        void Delete(T item);
    }

    public class DataContext : IDataContext
    {
        public static IDataContext Instance()
        {
            return new DataContext();
        }

        public static string GetTableName<T>()
        {
            return TableMap.For(typeof(T)).Table;
        }

        /// <summary>
        /// The command type is ignored and sql always runs as text; DNN runs a stored procedure
        /// name as a procedure call.
        /// </summary>
        public IEnumerable<T> ExecuteQuery<T>(CommandType type, string sql, params object[] args)
        {
            return Query(typeof(T), sql, args).Cast<T>().ToList();
        }

        public IRepository<T> GetRepository<T>() where T : class
        {
            return new Repository<T>(this);
        }

        /// <summary>
        /// Empty here, as each call opens and closes its own connection; DNN's context disposes its
        /// underlying database.
        /// </summary>
        public void Dispose()
        {
        }

        internal int Execute(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        internal long Scalar(string sql, params object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        internal long Insert(string sql, object[] args)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            {
                command.ExecuteNonQuery();
                command.CommandText = "SELECT last_insert_rowid()";
                command.Parameters.Clear();
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        internal List<object> Query(Type type, string sql, object[] args)
        {
            var rows = new List<object>();
            using (var connection = Open())
            using (var command = Command(connection, sql, args))
            using (var reader = command.ExecuteReader())
            {
                var properties = Enumerable.Range(0, reader.FieldCount)
                    .Select(i => type.GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase))
                    .ToArray();
                while (reader.Read())
                {
                    var row = Activator.CreateInstance(type, true);
                    for (var i = 0; i < properties.Length; i++)
                    {
                        if (properties[i] != null && properties[i].CanWrite)
                        {
                            properties[i].SetValue(row, FromDb(reader.GetValue(i), properties[i].PropertyType));
                        }
                    }

                    rows.Add(row);
                }
            }

            return rows;
        }

        private static SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + Site.DatabaseFile + ";Version=3;BinaryGUID=False;Default Timeout=30");
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql.Replace("{databaseOwner}", "").Replace("{objectQualifier}", "");
            for (var i = 0; i < (args?.Length ?? 0); i++)
            {
                command.Parameters.Add(new SqliteParameter("@" + i, ToDb(args[i])));
            }

            return command;
        }

        internal static object ToDb(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is Guid) return value.ToString();
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            if (value.GetType().IsEnum) return Convert.ToInt32(value);
            return value;
        }

        private static object FromDb(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            if (target.IsInstanceOfType(value)) return value;
            if (target == typeof(Guid)) return value is byte[] ? new Guid((byte[])value) : Guid.Parse(value.ToString());
            if (target == typeof(DateTime)) return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            if (target == typeof(bool)) return Convert.ToInt64(value) != 0;
            if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }

    internal class TableMap
    {
        private static readonly ConcurrentDictionary<Type, TableMap> Maps = new ConcurrentDictionary<Type, TableMap>();

        public string Table;
        public PropertyInfo Key;
        public bool AutoIncrement;
        public PropertyInfo[] Columns;

        public static TableMap For(Type type)
        {
            return Maps.GetOrAdd(type, t =>
            {
                var key = t.GetCustomAttribute<PrimaryKeyAttribute>();
                return new TableMap
                {
                    Table = t.GetCustomAttribute<TableNameAttribute>()?.TableName ?? t.Name,
                    Key = t.GetProperty(key?.ColumnName ?? "Id"),
                    AutoIncrement = key?.AutoIncrement ?? true,
                    Columns = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<IgnoreColumnAttribute>() == null)
                        .ToArray()
                };
            });
        }
    }

    internal class Repository<T> : IRepository<T> where T : class
    {
        private readonly DataContext _context;
        private readonly TableMap _map = TableMap.For(typeof(T));

        public Repository(DataContext context)
        {
            _context = context;
        }

        public IEnumerable<T> Get()
        {
            return _context.Query(typeof(T), "SELECT * FROM [" + _map.Table + "]", null).Cast<T>().ToList();
        }

        public T GetById<TProperty>(TProperty id)
        {
            return _context.Query(typeof(T), "SELECT * FROM [" + _map.Table + "] WHERE [" + _map.Key.Name + "] = @0", new object[] { id })
                .Cast<T>().FirstOrDefault();
        }

        public void Insert(T item)
        {
            var intKey = _map.AutoIncrement && _map.Key.PropertyType != typeof(Guid);
            if (_map.AutoIncrement && _map.Key.PropertyType == typeof(Guid))
            {
                _map.Key.SetValue(item, Guid.NewGuid());
            }

            var columns = _map.Columns.Where(c => !(intKey && c == _map.Key)).ToList();
            var sql = "INSERT INTO [" + _map.Table + "] (" + string.Join(", ", columns.Select(c => "[" + c.Name + "]")) + ") VALUES ("
                      + string.Join(", ", columns.Select((c, i) => "@" + i)) + ")";
            var id = _context.Insert(sql, columns.Select(c => c.GetValue(item)).ToArray());
            if (intKey)
            {
                _map.Key.SetValue(item, Convert.ChangeType(id, _map.Key.PropertyType));
            }
        }

        public void Update(T item)
        {
            var columns = _map.Columns.Where(c => c != _map.Key).ToList();
            var sql = "UPDATE [" + _map.Table + "] SET " + string.Join(", ", columns.Select((c, i) => "[" + c.Name + "] = @" + i))
                      + " WHERE [" + _map.Key.Name + "] = @" + columns.Count;
            _context.Execute(sql, columns.Select(c => c.GetValue(item)).Concat(new[] { _map.Key.GetValue(item) }).ToArray());
        }

        public void Delete(T item)
        {
            _context.Execute("DELETE FROM [" + _map.Table + "] WHERE [" + _map.Key.Name + "] = @0", _map.Key.GetValue(item));
        }
    }
}
