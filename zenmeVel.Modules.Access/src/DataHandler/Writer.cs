/*
 * Inserts rows one at a time into an Access table over OLE DB. The constructor opens the given
 * connection and builds one parameterized INSERT for the chosen columns. It types each parameter
 * from the ::accessDbProviderType property that DataObject.GetSchemaTable puts on schema columns.
 * InsertRecord fills the parameters by position and runs the statement once per call under a lock.
 * Dispose disposes the command and closes the connection that the constructor opened.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.Modules.Access.Nodes;

namespace zenmeVel.Modules.Access.DataHandler
{
    public class Writer : ModuleInterface.Classes.CopyProcess.DataHandler.BaseWriter
    {
        #region Private member
        
        protected DataObject table = null;
        protected ReadOnlyCollection<string> columns = null;
        protected OleDbCommand command = null;
        internal OleDbConnection connection = null;

        /// <summary>
        /// Serializes InsertRecord calls, because they all share the one command and its parameter
        /// values.
        /// </summary>
        private Object lockObject = new Object();

        #endregion

        #region Consructors/Deconstructors

        /// <summary>
        /// The column list must hold at least one name: with none, the trailing-comma trim below
        /// calls Substring(0, -1), which throws.
        /// </summary>
        internal Writer(OleDbConnection connection, DataObject table, ReadOnlyCollection<string> columns)
        {
            if (connection == null || table == null || columns == null)
            {
                throw new ArgumentNullException();
            }

            this.table = table;
            this.columns = columns;
            this.connection = connection;

            // The writer opens this connection itself and keeps it open until Dispose closes it.
            connection.Open();

            command = connection.CreateCommand();

            #region Set sql command

            // Example: table T with columns Id and Name gives INSERT INTO [T] ([Id],[Name])
            // VALUES(@field0,@field1).
            String sql = "INSERT INTO [" + table.TableName + "] (";

            String f = "";
            String v = "";
            Int32 i = 0;

            foreach (String c in columns)
            {
                f += "[" + c + "],";
                v += "@field" + i.ToString() + ",";

                i++;
            }

            // Each Substring cuts off the comma left after the last column or placeholder.
            sql += f.Substring(0, f.Length - 1) + ") VALUES(";
            sql += v.Substring(0, v.Length - 1) + ")";

            command.CommandText = sql;

            #endregion

            #region add parameters to the command

            // Parameters are added in the same order as the placeholders, so values[i] in
            // InsertRecord lands on column i.
            i = 0;
            OleDbType t;
            // GetSchemaTable() queries the database again and replaces the table's cached schema.
            DataTable schemaTable = table.GetSchemaTable();
            foreach (String c in columns)
            {
                t = OleDbType.VarChar;

                // If the column lacks the property or its value can't be cast, the empty catch
                // leaves the type as VarChar.
                try
                {
                    t = (OleDbType)DataTableHelperClass.GetColumnExtendedProperty(schemaTable, c, "::accessDbProviderType");

                    // patch for Numeric type (decimals would be converted)
                    if (t == OleDbType.Numeric)
                    {
                        t = OleDbType.VarChar;
                    }
                }
                catch
                {
                }
                
                command.Parameters.Add("@field" + i.ToString(), t);
                i++;
            }

            #endregion
        }
        /// <summary>
        /// The finalizer disposes the command and closes the connection.
        /// </summary>
        ~Writer()
        {
            Dispose();
        }

        #endregion

        #region Event handler

        public override void InsertRecord(object[] values)
        {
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
                // The caller must pass exactly one value per column, in the order given to the
                // constructor.
                if (values.Length != columns.Count)
                {
                    throw new ArgumentException("values");
                }

                for (int i = 0; i < values.Length; i++)
                {
                    // workaround for access because DateTime(0,0,0) is not allowed or
                    // max-date is too low 1753-01-01;
                    // insert minumum value can't be minnumber.date!!!!
                    if (values[i] is DateTime)
                    {
                        // Only exactly DateTime.MinValue is swapped for the fixed text value;
                        // every other date is passed through unchanged.
                        if (((DateTime)values[i]).Equals(DateTime.MinValue))
                        {
                            command.Parameters[i].Value = "0000-00-00 00:00:00";
                            continue;
                        }
                    }

                    // Both null and DBNull are sent as DBNull.Value.
                    if (values[i] == null || values[i] is DBNull)
                    {
                        command.Parameters[i].Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters[i].Value = values[i];
                    }
                }

                // Each call runs its own INSERT at once; nothing is buffered.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// InsertRecord has already written every row, so there is nothing left to flush.
        /// </summary>
        public override void FlushData()
        {
        }

        /// <summary>
        /// The finalizer calls this too, so it can run more than once on the same writer.
        /// </summary>
        public override void Dispose()
        {
            if (command != null)
            {
                command.Dispose();
            }
            connection.Close();
        }

        #endregion
    }
}
