/*
 * Inserts rows one by one into a SQL Server table through a single INSERT command built once in
 * the constructor. The constructor opens the connection and builds the INSERT with parameters
 * @field0..n-1 in column order. If the schema has an auto-increment column, it switches
 * IDENTITY_INSERT on, and it types each parameter from the schema. InsertRecord only assigns
 * values by position and executes, so FlushData has nothing to do. Dispose releases the command
 * and closes the connection.
 */
using System;
using System.Data;
using System.Data.Common;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Modules.SQLServer.Nodes;
using zenmeVel.CommonUtils.Utilities;

using SqlConnection = System.Data.SqlClient.SqlConnection;
using SqlCommand = System.Data.SqlClient.SqlCommand;
using SqlParam = System.Data.SqlClient.SqlParameter;

using System.Collections.ObjectModel;


namespace zenmeVel.Modules.SQLServer.DataHandler {
	public class Writer : BaseWriter {

		#region Fields 

		protected DataObject table ;
		protected ReadOnlyCollection<string> columns ;
		protected SqlCommand command ;

		internal SqlConnection connection = null;

		private Object lockObject = new Object() ;

		#endregion

		#region Life-time 

		internal Writer(SqlConnection connection, DataObject table, ReadOnlyCollection<string> columns) {
			if (connection == null || table == null || columns == null) {
				throw new ArgumentNullException();
			}

			this.table = table;
			this.columns = columns;
			this.connection = connection;

			connection.Open();

			this.command = connection.CreateCommand();
			string statement = "INSERT INTO [" + table.Owner + "].[" + table.TableName + "] (";
			string names = "";
			string values = "";
			int nameIndex = 0;
			foreach (string column in columns) {
				names += "[" + column + "],";
				values += "@field" + nameIndex.ToString() + ",";
				nameIndex++;
			}
			// An empty column list leaves names empty, and Substring(0, -1) then throws.
			statement += names.Substring(0, names.Length - 1) + ") VALUES(";
			statement += values.Substring(0, values.Length - 1) + ")";

			bool hasIdentifier = false;
			DataTable schemaTable = table.GetSchemaTable();

			foreach (DataColumn dataColumn in schemaTable.Columns) {
				if (dataColumn.AutoIncrement) {
					hasIdentifier = true;
					break;
				}
			}

			// IDENTITY_INSERT is a session setting, so running it here on the same open connection
			// lets every later insert supply explicit identity values.
			if (hasIdentifier) {
				command.CommandText = "SET IDENTITY_INSERT [" + table.Owner + "].[" + table.TableName + "] ON";
				command.ExecuteNonQuery();
			}

			command.CommandText = statement;
			nameIndex = 0;
			foreach (string column in columns) {
				// VarChar stays the type whenever the schema lookup or the cast to SqlDbType
				// fails, because the catch swallows the error.
				System.Data.SqlDbType type = System.Data.SqlDbType.VarChar;
				try {
					type = (System.Data.SqlDbType)DataTableHelperClass.GetColumnExtendedProperty(schemaTable, column, "::sqlDbProviderType");
				} catch {
				}
				// Parameters are added in column order, which is what lets InsertRecord address
				// them by index.
				command.Parameters.Add("@field" + nameIndex.ToString(), type);
				nameIndex++;
			}
		}

		~Writer() {
			Dispose() ; 
		}

		#endregion

		#region Methods

		public override void InsertRecord(object[] values) {

			lock (lockObject) {

				if (command == null) {
					throw new NullReferenceException("command");
				}

				if (values == null) {
					throw new NullReferenceException("values");
				}

				if (values.Length != columns.Count) {
					throw new ArgumentException("values");
				}

				int index;
				// values[i] belongs to columns[i], so callers must pass values in the
				// constructor's column order.
				for (index = 0; index < values.Length; index++) {
					if (values[index] is DateTime) {
						if (((DateTime)values[index]).Equals(DateTime.MinValue)) {
							command.Parameters[index].Value = "0000-00-00 00:00:00";
						}
					}

					// Null is sent as DBNull.Value so the column receives SQL NULL.
					if (values[index] == null || values[index] is DBNull) {
						command.Parameters[index].Value = DBNull.Value;
					} else {
						command.Parameters[index].Value = values[index];
					}
				}
				command.ExecuteNonQuery();
			}
		}

		public override void FlushData() {

		}

		public override void Dispose() {
			if (command != null) {
				command.Dispose();
			}
			connection.Close();
		}

		#endregion
	}
}
