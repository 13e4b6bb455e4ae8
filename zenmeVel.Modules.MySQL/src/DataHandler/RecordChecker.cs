/*
 * Checks whether a MySQL table already holds a row whose given columns all match a set of values,
 * using a parameterized SELECT COUNT(*) query built on each call. The constructor validates its
 * arguments and opens the supplied connection. That connection then stays open for every IfRecord
 * call until Dispose or the finalizer disposes it. Calls are serialized by a private lock because
 * they all share that one connection.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data;
using MySql.Data.Types;
using MySql.Data.MySqlClient;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;

namespace zenmeVel.Modules.MySQL.DataHandler
{
    public class RecordChecker : BaseRecordChecker
    {
        protected String tableName;
        protected ReadOnlyCollection<String> columns;

        internal MySqlConnection connection;

        private Object lockObject = new Object();

        /// <summary>
        /// Throws ArgumentNullException for a null connection, a null or empty table name or a null
        /// column list, and ArgumentException for an empty column list.
        /// </summary>
        internal RecordChecker(MySqlConnection connection, String tableName, ReadOnlyCollection<String> columns, DataTable schema)
        {
            if (connection == null || String.IsNullOrEmpty(tableName) || columns == null)
            {
                throw new ArgumentNullException();
            }

            if (columns.Count == 0)
            {
                throw new ArgumentException();
            }

            this.connection = connection;
            this.tableName = tableName;
            this.columns = columns;

            connection.Open();
        }

        ~RecordChecker()
        {
            Dispose();
        }

        #region BaseRecordChecker

        /// <summary>
        /// values must line up one to one with the column list given at construction. A null or
        /// DBNull entry becomes an IS NULL test with no parameter, so parameter numbers count only
        /// non-null entries. Example: columns a, b, c with values {5, null, "x"} give "`a` =
        /// ?field0 AND `b` IS NULL AND `c` = ?field1".
        /// </summary>
        public override bool IfRecord(Object[] values)
        {
            lock (lockObject)
            {
                if (values == null)
                {
                    throw new NullReferenceException("values");
                }
                if (values.Length != columns.Count)
                {
                    throw new ArgumentException("values");
                }

                MySqlCommand command = connection.CreateCommand();
                String SQL = "SELECT COUNT(*) FROM `" + tableName + "` WHERE ";

                int fieldCount = 0;
                for (int count = 0; count < values.Length; count++)
                {
                    if (values[count] == null || values[count] is DBNull)
                    {
                        SQL += "`" + columns[count] + "` IS NULL AND ";
                    }
                    else
                    {
                        SQL += "`" + columns[count] + "` = ?field" + fieldCount.ToString() + " AND ";
                        MySqlParameter parameter;
                        parameter = new MySqlParameter();
                        parameter.ParameterName = "?field" + fieldCount.ToString();
                        // An ExtendedDateTime that reports itself invalid is sent as a
                        // default-constructed MySqlDateTime instead of the object itself.
                        if (values[count] is ExtendedDateTime && !((ExtendedDateTime)values[count]).IsValidDateTime)
                        {
                            parameter.Value = new MySqlDateTime();
                        }
                        else
                        {
                            parameter.Value = values[count];
                        }
                        command.Parameters.Add(parameter);
                        fieldCount++;
                    }
                }
                // Removes the trailing " AND " (five characters); the constructor requires at
                // least one column, so there is always one to remove.
                SQL = SQL.Substring(0, SQL.Length - 5);

                command.CommandText = SQL;

                // True when at least one row matches; the scalar COUNT(*) result is converted to
                // Int64 before the comparison.
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        #endregion

        #region IDispose

        public override void Dispose()
        {
            if (connection != null)
            {
                connection.Dispose();
            }
        }

        #endregion
    }
}
