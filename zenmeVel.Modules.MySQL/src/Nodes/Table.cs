/*
 * Represents one MySQL table as a node and writes an edited DataTable back to it. UpdateTable
 * opens one connection from the server for this table's database. It sends each added, deleted or
 * modified row as its own parameterized INSERT, DELETE or UPDATE statement, and counts both
 * attempts and affected rows in an UpdateResult. Rows are matched on the columns
 * DataTableHelperClass.IsIdentifyColumn selects, using their original values. When the server's
 * ConvertInvalidDateTimeToMin option is set, DateTime.MinValue values are written as a zero date
 * instead.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Runtime.Remoting;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.Modules.MySQL.Nodes;
using MySql.Data.Types;
using MySql.Data.MySqlClient;
using zenmeVel.CommonUtils.Utilities;

namespace zenmeVel.Modules.MySQL.Nodes
{
    public class Table : DataObject, IEditBrowseableDataTable, ITable
    {
        #region Konstruktoren / Finalizer

        public Table(Server server, Database mysqldatabase, String tablename)
            : base(server, mysqldatabase, tablename)
        {
        }

        #endregion

        #region Methoden

        #region Object

        /// <summary>
        /// Checks for equality with another object
        /// </summary>
        /// <param name="obj">Another object</param>
        /// <returns>true if equal, false otherwise</returns>
        public override bool Equals(Object obj)
        {
            // Two tables are equal when their names match and their databases are equal; any
            // non-Table, including null, is unequal.
            Table t = obj as Table;
            if (t == null)
            {
                return false;
            }
            else if (this.name != t.name)
            {
                return false;
            }
            else if (!this.database.Equals(t.database))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Calculates the hashcode
        /// </summary>
        /// <returns>the hashcode</returns>
        public override int GetHashCode()
        {
            // The hash comes from the text ToString returns.
            return ToString().GetHashCode();
        }

        #endregion

        #region IEditableDataTable

        public ModuleInterface.Classes.Support.Results.UpdateResult UpdateTable(System.Data.DataTable changesTable)
        {
            // A null or empty change table returns an empty result without opening a connection.
            if (changesTable == null || changesTable.Rows.Count == 0)
            {
                return new ModuleInterface.Classes.Support.Results.UpdateResult();
            }

            UpdateResult result = new UpdateResult();

            using (MySqlConnection connection = this.server.GetConnnection(database))
            {
                connection.Open();

                // Inserts, Deletes and Updates count rows attempted, while Inserted, Deleted and
                // Updated add the rows the server reports as affected. Rows in any other state,
                // such as Unchanged, are skipped.
                foreach (DataRow row in changesTable.Rows)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                            result.Inserts += 1;

                            result.Inserted += InsertRow(connection, changesTable, row);

                            break;
                        case DataRowState.Deleted:
                            result.Deletes += 1;

                            result.Deleted += DeleteRow(connection, changesTable, row);

                            break;
                        case DataRowState.Modified:
                            result.Updates += 1;

                            result.Updated += UpdateRow(connection, changesTable, row);

                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one UPDATE per modified row. Identifying columns go into WHERE with their
        /// original values, so the row is still found if those columns were edited. Every column
        /// whose original and current values differ goes into SET. Returns 0 without a query when
        /// nothing changed or no column identifies the row.
        /// </summary>
        private UInt64 UpdateRow(MySqlConnection connection, DataTable table, DataRow row)
        {
            UInt64 affectedRows = 0;

            using (MySqlCommand command = new MySqlCommand("", connection))
            {
                String setSql = "";
                String whereSql = "";
                int paramSet = 0, paramWhere = 0;

                //find the identify
                foreach (DataColumn column in table.Columns)
                {
                    //check if column identifies a row
                    if (DataTableHelperClass.IsIdentifyColumn(table, column))
                    {
                        Object value = row[column, DataRowVersion.Original];
                        // With the server option on, DateTime.MinValue is replaced by the
                        // zero-date literal string before it is used as a parameter.
                        if (server.ConvertInvalidDateTimeToMin && DateTime.MinValue.Equals(value))
                        {
                            value = "0000-00-00 00:00:00";
                        }

                        // NULL needs IS NULL because "= NULL" never matches; the counter still
                        // advances, so parameter numbers can skip.
                        if (value is DBNull || value == null)
                        {
                            whereSql += "`" + column.ColumnName + "` IS NULL AND ";
                        }
                        else
                        {
                            whereSql += "`" + column.ColumnName + "` = ?where" + paramWhere.ToString() + " AND ";
                            command.Parameters.AddWithValue("?where" + paramWhere.ToString(), value);
                        }
                        paramWhere += 1;
                    }

                    //check if existent value has changed
                    if (!row[column, DataRowVersion.Original].Equals(row[column, DataRowVersion.Current]))
                    {
                        // Changed columns are found with object Equals on the boxed values, so
                        // DBNull in both versions counts as unchanged. The new value goes into
                        // SET, with NULL written literally instead of as a parameter.
                        Object value = row[column, DataRowVersion.Current];
                        if (server.ConvertInvalidDateTimeToMin && DateTime.MinValue.Equals(value))
                        {
                            value = "0000-00-00 00:00:00";
                        }

                        if (value is DBNull || value == null)
                        {
                            setSql += "`" + column.ColumnName + "` = NULL, ";
                        }
                        else
                        {
                            setSql += "`" + column.ColumnName + "` = ?set" + paramSet.ToString() + ", ";
                            command.Parameters.AddWithValue("?set" + paramSet.ToString(), value);
                        }
                        paramSet += 1;
                    }
                }

                if (setSql == "" || whereSql == "")
                {
                    return 0;
                }
                

                // The SET text loses its trailing ", " (two characters) and the WHERE text the
                // last four characters of " AND ", leaving one trailing space.
                command.CommandText = String.Format("UPDATE `{0}` SET {1} WHERE {2}",
                    name,
                    setSql.Substring(0, setSql.Length - 2),
                    whereSql.Substring(0, whereSql.Length - 4));

                affectedRows += (UInt64)command.ExecuteNonQuery();
            }

            return affectedRows;
        }

        /// <summary>
        /// Inserts every column of the table with its current value; an added row has no original
        /// version, so only Current is read. NULLs are passed as parameters. With the server option
        /// on, DateTime.MinValue becomes an all-zero MySqlDateTime rather than the string used in
        /// the other two statements.
        /// </summary>
        private UInt64 InsertRow(MySqlConnection connection, DataTable table, DataRow row)
        {

            UInt64 affectedRows = 0;

            using (MySqlCommand command = new MySqlCommand("", connection))
            {
                String columnSql = "";
                String valueSql = "";
                int param = 0;

                foreach (DataColumn column in table.Columns)
                {
                    //create the sql
                    columnSql += "`" + column.ColumnName + "`, ";
                    valueSql += "?value" + param.ToString() + ", ";

                    Object value = row[column, DataRowVersion.Current];
                    if (server.ConvertInvalidDateTimeToMin && DateTime.MinValue.Equals(value))
                    {
                        value = new MySqlDateTime(0, 0, 0, 0, 0, 0, 0);
                    }
                    command.Parameters.AddWithValue("?value" + param.ToString(), value);
                    param += 1;
                }

                // Both strings stay empty only when the table has no columns.
                if (columnSql == "" || valueSql == "")
                {
                    return 0;
                }

                // Example for columns id and name: INSERT INTO `t`(`id`, `name`) VALUES(?value0,
                // ?value1), after trimming the trailing ", " from each list.
                command.CommandText = String.Format("INSERT INTO `{0}`({1}) VALUES({2})",
                    name,
                    columnSql.Substring(0, columnSql.Length - 2),
                    valueSql.Substring(0, valueSql.Length - 2));

                affectedRows += (UInt64)command.ExecuteNonQuery();
            }

            return affectedRows;
        }

        /// <summary>
        /// Deletes the row matching the original values of the identifying columns; a deleted
        /// DataRow exposes only its Original version, so Current is never read. With no identifying
        /// column, nothing is sent and 0 is returned.
        /// </summary>
        private UInt64 DeleteRow(MySqlConnection connection, DataTable table, DataRow row)
        {

            UInt64 affectedRows = 0;

            using (MySqlCommand command = new MySqlCommand("", connection))
            {
                String sql = "";
                int param = 0;

                foreach (DataColumn column in table.Columns)
                {
                    //check if column identifies a row
                    if (DataTableHelperClass.IsIdentifyColumn(table, column))
                    {
                        Object value = row[column, DataRowVersion.Original];
                        if (server.ConvertInvalidDateTimeToMin && DateTime.MinValue.Equals(value))
                        {
                            value = "0000-00-00 00:00:00";
                        }

                        if (value is DBNull || value == null)
                        {
                            sql += "`" + column.ColumnName + "` IS NULL AND ";
                        }
                        else
                        {
                            sql += "`" + column.ColumnName + "` = ?where" + param.ToString() + " AND ";
                            command.Parameters.AddWithValue("?where" + param.ToString(), value);
                        }
                        param += 1;
                    }
                }

                if (sql == "")
                {
                    return 0;
                }

                // Trims four characters of the final " AND ", as UpdateRow does for its WHERE
                // text.
                command.CommandText = String.Format("DELETE FROM `{0}` WHERE {1}",
                    name,
                    sql.Substring(0, sql.Length - 4));
                
                affectedRows += (UInt64)command.ExecuteNonQuery();
            }

            return affectedRows;
        }


        #endregion
        #endregion
    }
}
