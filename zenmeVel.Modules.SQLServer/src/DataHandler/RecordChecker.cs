/*
 * Tells whether a table already holds a row whose listed columns equal given values. The
 * constructor opens the connection and builds the query prefix, each IfRecord call adds one
 * condition per column and runs a COUNT query, and Dispose closes the connection. A lock
 * serializes IfRecord calls on the shared connection.
 */
using System;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Modules.SQLServer.Nodes;

namespace zenmeVel.Modules.SQLServer.DataHandler
{
	public class RecordChecker : BaseRecordChecker
	{
		protected string sql;
		protected DataObject table;
		protected ReadOnlyCollection<string> columns;
		
		internal SqlConnection connection;
		private object lockObject = new object();
		
		internal RecordChecker(SqlConnection connection, DataObject table, ReadOnlyCollection<string> columns)
		{
			if (connection == null || table == null || columns == null)
				throw new ArgumentNullException();
			
			// With no columns, the WHERE clause would have no condition.
			if (columns.Count == 0)
				throw new ArgumentException();
			
			this.connection = connection;
			this.table = table;
			this.columns = columns;
			
			connection.Open();
			
			sql = "SELECT COUNT(*) FROM [" + QuoteName(table.Owner) + "].[" + QuoteName(table.TableName) + "] WHERE ";
		}
		
		~RecordChecker()
		{
			Dispose();
		}
		
		/// <summary>
		/// Doubles closing brackets so a name stays inside its [ ] quoting; for example, a]b
		/// becomes a]]b.
		/// </summary>
		private static string QuoteName(string name)
		{
			return name == null ? null : name.Replace("]", "]]");
		}
		
		public override bool IfRecord(object[] values)
		{
			lock (lockObject) {
				if (values == null)
					throw new NullReferenceException("values");
				if (values.Length != columns.Count)
					throw new ArgumentException("values");
				
				using (SqlCommand cmd = connection.CreateCommand()) {
					// Counts only the non-null values, so the parameters are numbered @field0,
					// @field1 and so on without gaps.
					int ind = 0;
					
					string command = sql;
					
					for (int i = 0; i < values.Length; i++) {
						if (values[i] == null || values[i] is DBNull) {
							command = command + "[" + QuoteName(columns[i]) + "] IS NULL AND ";
						} else {
							command = command + "[" + QuoteName(columns[i]) + "] = @field" + ind.ToString() + " AND ";
							if (values[i] is DateTime && ((DateTime)values[i]).Equals(DateTime.MinValue)) {
								cmd.Parameters.AddWithValue("@field" + ind.ToString(), "0000-00-00 00:00:00");
							} else {
								cmd.Parameters.AddWithValue("@field" + ind.ToString(), values[i]);
							}
							ind++;
						}
					}
					
					// Drops the trailing " AND "; for example, null for a and 5 for b yields [a]
					// IS NULL AND [b] = @field0.
					command = command.Substring(0, command.Length - 5);
					
					cmd.CommandText = command;
					
					// A count above zero means at least one matching row exists.
					return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
				}
			}
		}
		
		public override void Dispose()
		{
			connection.Close();
			GC.SuppressFinalize(this);
		}
	}
}
