/*
 * Runs conditional single-row UPDATE statements against one SQL Server table on a connection that
 * the constructor opens and Dispose closes. UpdateRecord builds the SET list from the update
 * columns. Its WHERE clause matches the primary columns and also requires at least one compare
 * column to differ from the given value. All parameters are numbered @field0, @field1 and so on
 * across the three groups in that order. The finalizer calls Dispose, which closes the connection
 * and suppresses finalization.
 */
using System;
using System.ComponentModel;

using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;


using SqlConnection = System.Data.SqlClient.SqlConnection;
using SqlDataReader = System.Data.SqlClient.SqlDataReader;
using SqlCommand = System.Data.SqlClient.SqlCommand;
using SqlParam = System.Data.SqlClient.SqlParameter;
using zenmeVel.Modules.SQLServer.Nodes;
using System.Collections.ObjectModel;


namespace zenmeVel.Modules.SQLServer.DataHandler {
	public class Updater : BaseUpdater {

		#region Fields 

		protected DataObject table ;

		protected ReadOnlyCollection<string> updateColumns ;
		protected ReadOnlyCollection<string> primaryColumns ;
		protected ReadOnlyCollection<string> compareColumns ;
		
		protected int completeColumnLength = 0;

		protected Object[] completeValues ;

		internal SqlConnection connection = null;

		private Object lockObject = new Object() ;


		#endregion 

		#region Life-time 
		
		/// <summary>
		/// All three column lists must be non-empty, so every clause built in UpdateRecord has at
		/// least one term before its trailing separator is trimmed.
		/// </summary>
		internal Updater(SqlConnection connection, DataObject table, ReadOnlyCollection<string> updateColumns, ReadOnlyCollection<string> primaryColumns, ReadOnlyCollection<string> compareColumns) {
			if (connection == null || table == null || updateColumns == null || primaryColumns == null || compareColumns == null) {
				throw new ArgumentNullException();
			}
			if (updateColumns.Count == 0 || primaryColumns.Count == 0 || compareColumns.Count == 0) {
				throw new ArgumentException();
			}
			this.connection = connection;
			this.table = table;
			this.updateColumns = updateColumns;
			this.primaryColumns = primaryColumns;
			this.compareColumns = compareColumns;
			connection.Open();
		}

		~Updater() {
			Dispose(); 
		} 

		#endregion 

		#region Methods 

		public override ulong UpdateRecord(object[] updateValues, object[] primaryValues, object[] compareValues) {
			// The lock serializes calls, because completeColumnLength is a field and the
			// connection is shared.
			lock (lockObject) {
				if (updateValues.Length != updateColumns.Count) {
					throw new ArgumentException("updateValues");
				}
				if (primaryValues.Length != primaryColumns.Count) {
					throw new ArgumentException("primaryValues");
				}
				if (compareValues.Length != compareColumns.Count) {
					throw new ArgumentException("compareValues");
				}
				using (SqlCommand updateCommand = connection.CreateCommand()) {
					string updateClause = "";
					string primaryClause = "";
					string compareClause = "";

					
					// Continues numbering across all groups. Example: two update columns give
					// @field0 and @field1, primary values [5, null] give @field2 and an IS NULL
					// test, and one compare column then gets @field3.
					completeColumnLength = 0;

					for (int index = 0; index < updateValues.Length; index++) {
						updateClause += "[" + this.updateColumns[index] + "] = @field" + completeColumnLength.ToString() + ",";

						updateCommand.Parameters.AddWithValue("@field" + completeColumnLength.ToString(), updateValues[index] ?? DBNull.Value);
						completeColumnLength++;
					}
					updateClause = updateClause.Substring(0, updateClause.Length - 1);

					for (int index = 0; index < primaryValues.Length; index++) {
						// A null key consumes no parameter number, because "= NULL" never matches
						// in SQL.
						if (primaryValues[index] == null || primaryValues[index] is DBNull) {
							primaryClause += "[" + this.primaryColumns[index] + "] IS NULL AND ";
						} else {
							primaryClause += "[" + this.primaryColumns[index] + "] = @field" + completeColumnLength.ToString() + " AND ";

							updateCommand.Parameters.AddWithValue("@field" + completeColumnLength.ToString(), primaryValues[index]);
							completeColumnLength++;
						}
					}
					primaryClause = primaryClause.Substring(0, primaryClause.Length - 5);

					for (int index = 0; index < compareValues.Length; index++) {
						string fieldIndex = completeColumnLength.ToString();

						// Plain != yields unknown when either side is NULL, so the two extra
						// branches count null-versus-value as a difference. When both sides are
						// NULL, the column is treated as unchanged.
						compareClause += "(([" + this.compareColumns[index] + "] != @field" + fieldIndex + ") OR ([" + this.compareColumns[index] + "] IS NULL AND @field" + fieldIndex + " IS NOT NULL) OR ([" + this.compareColumns[index] + "] IS NOT NULL AND @field" + fieldIndex + " IS NULL)) OR ";

						updateCommand.Parameters.AddWithValue("@field" + fieldIndex, compareValues[index] ?? DBNull.Value);
						completeColumnLength++;
					}
					// Trims the final " OR ". If no compare column differs, no row is updated and
					// the method returns 0.
					compareClause = compareClause.Substring(0, compareClause.Length - 4);

					string statement = String.Format("UPDATE [{0}].[{1}] SET {2} WHERE ({3}) AND ({4})"
						, table.Owner, table.TableName, updateClause, primaryClause, compareClause);

					updateCommand.CommandText = statement;

					// ExecuteNonQuery returns the number of affected rows.
					return (ulong)updateCommand.ExecuteNonQuery();
				}
			}
		}
		public override void Dispose() {
			connection.Close();
			GC.SuppressFinalize(this);
		} 
		#endregion 
	}
}
