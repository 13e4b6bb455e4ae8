using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.ComponentModel;

using zenmeVel.Logging;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Support.Results;

using zenmeVel.Modules.SQLServer.DataHandler;
using System.Collections.Specialized;
using System.Threading;
using System.Collections.ObjectModel;

namespace zenmeVel.Modules.SQLServer.Nodes {
	/// <summary>
	/// Exposes one SQL Server table as a node with no children, and as the source for schema,
	/// reads, writes, checks, updates, truncation and drop. Each database operation opens its own
	/// connection from the server for this table's database.
	/// </summary>
	public class DataObject : IInsertableDataTable, IReadableDataTable, ICheckableDataTable, IDeletableDataTable, IDropableDataTable, IUpdateableDataTable, IFilterReadableDataTable, ISQLValueRequester {

		public DataObject(Server server, Database database, string owner, string name) {

			// Owner may be null or empty, but server, database and name are required.
			if (server == null || database == null || String.IsNullOrEmpty(name)) {
				throw new ArgumentNullException();
			}

			this.database = database;
			this.server = server;
			this.name = name;
			this.owner = owner;
		}

		/// <summary>
		/// Unquoted owner.name, which also feeds GetHashCode, so two objects that are equal by
		/// Equals get the same hash.
		/// </summary>
		public override string ToString() {
			return this.owner + "." + this.name;
		}

		public INode ParentNode {
			get { return this.database; }
		}

		public Type[] PossibleStructureTypes {
			get { return new Type[0]; }
		}

		/// <summary>
		/// A table has no child nodes, so both overloads return a new empty list whatever the
		/// arguments are.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<INode> GetChilds(bool cached) {
			return new List<INode>().AsReadOnly();
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType) {
			return new List<INode>().AsReadOnly();
		}

		private GetChildsCompletedEventHandler getChildsCompleted;
		/// <summary>
		/// Maps each pending taskId to its AsyncOperation so that a second call with the same
		/// taskId can be rejected while the first is still running.
		/// </summary>
		private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

		public event GetChildsCompletedEventHandler GetChildsCompleted {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.getChildsCompleted += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.getChildsCompleted -= value;
			}
		}

		public virtual void GetChildsAsync(bool cached, object taskId) {
			this.GetChildsAsync(cached, null, taskId);
		}

		/// <summary>
		/// Creates the AsyncOperation on the calling thread, so the completion event is later
		/// posted through that caller's synchronization context. The work itself runs on a new
		/// thread that is registered with the ThreadManager under the taskId.
		/// </summary>
		public virtual void GetChildsAsync(bool cached, Type structureType, object taskId) {
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

			lock (userStateToLifetimeGetChilds.SyncRoot) {
				// A duplicate taskId throws before any thread is started, and the map is left
				// unchanged.
				if (userStateToLifetimeGetChilds.Contains(taskId)) {
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				}
				userStateToLifetimeGetChilds[taskId] = asyncOp;
			}

			ThreadStart ts = delegate {
				GetChildsCaller(asyncOp, cached, structureType);
			};

			Thread t = new Thread(ts);
			t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
			t.Start();
			ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
		}

		/// <summary>
		/// Any exception from GetChilds is captured rather than thrown, and is delivered in the
		/// completion arguments together with a null result.
		/// </summary>
		private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType) {
			Exception e = null;
			ReadOnlyCollection<INode> childsArray = null;

			try {
				childsArray = this.GetChilds(cached, structureType);
			} catch (Exception ex) {
				e = ex;
			}

			this.CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, childsArray));
		}

		private void CompletionGetChilds(object state) {

			GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
			AsyncOperation asyncOp = (AsyncOperation)(e.UserState);

			// The entry is removed before the completion is posted, so the same taskId can be
			// reused once this completion has been queued.
			lock (userStateToLifetimeGetChilds.SyncRoot) {
				userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
			}

			// PostOperationCompleted ends the AsyncOperation, and GetChildsCompletedCaller runs on
			// the captured context.
			asyncOp.PostOperationCompleted(new SendOrPostCallback(GetChildsCompletedCaller), e);
		}

		private void GetChildsCompletedCaller(object state) {
			if (!(state is GetChildsAsyncCompletedEventArgs)) {
				throw new ArgumentNullException();
			}

			this.OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
		}

		protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e) {
			if (getChildsCompleted != null) {
				getChildsCompleted(this, e);
			}
		}






		public override bool Equals(object obj) {

			// Equality requires the same name, the same owner and an equal database; the server is
			// not compared.
			DataObject other = obj as DataObject;

			//Wenn Objekt vom Typ des DataTables ist, auf Gleichheit vergleichen
			if (other != null) {
				//Wenn Namen, Besitzer und Datenbanken gleich sind, True zurückgeben, andernfalls False
				if (this.name == other.name && this.database.Equals(other.database) && this.owner == other.owner) {
					return true;
				}
			}

			return false;
		}

		public override int GetHashCode() {
			return this.ToString().GetHashCode();
		}

		protected string name = "";		//Name dieses DataTables
		protected string owner = "";	//Besitzer dieser DataTables

		private static string QuoteIdentifier(string identifier) {
			// Wraps the value in brackets and doubles any closing bracket, so "a]b" becomes
			// "[a]]b]". Null becomes "[]".
			return "[" + (identifier ?? "").Replace("]", "]]") + "]";
		}

		private string GetQualifiedName() {
			return QuoteIdentifier(this.owner) + "." + QuoteIdentifier(this.name);
		}

		public DataTable GetSchemaTable(bool cached) {

			// Returns the last schema built by GetSchemaTable(), if there is one, without querying
			// again.
			if (cached && cachedSchemaTable != null) {
				return cachedSchemaTable;
			}
			return GetSchemaTable();
		}

		private DataTable cachedSchemaTable;
		protected Database database;
		protected Server server;

		public long GetAutoIncValue() {
			long validAutoIncrementSeed = 0;

			using (SqlConnection conn = this.server.GetConnnection(this.database)) {
				conn.Open();

				using (SqlCommand comm = conn.CreateCommand()) {
					// IDENT_CURRENT plus IDENT_INCR gives the next identity value. For example, a
					// current value of 41 with an increment of 1 gives 42.
					comm.CommandText = "SELECT IDENT_CURRENT(@table) + IDENT_INCR(@table)";
					// The bracket-quoted owner.name is passed as a parameter, so it is not spliced
					// into the SQL text.
					comm.Parameters.AddWithValue("@table", this.GetQualifiedName());
					validAutoIncrementSeed = (long)Convert.ToUInt64(comm.ExecuteScalar());
				}
			}

			return validAutoIncrementSeed;
		}

		protected object lockObject = new object();

		public DataTable GetSchemaTable() {

			// Serializes schema building with truncate and drop on this instance.
			lock (this.lockObject) {

				using (SqlConnection conn = this.server.GetConnnection(this.database)) {
					using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter()) {
						using (SqlCommand comm = conn.CreateCommand()) {
							// TOP 0 returns column metadata without transferring any rows.
							comm.CommandText = "SELECT TOP 0 * FROM " + this.GetQualifiedName();

							sqlDataAdapter.SelectCommand = comm;
							conn.Open();

							DataTable tbl = new DataTable();
							//Zunächst nur das Schema laden, da es ggf. AutoIncrement-Felder gibt, die besonders behandelt werden müssen
							sqlDataAdapter.FillSchema(tbl, SchemaType.Source);

							try {
								// The restriction array is catalog, owner, table, column, and the
								// owner and table name restrict it. In each result row, column 3
								// holds the column name and column 7 the SQL data type.
								DataTable columns = conn.GetSchema("Columns", new string[] { null, this.owner, this.name /* Tablename */, null });
								foreach (DataRow row in columns.Rows) {
									//Heraussuchen der korrenspondierenden Spalte im DataTable
									tbl.Columns[row.ItemArray[3].ToString()].ExtendedProperties.Add("::sqlDbProviderType", this.server.GetSqlTypeFromFieldType(row.ItemArray[7].ToString()));
									tbl.Columns[row.ItemArray[3].ToString()].ExtendedProperties.Add("::sqlRealType", row.ItemArray[7].ToString());
								}
								foreach (DataRow row in columns.Rows) {
									try {
										DataColumn dc = tbl.Columns[(string)(row[3])];
										// Only identity columns are rewritten. The seed becomes
										// the next value from GetAutoIncValue and the step becomes
										// 1. If any lookup for a column fails, the error is
										// swallowed and that column keeps what FillSchema set.
										if (dc.AutoIncrement == true) {
											//Intern wird nun nur noch gmit AutoIncrement-Offsets gerechnet.
											//Daher kann AutoIncrementSeed === AutoIncrementOffset und AutoIncrementStep === 1 gesetzt werden
											dc.AutoIncrement = true;
											//Den nächsten (also validen) AutoIncrement-Key abfragen
											dc.AutoIncrementSeed = this.GetAutoIncValue();
											dc.AutoIncrementStep = 1;
										}
									} catch {
									}
								}
							} catch (Exception ex) {
								this.server.Module.Logger.LogError("GetSchemaTable", ex);
								throw ex;
							}

							// The table is cached only when the whole build succeeds.
							this.cachedSchemaTable = tbl;
							return tbl;
						}
					}
				}
			}
		}

		public BaseDataReceiver GetData(ReadOnlyCollection<string> columns) {
			//Lesen aller Felder der Tabelle
			return GetFilteredData(columns, null);
		}

		public BaseWriter GetWriter(ReadOnlyCollection<string> columns) {
			// Each helper gets a new, unopened connection, and this method does not dispose it.
			return new Writer(this.server.GetConnnection(this.database), this, columns);
		}

		internal string TableName {
			get { return this.name; }
		}

		internal string Owner {
			get { return this.owner; }
		}

		public BaseRecordChecker GetRecordChecker(ReadOnlyCollection<string> columns) {
			return new RecordChecker(this.server.GetConnnection(this.database), this, columns);
		}

		public BaseUpdater GetRecordUpdater(ReadOnlyCollection<string> updateColumns, ReadOnlyCollection<string> primaryColumns, ReadOnlyCollection<string> compareColumns) {
			return new Updater(this.server.GetConnnection(this.database), this, updateColumns, primaryColumns, compareColumns);
		}

		/// <summary>
		/// Replaces the rows of schemaTable with one page of filtered and sorted data. It returns
		/// the number of rows loaded and the total row count of the table.
		/// </summary>
		public SelectResult FillSchemaTableWithData(DataTable schemaTable, ModuleInterface.Classes.Support.Filter filter) {

			if (schemaTable == null || filter == null) {
				throw new ArgumentNullException();
			}

			//Alle Datensätze löschen
			schemaTable.Rows.Clear();

			using (SqlConnection conn = this.server.GetConnnection(this.database)) {

				using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter()) {
					using (SqlCommand comm = conn.CreateCommand()) {


						string sqlQuery = "SELECT ";
						if (filter.LimitEnabled == true) {
							// TOP includes the rows that will be skipped. For example, Position 20
							// with Limit 10 gives TOP 30, and Fill then drops the first 20 rows
							// and keeps 10.
							sqlQuery += "TOP " + (filter.Limit + filter.Position).ToString(CultureInfo.InvariantCulture) + " ";
						}
						sqlQuery += "* FROM " + this.GetQualifiedName();
						if (filter.ViewFilterList.Count > 0) {
							sqlQuery += " WHERE";

							// The parameter index only advances for operators that take an
							// operand, so the names stay dense, as in @c0, @c1 and so on.
							uint index = 0;
							bool isFirst = true;
							foreach (Filter.ViewFilter viewFilter in filter.ViewFilterList) {
								if (isFirst == false) {
									sqlQuery += " AND";
								}
								isFirst = false;

								// The field name is bracket-quoted in the same way as
								// QuoteIdentifier.
								sqlQuery += " [" + (viewFilter.SourceField ?? "").Replace("]", "]]") + "] ";

								switch (viewFilter.Operator) {

									case Filter.ViewFilter.Operators.Like:
										// The operand is wrapped in % on both sides, so LIKE
										// matches it anywhere in the value.
										sqlQuery += "LIKE CONCAT('%', @c" + index.ToString() + ", '%')";
										comm.Parameters.Add("@c" + index.ToString(), viewFilter.Operand);
										index++;
										break;
									case Filter.ViewFilter.Operators.IsNull:
										sqlQuery += "IS NULL";
										break;
									case Filter.ViewFilter.Operators.IsNotNull:
										sqlQuery += "IS NOT NULL";
										break;
									default:

										sqlQuery += viewFilter.GetStringFromOperator(viewFilter.Operator);
										sqlQuery += " @c" + index.ToString();
										comm.Parameters.Add("@c" + index.ToString(), viewFilter.Operand);

										index++;
										break;

								}
							}
						}
						// Sorting is applied only when the column exists in schemaTable, and the
						// name is quoted.
						if (filter.SortColumn != "" && filter.SortMode != Filter.SortingMode.None && schemaTable.Columns.Contains(filter.SortColumn) == true) {
							sqlQuery += String.Format(" ORDER BY {0} {1}", QuoteIdentifier(filter.SortColumn), (filter.SortMode == Filter.SortingMode.Asc ? "ASC" : "DESC"));
						}

						comm.CommandText = sqlQuery;

						sqlDataAdapter.SelectCommand = comm;
						conn.Open();

						DataSet ds = new DataSet();
						if (filter.LimitEnabled == true) {
							sqlDataAdapter.Fill(ds, (int)filter.Position, (int)filter.Limit, this.name);
						} else {
							// A maxRecords value of 0 means that all rows after Position are
							// loaded.
							sqlDataAdapter.Fill(ds, (int)filter.Position, 0, this.name);
						}

						schemaTable.Rows.Clear();
						// Columns that are not in schemaTable are ignored, and no columns are
						// added to it.
						schemaTable.Merge(ds.Tables[0], true, MissingSchemaAction.Ignore);
						// The count covers the whole table and ignores the WHERE filter. The
						// parameters left on the command are not referenced by this text.
						comm.CommandText = "SELECT COUNT(*) AS CountExpr FROM " + this.GetQualifiedName();

						ulong? dataCount = Convert.ToUInt64(comm.ExecuteScalar());
						conn.Close();

						if (!dataCount.HasValue) {
							dataCount = 0;
						}

						return new SelectResult((ulong)schemaTable.Rows.Count, dataCount.Value);

					}
				}
			}
		}

		public string GetSelectAllQuery() {
			string query = "SELECT * FROM " + this.GetQualifiedName();
			return query;
		}

		public void DeleteAllRecords() {
			lock (this.lockObject) {
				using (SqlConnection conn = this.server.GetConnnection(this.database)) {
					conn.Open();

					using (SqlCommand comm = conn.CreateCommand()) {
						// TRUNCATE removes every row. The event fires only after the command has
						// succeeded, while the lock is still held.
						comm.CommandText = "TRUNCATE TABLE " + this.GetQualifiedName();
						comm.ExecuteNonQuery();

						if (AllRecordsDeleted != null) {
							AllRecordsDeleted(this, new EventArgs());
						}
					}
				}
			}
		}

		public void DropTable() {
			lock (this.lockObject) {
				using (SqlConnection conn = this.server.GetConnnection(this.database)) {
					conn.Open();

					using (SqlCommand comm = conn.CreateCommand()) {
						// The TableDroped event is raised only if DROP TABLE did not throw.
						comm.CommandText = "DROP TABLE " + this.GetQualifiedName();
						comm.ExecuteNonQuery();

						if (TableDroped != null) {
							TableDroped(this, new EventArgs());
						}
					}
				}
			}
		}

		public bool SupportsExtendedDateTime {
			get {
				// The same value is returned on every call, with no check against the database.
				return false;
			}
		}

		public BaseDataReceiver GetFilteredData(System.Collections.ObjectModel.ReadOnlyCollection<string> columns, ModuleInterface.Classes.Support.Filter filter) {
			// Passing a null filter is the path GetData uses to read the table without filtering.
			return new DataReceiver(this.server, this.database, this, columns, filter);
		}

		public SQLResult TestReceiverFilterSQL(Filter filter) {

			//Prüfe auf gültige Parameter
			if (filter == null) {
				throw new ArgumentNullException();
			}

			using (SqlConnection conn = this.server.GetConnnection(this.database)) {
				conn.Open();

				using (SqlCommand comm = conn.CreateCommand()) {

					string sqlQuery = "SELECT ";

					if (filter.LimitEnabled == true) {
						// TOP limits the number of result rows, but COUNT(*) returns only one row.
						// The count is capped further down instead.
						sqlQuery += "TOP " + filter.Limit.ToString(CultureInfo.InvariantCulture) + " ";
					}
					sqlQuery += "COUNT(*) FROM " + this.GetQualifiedName() + " ";

					if (filter.Where != "") {
						// The Where text is appended as written, without parameters or quoting.
						sqlQuery += "WHERE " + filter.Where + " ";
					}

					comm.CommandText = sqlQuery;
					ulong results = Convert.ToUInt64(comm.ExecuteScalar());
					// For example, a count of 500 with Limit 100 reports 100.
					if (filter.LimitEnabled == true && results > filter.Limit) {
						results = filter.Limit;
					}

					return new SQLResult(results, 0, 1, false);
				}
			}
		}

		#region Ereignisse

		public event EventHandler AllRecordsDeleted;
		public event EventHandler TableDroped;

		#endregion

		public object RequestSQLValue(string sql) {
			using (SqlConnection conn = this.server.GetConnnection(this.database)) {
				conn.Open();

				using (SqlCommand comm = conn.CreateCommand()) {
					comm.CommandText = sql;
					// Returns the first column of the first row. The shape of the result depends
					// entirely on the SQL text that the caller supplies.
					object val = comm.ExecuteScalar();
					return val;
				}
			}
		}
	}
}
