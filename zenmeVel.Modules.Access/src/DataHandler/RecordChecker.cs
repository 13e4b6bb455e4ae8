using System;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Modules.Access.Nodes;

namespace zenmeVel.Modules.Access.DataHandler
{
    public class RecordChecker : BaseRecordChecker
    {
        /// <summary>
        /// The beginning of the check query.
        /// </summary>
        protected String sql;
        /// <summary>
        /// The table to check in.
        /// </summary>
        protected DataObject table;
        /// <summary>
        /// The names of the checked columns.
        /// </summary>
        protected ReadOnlyCollection<String> columns;
        /// <summary>
        /// The connection to use for checks.
        /// </summary>
        internal OleDbConnection connection;

        /// <summary>
        /// Constructor. Open the connection and prepare the beginning of the check query.
        /// </summary>
        /// <param name="connection">The connection to use for checks</param>
        /// <param name="table">The table to check in</param>
        /// <param name="columns">The names of the columns given in the "values" data array</param>
        internal RecordChecker(OleDbConnection connection, DataObject table, ReadOnlyCollection<String> columns)
            : base()
        {
            if (connection == null || table == null || columns == null) throw new ArgumentNullException();
            // At least one column is required so the WHERE clause is never empty.
            if (columns.Count == 0) throw new ArgumentException();

            this.connection = connection;
            this.table = table;
            this.columns = columns;
            // The connection is opened once here and stays open for every IfRecord call.
            connection.Open();
            this.sql = "SELECT COUNT(*) FROM [" + table.TableName + "] WHERE ";
        }
        /// <summary>
        /// Destructor. Call the Dispose method.
        /// </summary>
        ~RecordChecker()
        {
            this.Dispose();
        }

        private Object lockObject = new Object();
        public override bool IfRecord(object[] values)
        {
            lock (this.lockObject)
            {
                if (values == null) throw new NullReferenceException("values");
                if (values.Length != columns.Count) throw new ArgumentException("values");
                using (OleDbCommand command = this.connection.CreateCommand())
                {
                    String sql = this.sql;
                    int currentField = 0;
                    for (int n = 0; n < values.Length; n++)
                    {
                        // = NULL never matches in SQL, so null and DBNull values are tested with
                        // IS NULL and get no parameter. currentField counts only parameters, which
                        // keeps the names consecutive.
                        if (values[n] == null || values[n] is DBNull)
                        {
                            sql += "[" + columns[n] + "] IS NULL AND ";
                        }
                        else
                        {
                            sql += "[" + columns[n] + "] = @field" + currentField + " AND ";
                            // DateTime.MinValue is sent as the zero-date string rather than as a
                            // DateTime.
                            if (values[n] is DateTime && ((DateTime)values[n]).Equals(DateTime.MinValue))
                            {
                                command.Parameters.AddWithValue("@field" + currentField, "0000-00-00 00:00:00");
                            }
                            else
                            {
                                command.Parameters.AddWithValue("@field" + currentField, values[n]);
                            }
                            currentField++;
                        }
                    }
                    // This removes the trailing " AND " (5 characters). Example result: SELECT
                    // COUNT(*) FROM [T] WHERE [A] = @field0 AND [B] IS NULL.
                    sql = sql.Substring(0, sql.Length - 5);
                    command.CommandText = sql;
                    // Returns true when at least one matching row exists, duplicates included.
                    return (Convert.ToInt64(command.ExecuteScalar()) > 0);
                }
            }
        }

        public override void Dispose()
        {
            this.connection.Close();
            GC.SuppressFinalize(this);
        }
    }
}
