/*
 * Represents one Access table under a Server, handled as a leaf node with no children. It reads
 * the table's column schema over OLE DB and caches the result. It fills a caller's DataTable with
 * filtered, sorted and paged rows, counts rows for filter tests, deletes all rows, drops the table
 * and runs scalar SQL. It hands out Writer, RecordChecker, Updater and DataReceiver objects, each
 * built on a new connection from the server. The Writer types its parameters from the
 * ::accessDbProviderType extended property that GetSchemaTable adds here. GetChildsAsync runs the
 * empty child lookup on its own thread and raises GetChildsCompleted through an AsyncOperation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.Access.DataHandler;
using System.Collections.Specialized;

namespace zenmeVel.Modules.Access.Nodes
{
    public class DataObject : IInsertableDataTable, ICheckableDataTable, IDeletableDataTable,
            IDropableDataTable, IUpdateableDataTable, IFilterReadableDataTable, IBrowseableDataTable, ISQLValueRequester
    {
        #region Private members

        /// <summary>
        /// Maps each running GetChildsAsync task id to its AsyncOperation, guarded by the
        /// dictionary's SyncRoot. An entry is removed when the task completes, so the same id can
        /// then be reused.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
        /// <summary>
        /// Backing delegate for GetChildsCompleted; the event accessors change it under the
        /// instance lock given by MethodImplOptions.Synchronized.
        /// </summary>
        private GetChildsCompletedEventHandler getChildsCompleted = null;
        
        /// <summary>
        /// Serializes GetSchemaTable, DeleteAllRecords and DropTable on this instance.
        /// </summary>
        protected Object lockObject = new Object();

        protected string name = "";
        /// <summary>
        /// Null until the first GetSchemaTable() call, then the last schema that call read
        /// successfully.
        /// </summary>
        private DataTable cachedSchemaTable;

        protected Server server = null;

        #endregion

        #region Constructors

        /// <summary>
        /// An empty name is rejected as well as a null one, since every query puts the name in
        /// brackets.
        /// </summary>
        public DataObject(Server server, string name)
        {
            if (server == null || String.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException();
            }

            this.server = server;
            this.name = name;
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return name;
        }

        #endregion

        #region INode Member

        public INode ParentNode
        {
            get { return this.server; }
        }

        /// <summary>
        /// An empty array marks the table as having no child structure types.
        /// </summary>
        public Type[] PossibleStructureTypes
        {
            get { return new Type[0]; }
        }

        /// <summary>
        /// Both overloads always return an empty list, whatever cached or structureType is.
        /// </summary>
        public ReadOnlyCollection<INode> GetChilds(Boolean cached)
        {
            List<INode> nodeList = new List<INode>();
            return nodeList.AsReadOnly();
        }

        public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            List<INode> nodeList = new List<INode>();
            return nodeList.AsReadOnly();
        }

        public event GetChildsCompletedEventHandler GetChildsCompleted
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                getChildsCompleted += value;
            }

            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                getChildsCompleted -= value;
            }
        }

        /// <summary>
        /// Passes a null structure type, which GetChilds ignores anyway.
        /// </summary>
        public virtual void GetChildsAsync(Boolean cached, Object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        public virtual void GetChildsAsync(bool cached, Type structureType, Object taskId)
        {
            // CreateOperation captures the caller's SynchronizationContext, so the completion
            // event is later posted back to that context rather than raised on the worker thread.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                // A task id still in use throws here, before any thread is started or registered.
                if (this.userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException(
                        "Task ID parameter must be unique", "taskId");
                }

                this.userStateToLifetimeGetChilds[taskId] = asyncOp;
            }

            ThreadStart getChildsDelegate = delegate
            {
                this.GetChildsCaller(asyncOp, cached, structureType);
            };
            
            // Every call gets its own named thread, which is then registered with the
            // ThreadManager under the task id.
            Thread th = new Thread(getChildsDelegate);
            th.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            th.Start();

            ThreadManager.GetThreadManager().Add(th, null, asyncOp.UserSuppliedState);
        }

        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception e = null;
            // Get the result
            ReadOnlyCollection<INode> result = null;
            // Any exception from GetChilds is caught and carried in the event args, so it never
            // escapes the worker thread.
            try
            {
                result = this.GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                e = ex;
            }

            // Cancelled is always false, since this code has no way to cancel.
            this.CompletionGetChilds(
                new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, result));
        }

        /// <summary>
        /// Removes the task id before posting the event, so a handler can start a new task with the
        /// same id.
        /// </summary>
        private void CompletionGetChilds(Object state)
        {
            GetChildsAsyncCompletedEventArgs e =
                state as GetChildsAsyncCompletedEventArgs;

            AsyncOperation asyncOp = (AsyncOperation)e.UserState;

            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }

            // PostOperationCompleted ends the AsyncOperation; GetChildsCompletedCaller then runs
            // on the captured context.
            asyncOp.PostOperationCompleted(
            new SendOrPostCallback(GetChildsCompletedCaller), e);
        }

        private void GetChildsCompletedCaller(Object state)
        {
            // Guards the cast below; any other state object throws ArgumentNullException.
            if (!(state is GetChildsAsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }

            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (getChildsCompleted != null) getChildsCompleted(this, e);
        }

        #endregion

        #region object members

        /// <summary>
        /// Two tables are equal when they have the same name and equal servers.
        /// </summary>
        public override bool Equals(object obj)
        {
            DataObject other = obj as DataObject;

            if (other == null)
            {
                return false;
            }

            return this.name == other.name && this.server.Equals(other.server);
        }

        public override int GetHashCode()
        {
            // Hashes only the name; this stays consistent with Equals, because equal objects
            // always share a name.
            return ToString().GetHashCode();
        }

        #endregion

        #region IDataTable Member

        /// <summary>
        /// With cached true, the last schema is reused if there is one. Otherwise the database is
        /// queried again, which also refreshes the cache.
        /// </summary>
        public DataTable GetSchemaTable(Boolean cached)
        {
            // cache option
            if (!cached || this.cachedSchemaTable == null)
            {
                return GetSchemaTable();
            }
            else
            {
                return this.cachedSchemaTable;
            }
        }

        public DataTable GetSchemaTable()
        {
            lock (this.lockObject)
            {
                using (OleDbConnection connection = this.server.GetConnnection())
                {
                    connection.Open();

                    // create a table with column structure
                    DataTable schemaTable = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, this.name, null });

                    // list all columns
                    for (int i = 0; i < schemaTable.Rows.Count; i++)
                    {
                        schemaTable.Rows[i].ItemArray[3].ToString();
                    }

                    using (OleDbDataAdapter myAdapter = new OleDbDataAdapter())
                    {
                        using (OleDbCommand cmd = connection.CreateCommand())
                        {
                            // TOP 1 keeps the query small, because FillSchema below reads only the
                            // column layout, not rows.
                            cmd.CommandText = "SELECT TOP 1 * FROM [" + this.name + "]";
                            myAdapter.SelectCommand = cmd;

                            // get columns types
                            DataTable aSchemaTable = new DataTable();
                            myAdapter.FillSchema(aSchemaTable, SchemaType.Source);

                            try
                            {
                                // get more detailed DataTable, that contains AutoIncrement and AllowDBNull value
                                DataTable splettedSchemaTable = connection.GetSchema("Columns", new string[] { null, null, this.name, null });

                                foreach (DataRow row in splettedSchemaTable.Rows)
                                {
                                    // A column named in this rowset but absent from aSchemaTable
                                    // makes the indexer return null, so the call throws and ends
                                    // up in the catch below.
                                    aSchemaTable.Columns[row.ItemArray[3].ToString()].AllowDBNull = Convert.ToBoolean(row.ItemArray[10].ToString());
                                    object fieldLength = row.ItemArray[15], fieldScale = row.ItemArray[16];
                                    // A DBNull turns into an empty string, so both properties are
                                    // added only when both values are present.
                                    if (!String.IsNullOrEmpty(fieldLength.ToString()) && !String.IsNullOrEmpty(fieldScale.ToString()))
                                    {
                                        aSchemaTable.Columns[row.ItemArray[3].ToString()].ExtendedProperties.Add("::fieldLength", Convert.ToInt32(fieldLength));
                                        aSchemaTable.Columns[row.ItemArray[3].ToString()].ExtendedProperties.Add("::fieldScale", Convert.ToInt32(fieldScale));
                                    }
                                    // Server.GetOleTypeFromAdo maps the ADO number to the
                                    // OleDbType that Writer later casts from this property.
                                    aSchemaTable.Columns[row.ItemArray[3].ToString()].ExtendedProperties.Add("::accessDbProviderType", this.server.GetOleTypeFromAdo(Convert.ToInt32(row.ItemArray[11].ToString())));
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logs the failure and throws again, so the cache below keeps its
                                // old value.
                                this.server.Module.Logger.LogError("GetSchemaTable", ex);
                                throw ex;
                            }

                            // Only reached on success, so a failed read never replaces the cache.
                            this.cachedSchemaTable = aSchemaTable;

                            return aSchemaTable;
                        }
                    }
                }//connection
            }
        }

        /// <summary>
        /// Same as GetFilteredData with a null filter.
        /// </summary>
        public BaseDataReceiver GetData(ReadOnlyCollection<string> columns)
        {
            return GetFilteredData(columns, null);
        }

        /// <summary>
        /// The Writer opens this new connection and closes it in Dispose.
        /// </summary>
        public BaseWriter GetWriter(ReadOnlyCollection<string> columns)
        {
            return new Writer(this.server.GetConnnection(), this, columns);
        }

        internal string TableName
        {
            get
            {
                return this.name;
            }
        }

        public BaseRecordChecker GetRecordChecker(ReadOnlyCollection<string> columns)
        {
            return new RecordChecker(this.server.GetConnnection(), this, columns);
        }

        public BaseUpdater GetRecordUpdater(ReadOnlyCollection<string> updateColumns, ReadOnlyCollection<string> primaryColumns, ReadOnlyCollection<string> compareColumns)
        {
            return new Updater(this.server.GetConnnection(), this, updateColumns, primaryColumns, compareColumns);
        }

        /// <summary>
        /// Clears the caller's rows, then loads one page of rows that match the filter. Returns the
        /// number of rows loaded and the total number of rows in the table.
        /// </summary>
        public SelectResult FillSchemaTableWithData(DataTable schemaTable, Filter filter)
        {
            if (schemaTable == null || filter == null)
            {
                throw new ArgumentNullException();
            }

            schemaTable.Rows.Clear();
            
            using (OleDbConnection connection = this.server.GetConnnection())
            {
                using (OleDbDataAdapter adapter = new OleDbDataAdapter())
                {
                    using (OleDbCommand command = connection.CreateCommand())
                    {
                        string sql = "SELECT ";

                        if (filter.LimitEnabled)
                        {
                            // TOP must cover the skipped rows as well. Example: Position 20 and
                            // Limit 10 give TOP 30, and Fill below skips 20 of them and keeps 10,
                            // which are rows 21 to 30.
                            UInt64 fieldCount = filter.Limit + filter.Position;

                            sql += "TOP " + fieldCount.ToString(CultureInfo.InvariantCulture) + " ";
                        }
                        
                        sql += "* FROM [" + this.name + "]";
                        
                        if (filter.ViewFilterList.Count > 0)
                        {
                            sql += " WHERE";

                            // Only operators that take an operand use up a parameter name, so
                            // placeholders stay @c0, @c1 and so on, in the order the parameters
                            // are added.
                            int fieldNameCounter = 0;
                            Boolean firstTime = true;

                            foreach (Filter.ViewFilter viewFilter in filter.ViewFilterList)
                            {
                                if (!firstTime)
                                {
                                    sql += " AND";
                                }
                                firstTime = false;
                                sql += " [" + viewFilter.SourceField + "] ";

                                switch (viewFilter.Operator)
                                {
                                    case Filter.ViewFilter.Operators.Like:
                                        // The operand is wrapped in wildcards on both sides, so
                                        // "ab" matches any value that contains ab.
                                        sql += "LIKE @c" + fieldNameCounter.ToString();
                                        // The wildcard is "%" because Access queries through OLE
                                        // DB use this form of LIKE pattern.
                                        command.Parameters.Add("@c" + fieldNameCounter.ToString(), "%" + viewFilter.Operand + "%");
                                        fieldNameCounter++;
                                        break;
                                    case Filter.ViewFilter.Operators.IsNull:
                                        sql += "IS NULL";
                                        break;
                                    case Filter.ViewFilter.Operators.IsNotNull:
                                        sql += "IS NOT NULL";
                                        break;
                                    default:
                                        // GetStringFromOperator provides the comparison text, and
                                        // the operand goes in as a parameter.
                                        sql += viewFilter.GetStringFromOperator(viewFilter.Operator);
                                        sql += " @c" + fieldNameCounter.ToString();
                                        command.Parameters.Add("@c" + fieldNameCounter.ToString(), viewFilter.Operand);
                                        fieldNameCounter++;
                                        break;
                                }
                            }
                        }
                        
                        // Sorting is applied only when the sort column is a column of the caller's
                        // table, so an unknown name is dropped rather than sent to the database.
                        if (filter.SortColumn != "" && filter.SortMode != Filter.SortingMode.None && schemaTable.Columns.Contains(filter.SortColumn))
                        {
                            sql += String.Format(" ORDER BY [{0}] {1}", filter.SortColumn, filter.SortMode == Filter.SortingMode.Asc ? "ASC" : "DESC");
                        }
                        
                        command.CommandText = sql;
                        adapter.SelectCommand = command;

                        connection.Open();

                        DataSet set = new DataSet();
                        if (filter.LimitEnabled)
                        {
                            adapter.Fill(set, (int)filter.Position, (int)filter.Limit, this.name);
                        }
                        else
                        {
                            // A maxRecords of 0 makes Fill return every row from Position onward.
                            adapter.Fill(set, (int)filter.Position, 0, this.name);
                        }
                        schemaTable.Rows.Clear();
                        // MissingSchemaAction.Ignore drops any result column that the caller's
                        // table doesn't already have.
                        schemaTable.Merge(set.Tables[0], true, MissingSchemaAction.Ignore);

                        // The count reuses the command with the filter parameters still attached.
                        // The SQL has no WHERE, so it counts the whole table, not just the
                        // filtered rows.
                        command.CommandText = "SELECT COUNT(*) AS CountExpr FROM [" + this.name + "]";
                        UInt64? sourceEntriesCount = Convert.ToUInt64(command.ExecuteScalar());
                        
                        connection.Close();

                        if (!sourceEntriesCount.HasValue)
                        {
                            sourceEntriesCount = 0;
                        }

                        return new SelectResult((UInt64)schemaTable.Rows.Count, sourceEntriesCount.Value);
                    }//command
                }//adapter
            }// connection
        }

        /// <summary>
        /// Returns the query text only; nothing is run.
        /// </summary>
        public string GetSelectAllQuery()
        {
            string query = "SELECT * FROM [" + this.name + "]";

            return query;
        }

        /// <summary>
        /// Deletes every row in one statement under the instance lock. AllRecordsDeleted is raised
        /// only after the statement succeeds.
        /// </summary>
        public void DeleteAllRecords()
        {
            lock (lockObject)
            {
                using (OleDbConnection connection = server.GetConnnection())
                {
                    connection.Open();

                    using (OleDbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "DELETE FROM [" + this.name + "]";

                        command.ExecuteNonQuery();

                        if (AllRecordsDeleted != null)
                        {
                            AllRecordsDeleted(this, new EventArgs());
                        }
                    }//command
                }//connection
            }
        }

        /// <summary>
        /// Drops the table under the instance lock. TableDroped is raised only after the statement
        /// succeeds.
        /// </summary>
        public void DropTable()
        {
            lock (lockObject)
            {
                using (OleDbConnection connection = server.GetConnnection())
                {
                    connection.Open();

                    using (OleDbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "DROP TABLE [" + this.name + "]";

                        command.ExecuteNonQuery();

                        if (TableDroped != null)
                        {
                            TableDroped(this, new EventArgs());
                        }
                    }//command
                }//connection
            }
        }

	    /// <summary>
	    /// Always false: this table doesn't support the extended date and time range.
	    /// </summary>
	    public Boolean SupportsExtendedDateTime
	    {
		    get { return false; }
	    }

        #endregion

        #region IFilterReadableDataTable Member

        /// <summary>
        /// The filter may be null, as GetData passes it.
        /// </summary>
        public BaseDataReceiver GetFilteredData(ReadOnlyCollection<string> columns, Filter filter)
        {
            return new DataReceiver(this.server, this, columns, filter);
        }

        #endregion

        #region ITestableDataTable Members

        /// <summary>
        /// Counts the rows that match the filter's raw WHERE text and caps the count at the limit.
        /// </summary>
        public SQLResult TestReceiverFilterSQL(Filter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException();
            }

            using (OleDbConnection conn = this.server.GetConnnection())
            {
                conn.Open();
                using (OleDbCommand cmnd = conn.CreateCommand())
                {
                    string sql = "SELECT ";

                    if (filter.LimitEnabled)
                    {
                        // TOP on a single COUNT row doesn't lower the count itself; the clamp
                        // below does that.
                        sql += "TOP " + filter.Limit.ToString(CultureInfo.InvariantCulture) + " ";
                    }
                    sql += "COUNT(*) FROM [" + this.name + "] ";

                    if (filter.Where != "")
                    {
                        sql += "WHERE " + filter.Where + " ";
                    }

                    cmnd.CommandText = sql;

                    UInt64 source = Convert.ToUInt64(cmnd.ExecuteScalar());

                    // Example: Limit 100 and 250 matching rows give 100; with no limit, 250 is
                    // returned.
                    if (filter.LimitEnabled && source > filter.Limit)
                    {
                        source = filter.Limit;
                    }

                    // no duplicated count for access
                    return new SQLResult(source, 0, 1, false);
                }//command
            }//connection
        }

        #endregion

        /// <summary>
        /// Raised by DeleteAllRecords on its own thread, while the instance lock is still held.
        /// </summary>
        public event EventHandler AllRecordsDeleted;

        /// <summary>
        /// Raised by DropTable on its own thread, while the instance lock is still held.
        /// </summary>
        public event EventHandler TableDroped;

	    #region ISQLValueRequester Member

	    /// <summary>
	    /// Runs the given SQL on a new connection and returns the first column of the first row.
	    /// ExecuteScalar gives null when the query returns no rows.
	    /// </summary>
	    public object RequestSQLValue(string sql)
	    {
		    using (OleDbConnection conn = this.server.GetConnnection())
		    {
			    conn.Open();
			    using (OleDbCommand cmnd = conn.CreateCommand())
			    {
				    cmnd.CommandText = sql;

				    object o = cmnd.ExecuteScalar();

				    return o;
			    }//command
		    }//connection
	    }

	    #endregion
    }
}
