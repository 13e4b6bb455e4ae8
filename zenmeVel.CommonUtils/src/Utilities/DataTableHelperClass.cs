using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace zenmeVel.CommonUtils.Utilities
{
    /// <summary>
    /// Questions about the columns of a schema table that the modules and the copy engine share.
    /// </summary>
    public static class DataTableHelperClass
    {
        public static bool IsPrimaryColumn(this DataTable table, DataColumn column)
        {
            return Array.IndexOf(table.PrimaryKey, column) >= 0;
        }

        public static bool HasPrimarys(this DataTable table)
        {
            return table.PrimaryKey.Length > 0;
        }

        public static DataColumn GetColumn(this DataTable table, string name)
        {
            return table.Columns[name];
        }

        /// <summary>
        /// A column identifies a row in the WHERE of an update or delete when it is part of the primary key,
        /// or when the table has no primary key at all.
        /// </summary>
        public static bool IsIdentifyColumn(DataTable table, DataColumn column)
        {
            return !table.HasPrimarys() || table.IsPrimaryColumn(column);
        }

        public static object GetColumnExtendedProperty(DataTable schema, string column, string key)
        {
            return schema.Columns[column].ExtendedProperties[key];
        }

        public static ReadOnlyCollection<Type> GetColumnTypes(DataTable schema, List<string> columns)
        {
            List<Type> types = new List<Type>();
            foreach (string column in columns)
                types.Add(schema.Columns[column].DataType);
            return types.AsReadOnly();
        }
    }
}
