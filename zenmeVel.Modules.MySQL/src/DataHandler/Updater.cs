/*
 * Updates rows of a MySQL table found by primary-key values, but only where at least one compare
 * column differs from a supplied value, and returns how many rows were affected. Each UpdateRecord
 * call builds three SQL fragments: SET, primary-key WHERE and compare WHERE. All parameters in
 * these fragments are numbered through one running counter, so names never collide across them. As
 * in the record checker, the constructor validates its arguments and opens the connection. The
 * connection stays open until Dispose or the finalizer disposes it, and a private lock serializes
 * calls on it.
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
    public class Updater : BaseUpdater
    {
        protected String tableName;
        protected ReadOnlyCollection<String> updateColumns;
        protected ReadOnlyCollection<String> primaryColumns;
        protected ReadOnlyCollection<String> compareColumns;
        /// <summary>
        /// Running index for the ?fieldN parameter names, reset to zero at the start of each
        /// UpdateRecord call and shared by all three fragments.
        /// </summary>
        protected int completeColumnLength;

        protected Object[] completeValues;

        internal MySqlConnection connection;

        private Object lockObject = new Object();

        /// <summary>
        /// All three column lists must be non-null (ArgumentNullException) and non-empty
        /// (ArgumentException), so each fragment built later has at least one entry whose trailing
        /// separator can be trimmed.
        /// </summary>
        internal Updater(MySqlConnection connection,
            String tableName,
            ReadOnlyCollection<String> updateColumns,
            ReadOnlyCollection<String> primaryColumns,
            ReadOnlyCollection<String> compareColumns,
            DataTable schema)
        {
            if (connection == null ||
                String.IsNullOrEmpty(tableName) ||
                updateColumns == null ||
                primaryColumns == null ||
                compareColumns == null)
            {
                throw new ArgumentNullException();
            }

            if(updateColumns.Count == 0 ||
                primaryColumns.Count == 0 ||
                compareColumns.Count == 0)
            {
                throw new ArgumentException();
            }

            this.connection = connection;
            this.tableName = tableName;
            this.updateColumns = updateColumns;
            this.primaryColumns = primaryColumns;
            this.compareColumns = compareColumns;

            connection.Open();
        }

        ~Updater()
        {
            Dispose();
        }

        #region BaseUpdater

        /// <summary>
        /// Each value array must have exactly as many entries as its column list, otherwise
        /// ArgumentException names the array. Example: update columns a, b, a non-null value for
        /// primary column id, and compare columns a, b give UPDATE `t` SET `a` = ?field0,`b` =
        /// ?field1 WHERE (`id` = ?field2) AND (NOT (`a` &lt;=&gt; ?field3) OR NOT (`b` &lt;=&gt;
        /// ?field4)).
        /// </summary>
        public override UInt64 UpdateRecord(Object[] updateValues, Object[] primaryValues, Object[] compareValues)
        {
            lock (lockObject)
            {
                if (updateValues.Length != updateColumns.Count)
                {
                    throw new ArgumentException("updateValues");
                }
                else if (primaryValues.Length != primaryColumns.Count)
                {
                    throw new ArgumentException("primaryValues");
                }
                else if (compareValues.Length != compareColumns.Count)
                {
                    throw new ArgumentException("compareValues");
                }

                MySqlCommand command = connection.CreateCommand();

                String updateSQL = "";
                String primarySQL = "";
                String compareSQL = "";

                completeColumnLength = 0;

                int fieldCount;

                //update-Felder abarbeiten
                for (fieldCount = 0; fieldCount < updateValues.Length; fieldCount++)
                {
                    // Every update column gets a parameter, null included, since assigning a
                    // DBNull parameter in SET stores NULL.
                    updateSQL += "`" + updateColumns[fieldCount] + "` = ?field" + completeColumnLength.ToString() + ",";

                    if (updateValues[fieldCount] == null || updateValues[fieldCount] is DBNull)
                    {
                        command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), DBNull.Value);
                    }
                    else if (updateValues[fieldCount] is ExtendedDateTime && !((ExtendedDateTime)updateValues[fieldCount]).IsValidDateTime)
                    {
                        // Invalid ExtendedDateTime values are sent as a default-constructed
                        // MySqlDateTime, the same substitution used in all three loops.
                        command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), new MySqlDateTime());
                    }
                    else
                    {
                        command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), updateValues[fieldCount]);
                    }
                    completeColumnLength += 1;
                }

                // Drops the single trailing comma.
                updateSQL = updateSQL.Substring(0, updateSQL.Length - 1);

                //primary-Felder abarbeiten
                for (fieldCount = 0; fieldCount < primaryValues.Length; fieldCount++)
                {
                    // Null primary values become IS NULL tests without a parameter, because "=
                    // NULL" never matches in SQL. completeColumnLength does not advance here, so
                    // the next parameter takes the unused number.
                    if (primaryValues[fieldCount] == null || primaryValues[fieldCount] is DBNull)
                    {
                        primarySQL += "`" + primaryColumns[fieldCount] + "` IS NULL AND ";
                    }
                    else
                    {
                        primarySQL += "`" + primaryColumns[fieldCount] + "` = ?field" + completeColumnLength.ToString() + " AND ";

                        if (primaryValues[fieldCount] == null || primaryValues[fieldCount] is DBNull)
                        {
                            command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), DBNull.Value);
                        }
                        else if (primaryValues[fieldCount] is ExtendedDateTime && !((ExtendedDateTime)primaryValues[fieldCount]).IsValidDateTime)
                        {
                            command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), new MySqlDateTime());
                        }
                        else
                        {
                            command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), primaryValues[fieldCount]);
                        }
                        completeColumnLength += 1;
                    }
                }

                // Drops the trailing " AND " (five characters).
                primarySQL = primarySQL.Substring(0, primarySQL.Length - 5);

                //compare-Felder abarbeiten
                for (fieldCount = 0; fieldCount < compareColumns.Count; fieldCount++)
                {
                    // <=> is MySQL's null-safe equality, so NOT (col <=> value) is true when the
                    // stored value differs, including when exactly one side is NULL. Joining these
                    // tests with OR updates a row only if at least one compare column changed.
                    compareSQL += "NOT (`" + compareColumns[fieldCount] + "` <=> ?field" + completeColumnLength.ToString() + ") OR ";

                    if (compareValues[fieldCount] == null || compareValues[fieldCount] is DBNull)
                    {
                        command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), DBNull.Value);
                    }
                    else if (compareValues[fieldCount] is ExtendedDateTime && !((ExtendedDateTime)compareValues[fieldCount]).IsValidDateTime)
                    {
                        command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), new MySqlDateTime());
                    }
                    else
                    {
                        command.Parameters.AddWithValue("?field" + completeColumnLength.ToString(), compareValues[fieldCount]);
                    }
                    completeColumnLength += 1;
                }

                // Drops the trailing " OR " (four characters).
                compareSQL = compareSQL.Substring(0, compareSQL.Length - 4);

                //SQL-String bauen
                String SQL = String.Format("UPDATE `{0}` SET {1} WHERE ({2}) AND ({3})",
                    tableName,
                    updateSQL,
                    primarySQL,
                    compareSQL);

                command.CommandText = SQL;
                // The affected-row count from ExecuteNonQuery is returned as an unsigned 64-bit
                // value.
                return (UInt64)command.ExecuteNonQuery();
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes the connection opened in the constructor; it is reached both from explicit
        /// calls and from the finalizer.
        /// </summary>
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
