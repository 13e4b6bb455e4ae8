using System;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Modules.Access.Nodes;

namespace zenmeVel.Modules.Access.DataHandler
{
    public class Updater : BaseUpdater
    {
        #region Protected properties
        /// <summary>
        /// The table to update in.
        /// </summary>
        protected DataObject table;
        /// <summary>
        /// Columns to update.
        /// </summary>
        protected ReadOnlyCollection<String> updateColumns;
        /// <summary>
        /// Primary key columns.
        /// </summary>
        protected ReadOnlyCollection<String> primaryColumns;
        /// <summary>
        /// Compare columns;
        /// </summary>
        protected ReadOnlyCollection<String> compareColumns;
        /// <summary>
        /// The counter for all the columns in the full command.
        /// </summary>
        protected int completeColumnLength;
        /// <summary>
        /// The updated row values.
        /// </summary>
        protected Object[] completeValues;
        #endregion

        /// <summary>
        /// The connection to use for updates.
        /// </summary>
        internal OleDbConnection connection;

        /// <summary>
        /// Constructor. Store the update settings and open the connection to the database.
        /// </summary>
        /// <exception cref="OleDbException">Exception is trown when cannot open the connection</exception>
        internal Updater(OleDbConnection connection, DataObject table, ReadOnlyCollection<String> updateColumns, ReadOnlyCollection<String> primaryColumns, ReadOnlyCollection<String> compareColumns)
            : base()
        {
            if (connection == null || table == null || updateColumns == null || primaryColumns == null || compareColumns == null) throw new ArgumentNullException();
            // Every list must be non-empty so the SET, WHERE and compare parts each hold a clause
            // before the trailing separator is cut.
            if (updateColumns.Count == 0 || primaryColumns.Count == 0 || compareColumns.Count == 0) throw new ArgumentException();
            this.connection = connection;
            this.table = table;
            this.updateColumns = updateColumns;
            this.primaryColumns = primaryColumns;
            this.compareColumns = compareColumns;

            // The connection is opened once here and stays open for every UpdateRecord call.
            connection.Open();
        }
        /// <summary>
        /// Destructor. Call the Dispose() method.
        /// </summary>
        ~Updater()
        {
            this.Dispose();
        }

        private Object lockObject = new Object();
        /// <summary>
        /// Updates the records. Executes an update command with the given values on the rows matching the primary values whose compared values differ.
        /// </summary>
        /// <returns>The number of updated records</returns>
        /// <exception cref="OleDbException">Rethrow any exception that the underlying OleDb code may throw.</exception>
        public override UInt64 UpdateRecord(object[] updateValues, object[] primaryValues, object[] compareValues)
        {
            lock (this.lockObject)
            {
                // Each value array must match its column list in length and order.
                if (updateValues.Length != updateColumns.Count) throw new ArgumentException("updateValues");
                if (primaryValues.Length != primaryColumns.Count) throw new ArgumentException("primaryValues");
                if (compareValues.Length != compareColumns.Count) throw new ArgumentException("compareValues");
                using (OleDbCommand command = this.connection.CreateCommand())
                {
                    String updatePart, primaryPart, comparePart;
                    updatePart = "";
                    primaryPart = "";
                    comparePart = "";
                    // One counter runs through the SET, WHERE and compare parts so every parameter
                    // name is unique. With 2 update, 1 primary and 1 compare column: @field0 and
                    // @field1 in SET, @field2 in WHERE, @field3 in the compare part.
                    completeColumnLength = 0;
                    #region Set part
                    for (int n = 0; n < updateValues.Length; n++)
                    {
                        updatePart += "[" + updateColumns[n] + "] = @field" + completeColumnLength + ",";
                        // OleDb binds parameters by position, so values are added in the order
                        // their placeholders first appear in the statement.
                        command.Parameters.AddWithValue("@field" + completeColumnLength, updateValues[n] ?? DBNull.Value);
                        completeColumnLength++;
                    }
                    updatePart = updatePart.Substring(0, updatePart.Length - 1);
                    #endregion
                    #region Where part
                    for (int n = 0; n < primaryValues.Length; n++)
                    {
                        // Null primary values are matched with IS NULL and take no parameter or
                        // counter step.
                        if (primaryValues[n] == null || primaryValues[n] is DBNull)
                        {
                            primaryPart += "[" + primaryColumns[n] + "] IS NULL AND ";
                        }
                        else
                        {
                            primaryPart += "[" + primaryColumns[n] + "] = @field" + completeColumnLength + " AND ";
                            command.Parameters.AddWithValue("@field" + completeColumnLength, primaryValues[n]);
                            completeColumnLength++;
                        }
                    }
                    // Removes the trailing " AND " (5 characters).
                    primaryPart = primaryPart.Substring(0, primaryPart.Length - 5);
                    #endregion
                    #region Compare part
                    for (int n = 0; n < compareValues.Length; n++)
                    {
                        String complete = completeColumnLength.ToString();
                        // <> yields unknown when either side is NULL. The two IS NULL tests make a
                        // change between null and non-null count as a difference. A row is updated
                        // when any compare column differs.
                        comparePart += "(([" + compareColumns[n] + "] <> @field" + complete + ") OR ([" + compareColumns[n] + "] IS NULL AND @field" + complete + "b IS NOT NULL) OR ([" + compareColumns[n] + "] IS NOT NULL AND @field" + complete + "c IS NULL)) OR ";
                        // Each of the three places takes its own parameter, in statement order.
                        command.Parameters.AddWithValue("@field" + complete, compareValues[n] ?? DBNull.Value);
                        command.Parameters.AddWithValue("@field" + complete + "b", compareValues[n] ?? DBNull.Value);
                        command.Parameters.AddWithValue("@field" + complete + "c", compareValues[n] ?? DBNull.Value);
                        completeColumnLength++;
                    }
                    // Removes the trailing " OR " (4 characters).
                    comparePart = comparePart.Substring(0, comparePart.Length - 4);
                    #endregion
                    // Example: UPDATE [T] SET [A] = @field0 WHERE ([Id] = @field1) AND (([B] <>
                    // @field2) OR ...).
                    String sql = String.Format("UPDATE [{0}] SET {1} WHERE ({2}) AND ({3})", table.TableName, updatePart, primaryPart, comparePart);
                    command.CommandText = sql;
                    // Returns 0 when no row has the primary values or all compared values already
                    // match.
                    return (UInt64)command.ExecuteNonQuery();
                }
            }
        }

        public override void Dispose()
        {
            if (this.connection != null) this.connection.Close();
            GC.SuppressFinalize(this);
        }
    }
}
