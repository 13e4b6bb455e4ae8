using System;
using System.Collections.ObjectModel;
using System.Data;
using MySql.Data.MySqlClient;
using MySql.Data.Types;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;

namespace zenmeVel.Modules.MySQL.DataHandler
{
    /// <summary>
    /// Access the MySql database to write data
    /// </summary>
    public class Writer : BaseWriter
    {
        //-----------------
        #region Attributes
        //-----------------

        protected string tableName;
        protected ReadOnlyCollection<string> columns;
        protected MySqlCommand command;
        private object lockObject = new object();
        internal MySqlConnection connection;

        //-----------------
        #endregion
        //-----------------

        //--------------
        #region Methods
        //--------------

        /// <summary>
        /// Open the connection and prepare the insert command for the given table and columns
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <param name="schema"></param>
        /// <exception cref="ArgumentNullException">If connection or tableName or columns are null</exception>
        internal Writer(MySqlConnection connection, string tableName, ReadOnlyCollection<string> columns, DataTable schema)
        {
            if (connection == null || String.IsNullOrEmpty(tableName) || columns == null)
            {
                throw new ArgumentNullException();
            }
            this.tableName = tableName;
            this.columns = columns;
            this.connection = connection;
            // The connection must be open before Prepare, which needs the server; it stays open
            // for the writer's lifetime.
            this.connection.Open();
            this.command = connection.CreateCommand();

            // Backticks inside the table name are doubled so a name containing one stays a single
            // quoted identifier instead of ending the quote early.
            string cmdText = "INSERT INTO `" + tableName.Replace("`", "``") + "` (";
            string columnsText = "";
            string values = "";
            int columnIndex = 0;
            MySqlDbType columnDbType;

            foreach (string columnName in columns)
            {
                columnsText += "`" + columnName.Replace("`", "``") + "`,";
                // Parameters are named by position (?field0, ?field1, ...), so values passed to
                // InsertRecord must follow the order of columns.
                values += "?field" + columnIndex + ",";
                // Each parameter is typed from the source schema's extended property, so the
                // schema must hold that property for every chosen column.
                columnDbType = (MySqlDbType)DataTableHelperClass.GetColumnExtendedProperty(schema, columnName, "::mysqlDbProviderType");
                command.Parameters.Add("?field" + columnIndex, columnDbType);
                columnIndex++;
            }
            // Drops the trailing comma left by the loop. With an empty columns collection the
            // string is empty and Substring gets a length of -1, so at least one column is
            // required.
            cmdText += columnsText.Substring(0, columnsText.Length - 1) + ") VALUES(";
            cmdText += values.Substring(0, values.Length - 1) + ")";
            command.CommandText = cmdText;
            command.Prepare();
        }

        //--------------
        #endregion
        //--------------

        #region IDataWrite methods

        ~Writer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Insert a record in database
        /// </summary>
        /// <param name="values">An object[] that holds the column values of the record</param>
        /// <exception cref="NullReferenceException">If command or values are null</exception>
        /// <exception cref="ArgumentException">If number of values provided does not match the columns</exception>
        public override void InsertRecord(object[] values)
        {
            // The single prepared command's parameter values are overwritten on every call, so
            // filling and executing must not interleave between threads.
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
                // Every record must supply exactly one value per column, because the values fill
                // the parameters by index.
                if (values.Length != this.columns.Count)
                {
                    throw new ArgumentException("values");
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] is ExtendedDateTime)
                    {
                        if (((ExtendedDateTime)values[i]).IsValidDateTime == false)
                        {
                            // An invalid date is sent as a default MySqlDateTime, which MySQL
                            // stores as an empty date instead of rejecting the row.
                            command.Parameters[i].Value = default(MySqlDateTime);
                        }
                        else
                        {
                            command.Parameters[i].Value = ((ExtendedDateTime)values[i]).GetDateTime();
                        }
                    }
                    else
                    {
                        command.Parameters[i].Value = values[i];
                    }
                }
                command.ExecuteNonQuery();
            } // lock(lockObject)
        }

        /// <summary>
        /// This method has no effect for this particular module
        /// </summary>
        public override void FlushData() { }

        /// <summary>
        /// Free the MySql resources
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The prepared command is closed while its connection is still open. The finalizer leaves both
        /// to their own finalizers: by then the connection may be closed, and closing the command on it throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (command != null)
                {
                    command.Dispose();
                }
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }
        #endregion IDataWrite methods
    }
}
