using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.ObjectModel;

using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Modules.Excel.Nodes;
using zenmeVel.CommonUtils.Utilities;


namespace zenmeVel.Modules.Excel.DataHandler
{
    /// <summary>
    /// Inserts rows into one worksheet through a single prepared INSERT. The connection opens in
    /// the constructor and stays open until FlushData or Dispose.
    /// </summary>
    public class Writer : BaseWriter
    {
        /* Synchronization primitive required because of a bug regarding OLEDB connections on Windows 98/ME,
         * see http://support.microsoft.com/kb/295003/en-us */
        private object lockObject = new object();

        protected Table table;
        protected ReadOnlyCollection<string> columns;

        protected OleDbCommand command;

        internal OleDbConnection connection;

        internal Writer(OleDbConnection connection, Table table, ReadOnlyCollection<string> columns)
        {
            if (connection == null || table == null || columns == null)
            {
                throw new ArgumentNullException();
            }

            this.table = table;
            this.columns = columns;
            this.connection = connection;

            connection.Open();

            command = connection.CreateCommand();

            // Columns must not be empty, because trimming the trailing comma with Substring would
            // then throw ArgumentOutOfRangeException.
            string sql = "INSERT INTO [" + table.ToString() + "] (";

            string fieldNames = "";
            string fields = "";

            /* Addressed by index (0,1,2...) because some providers do not allow to use
             * "?" or "@fieldname" in a loop, we assume that fields are ordered by
             * their index ascending */
            int i = 0;
            // Parameter names are only labels and OLE DB binds parameters by position, so this
            // order must match the order of values in InsertRecord.
            foreach (string column in columns)
            {
                fieldNames = fieldNames + "[" + column + "],";
                fields = fields + "@field" + i + ",";
                i++;
            }
            sql = sql + fieldNames.Substring(0, fieldNames.Length - 1) + ") VALUES(";
            sql = sql + fields.Substring(0, fields.Length - 1) + ")";
            command.CommandText = sql;

            i = 0;
            // Rereads the table's schema, refreshing its cache, to get the provider types stored
            // under "::excelDbProviderType".
            DataTable schemaTable = table.GetSchemaTable();
            foreach (string column in columns)
            {
                // A column without a recorded type falls back to VarChar, because the failed
                // lookup is swallowed.
                OleDbType type = OleDbType.VarChar;
                try
                {
                    type = (System.Data.OleDb.OleDbType)DataTableHelperClass.GetColumnExtendedProperty(
                                                                    schemaTable, 
                                                                    column, 
                                                                    "::excelDbProviderType");
                }
                catch
                {}
                command.Parameters.Add("@field" + i, type);
                i++;
            }
        }

        ~Writer()
        {
            Dispose();
        }

        public override void InsertRecord(object[] values)
        {
            /* Synchronize */
            lock (lockObject)
            {            
                if (command == null)
                {
                    throw new NullReferenceException("command");
                }
                if (values == null)
                {
                    throw new NullReferenceException("values");
                }
                // Values map to columns by position, so the count must match exactly.
                if (values.Length != columns.Count)
                {
                    throw new ArgumentException("values");
                }

                /* Addressed by index (0,1,2...) because some providers do not allow to use
                 * "?" or "@fieldname" in a loop, we assume that fields are ordered by
                 * their index ascending */
                for (int i = 0; i < values.Length; i++)
                {
					/* Replacement for 0000-00-00 00:00:00, excel ignores it */
	                if (values[i] is DateTime)
		                if (((DateTime) values[i]).Equals(DateTime.MinValue))
		                {
                            // DateTime.MinValue is sent as this string instead of as a date.
                            command.Parameters[i].Value = "0000-00-00 00:00:00";
                            continue;
		                }

                    // A null value goes to the provider as DBNull, which it reads as a database null.
                    command.Parameters[i].Value = values[i] ?? DBNull.Value;
                }

                // Each record is written at once; nothing is buffered.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Closing the connection ends the writer, so later inserts fail on the closed connection.
        /// </summary>
        public override void FlushData()
        {
            connection.Close();
        }

        public override void Dispose()
        {
            if (connection != null)
            {
                connection.Dispose();
            }
            if (command != null)
            {
                command.Dispose();
            }
        }
    }
}
