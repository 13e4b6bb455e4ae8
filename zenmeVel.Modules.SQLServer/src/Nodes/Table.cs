/*
 * Writes the pending changes of an edited DataTable back to its SQL Server table. UpdateTable
 * opens a connection, switches IDENTITY_INSERT on when the schema has an auto-increment column,
 * and then sends each row by RowState to InsertRow, DeleteRow or UpdateRow on that same
 * connection. It switches IDENTITY_INSERT off at the end. Rows are located through the columns
 * that DataTableHelperClass.IsIdentifyColumn selects, using their original values. Each helper
 * builds its own parameterized statement and returns the affected row count.
 */
using System;
using System.Data;
using System.Data.Common;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Classes.Support.Results;

using SR = System.Data.ParameterDirection;
using SD = System.Data.SqlDbType;
using SCt = System.Data.CommandType;
using SS = System.Data.StatementType;

using SqlConnection = System.Data.SqlClient.SqlConnection;
using SqlDataReader = System.Data.SqlClient.SqlDataReader;
using SqlCommand = System.Data.SqlClient.SqlCommand;
using SqlParam = System.Data.SqlClient.SqlParameter;

using fSF = System.Windows.Forms.SaveFileDialog;
using fD = System.Windows.Forms.DialogResult;


namespace zenmeVel.Modules.SQLServer.Nodes {
	public class Table : DataObject, IEditBrowseableDataTable, ITable {

		public Table(Server server, Database database, string owner, string name)
			: base(server, database, owner, name) {
		}

		/// <summary>
		/// Null or empty input returns an empty result without opening a connection.
		/// </summary>
		public UpdateResult UpdateTable(DataTable changesTable) {
			if (changesTable == null || changesTable.Rows.Count == 0) {
				return new UpdateResult();
			}

			UpdateResult result = new UpdateResult();

			using (SqlConnection connection = server.GetConnnection(database)) {
				connection.Open();
				using (SqlCommand command = connection.CreateCommand()) {
					bool hasIdentifier = false;
					DataTable schemaTable = GetSchemaTable();

					foreach (DataColumn dataColumn in schemaTable.Columns) {
						if (dataColumn.AutoIncrement) {
							hasIdentifier = true;
							break;
						}
					}

					if (hasIdentifier) {
						command.CommandText = "SET IDENTITY_INSERT [" + this.owner + "].[" + this.name + "] ON";
						command.ExecuteNonQuery();
					}

					// Inserts, Deletes and Updates count the rows attempted, while Inserted,
					// Deleted and Updated add up the rows the database reported as affected.
					// Unchanged and detached rows match no case and are skipped.
					foreach (DataRow workRow in changesTable.Rows) {
						switch (workRow.RowState) {
							case DataRowState.Added:
								result.Inserts++;
								result.Inserted += this.InsertRow(connection, changesTable, workRow);
								break;
							case DataRowState.Deleted:
								result.Deletes++;
								result.Deleted += this.DeleteRow(connection, changesTable, workRow);
								break;
							case DataRowState.Modified:
								result.Updates++;
								result.Updated += this.UpdateRow(connection, changesTable, workRow);
								break;
						}
					}
					if (hasIdentifier) {
						command.CommandText = "SET IDENTITY_INSERT [" + this.owner + "].[" + this.name + "] OFF";
						command.ExecuteNonQuery();
					}
				}
			}

			return result;
		}

		private ulong UpdateRow(SqlConnection connection, DataTable table, DataRow row) {
			string fields = "";
			string where = "";
			using (SqlCommand command = new SqlCommand("", connection)) {
				int fieldIndex = 0;
				int whereIndex = 0;
				foreach (DataColumn column in table.Columns) {
					if (DataTableHelperClass.IsIdentifyColumn(table, column)) {
						if (row[column, DataRowVersion.Original] == null || row[column, DataRowVersion.Original] is System.DBNull) {
							where += "[" + column.ColumnName + "] IS NULL AND ";
						} else {
							where += "[" + column.ColumnName + "] = @where" + whereIndex.ToString() + " AND ";
							command.Parameters.AddWithValue("@where" + whereIndex.ToString(), row[column, DataRowVersion.Original]);
							whereIndex++;
						}
					}

					// Equals on the boxed values decides which columns changed, so only those are
					// written.
					if (!(row[column, DataRowVersion.Original].Equals(row[column, DataRowVersion.Current]))) {
						fields += "[" + column.ColumnName + "] = @set" + fieldIndex.ToString() + ", ";
						command.Parameters.AddWithValue("@set" + fieldIndex.ToString(), row[column, DataRowVersion.Current]);
						fieldIndex++;
					}

				}

				if (fields == "" || where == "") {
					return 0;
				}

				// Trims the trailing ", " from the SET list and the trailing "AND " from the WHERE
				// clause.
				command.CommandText = String.Format("UPDATE [{0}].[{1}] SET {2} WHERE {3}", this.owner, this.name, fields.Substring(0, fields.Length - 2), where.Substring(0, where.Length - 4));

				return (ulong)command.ExecuteNonQuery();

			}
		}

		/// <summary>
		/// Writes every column, identity columns included, which is why UpdateTable enables
		/// IDENTITY_INSERT first.
		/// </summary>
		private ulong InsertRow(SqlConnection connection, DataTable table, DataRow row) {
			string names = "";
			string values = "";
			using (SqlCommand command = new SqlCommand("", connection)) {
				int index = 0;
				foreach (DataColumn column in table.Columns) {
					names += "[" + column.ColumnName + "], ";
					values += "@value" + index.ToString() + ", ";

					command.Parameters.AddWithValue("@value" + index.ToString(), row[column, DataRowVersion.Current]);
					index++;
				}

				// Only a table with no columns reaches this, and it returns 0.
				if (names == "" || values == "") {
					return 0;
				}

				command.CommandText = String.Format("INSERT INTO [{0}].[{1}]({2}) VALUES({3})", this.owner, this.name, names.Substring(0, names.Length - 2), values.Substring(0, values.Length - 2));

				return (ulong)command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// A deleted row exposes only its Original version, so the key values are read from it.
		/// </summary>
		private ulong DeleteRow(SqlConnection connection, DataTable table, DataRow row) {
			string where = "";
			using (SqlCommand command = new SqlCommand("", connection)) {
				int index = 0;
				foreach (DataColumn column in table.Columns) {
					if (DataTableHelperClass.IsIdentifyColumn(table, column)) {
						if (row[column, DataRowVersion.Original] == null || row[column, DataRowVersion.Original] is System.DBNull) {
							where += "[" + column.ColumnName + "] IS NULL AND ";
						} else {
							where += "[" + column.ColumnName + "] = @where" + index.ToString() + " AND ";
							command.Parameters.AddWithValue("@where" + index.ToString(), row[column, DataRowVersion.Original]);
							index++;
						}
					}
				}

				// Without an identify column, no DELETE is issued, so the statement can never run
				// with an empty WHERE clause.
				if (where == "") {
					return 0;
				}

				command.CommandText = String.Format("DELETE FROM [{0}].[{1}] WHERE {2}", this.owner, this.name, where.Substring(0, where.Length - 4));

				return (ulong)command.ExecuteNonQuery();

			}
		}
	}
}
