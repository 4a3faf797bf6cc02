// Stand-in for DNN's data annotations, read by the stand-in's data layer (DotNetNuke.Data).
using System;

namespace DotNetNuke.ComponentModel.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PrimaryKeyAttribute : Attribute
    {
        /// <summary>
        /// Only the one-argument form exists here; DNN also accepts a property name.
        /// </summary>
        public PrimaryKeyAttribute(string columnName)
        {
            ColumnName = columnName;
            AutoIncrement = true;
        }

        public string ColumnName { get; }

        public bool AutoIncrement { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreColumnAttribute : Attribute
    {
    }
}
