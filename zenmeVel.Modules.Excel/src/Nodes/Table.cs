/*
 * Represents one named table or worksheet that is reached through a Server's OLE DB connections.
 * Nearly every operation asks the server for a new connection, opens it, runs SQL that puts the
 * name inside square brackets, and disposes the connection through using blocks; GetWriter is the
 * exception and hands its connection to the Writer. GetSchemaTable merges FillSchema output with
 * the provider's "Columns" schema collection and stores nullability, length, scale and provider
 * type on each column. Writer later reads the stored provider type when it types its INSERT
 * parameters. HasWorksheet, GetSchemaTable and DeleteAllRecords run one at a time per instance
 * under a shared lock object, and GetChildsAsync reports its result through an AsyncOperation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.Data;
using System.ComponentModel;
using System.Threading;
using System.Collections.Specialized;

using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.Modules.Excel.DataHandler;
using zenmeVel.Modules.Excel.Properties;
using zenmeVel.CommonUtils.Utilities;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using System.Threading;
using System.Collections.Specialized;

using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.Modules.Excel.DataHandler;
using zenmeVel.CommonUtils.Utilities;

namespace zenmeVel.Modules.Excel.Nodes
{
    /// <summary>
    /// Acts as a leaf node under its Server. It supports browsing, filtered reads, inserts through
    /// Writer, deleting every record, and running raw SQL.
    /// </summary>
    public class Table : IBrowseableDataTable,
        ITable,
        IInsertableDataTable,
        IDeletableDataTable,
        IFilterReadableDataTable,
        IReadableDataTable,
        IDataTable,
        INode,
        ISQLValueRequester,
        ISQLExecutable
    {
        /// <summary>
        /// Parent node and the source of every connection the table opens; Equals and GetHashCode
        /// also depend on it.
        /// </summary>
        protected Server server;
        /// <summary>
        /// Returned by ToString and placed between brackets in every statement, including the
        /// INSERT that Writer builds from ToString().
        /// </summary>
        protected string name;

        public event GetChildsCompletedEventHandler GetChildsCompleted;
        /// <summary>
        /// Maps each pending task id to its AsyncOperation. GetChildsAsync adds the entry and
        /// CompletionGetChilds removes it, so a task id can be reused only after its completion has
        /// been posted.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

        /* Synchronization primitive required because of a bug regarding OLEDB connections on Windows 98/ME,
         * see http://support.microsoft.com/kb/295003/en-us */
        private object lockObject = new object();

        /// <summary>
        /// A null server or a null or empty name throws ArgumentNullException, which carries no
        /// parameter name.
        /// </summary>
        public Table(Server server, string name)
        {
            if (server == null || string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException();
            }

            this.server = server;
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Two tables are equal when their servers compare equal with == and their names are equal
        /// as strings.
        /// </summary>
        public override bool Equals(object obj)
        {
            Table other = obj as Table;

            if (other == null)
            {
                return false;
            }

            return (server == other.server) && (name == other.name);
        }

        public override int GetHashCode()
        {
            // Combines the hashes of the same two fields that Equals compares, so tables that are
            // equal hash alike.
            return server.GetHashCode() ^ name.GetHashCode();
        }

        /// <summary>
        /// WEB only.
        /// </summary>
        public Type[] PossibleStructureTypes
        {
            get
            {
                // The array is empty, so no structure types are offered.
                return new Type[0];
            }
        }

        /// <summary>
        /// A table has no children, so both overloads return a new empty list whatever the
        /// arguments are.
        /// </summary>
        public ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return new List<INode>().AsReadOnly();
        }

        public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            return new List<INode>().AsReadOnly();
        }

        public virtual void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        public virtual void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            // CreateOperation captures the caller's SynchronizationContext, so GetChildsCompleted
            // is later raised on that context rather than on the worker thread.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                // A task id that is still pending is rejected, which keeps the map to one
                // operation per id.
                if (userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }
                else
                {
                    userStateToLifetimeGetChilds[taskId] = asyncOp;
                }
            }

            // The worker thread only runs GetChildsCaller, which does the synchronous call and the
            // completion.
            ThreadStart starter = delegate { this.GetChildsCaller(asyncOp, cached, structureType); };

            Thread thread = new Thread(starter);
            thread.Name = GetType().AssemblyQualifiedName + ": " + "GetChildsAsync";
            thread.Start();

            // Passes the thread and the caller's task id to the ThreadManager after the thread has
            // started.
            ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Any exception from GetChilds is caught here and carried in the event args, so it never
        /// escapes the worker thread; the cancelled flag is always false.
        /// </summary>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception e = null;

            ReadOnlyCollection<INode> nodes = null;

            try
            {
                nodes = GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                e = ex;
            }

            // Runs on the worker thread; only the posted GetChildsCompletedCaller runs on the
            // captured context.
            this.CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, nodes));
        }

        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs eArgs = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = eArgs.UserState as AsyncOperation;

            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                // The id is removed before posting, so a handler of GetChildsCompleted can start a
                // new call with the same task id.
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }
            // PostOperationCompleted ends the AsyncOperation, so asyncOp must not be posted to
            // again after this line.
            asyncOp.PostOperationCompleted(this.GetChildsCompletedCaller, eArgs);
        }

        private void GetChildsCompletedCaller(object state)
        {
            // State must be the event-args object posted by CompletionGetChilds; any other value
            // throws.
            if (!(state is GetChildsAsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }
            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            // With no subscribers the result is dropped silently.
            if (GetChildsCompleted != null)
            {
                GetChildsCompleted(this, e);
            }
        }

        public INode ParentNode
        {
            get
            {
                return server;
            }
        }

        /// <summary>
        /// The parameter name hides the field, so the worksheet that is probed is the one passed in
        /// and not this table.
        /// </summary>
        internal bool HasWorksheet(string name)
        {
            /* Synchronize */
            lock (lockObject)
            {
                OleDbConnection oleConnection = server.GetConnnection();

                using (oleConnection)
                {
                    OleDbCommand oleCommand;

                    oleConnection.Open();

                    oleCommand = oleConnection.CreateCommand();

                    using (oleCommand)
                    {
                        try
                        {
                            oleCommand.CommandText = "SELECT TOP 1 * FROM [" + name + "]";
                            // This is a probe. Any failure of the query, such as a missing
                            // worksheet, is caught and read as false, and the using blocks dispose
                            // the command and the connection on both paths.
                            oleCommand.ExecuteNonQuery();

                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds CREATE TABLE from the DataColumns of the schema, each turned into SQL by
        /// server.GetFieldSyntax and joined by commas. For example, columns A and B give "CREATE
        /// TABLE [name] (syntaxA,syntaxB)".
        /// </summary>
        internal void CreateWorksheet(DataTable schema, string worksheetName)
        {
            if (schema == null)
            {
                throw new ArgumentNullException();
            }

            OleDbConnection connection = server.GetConnnection(true);

            using (connection)
            {
                OleDbCommand oleCommand = connection.CreateCommand();

                using (oleCommand)
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Append("CREATE TABLE [");
                    builder.Append(worksheetName);
                    builder.Append("] (");

                    foreach (DataColumn column in schema.Columns)
                    {
                        builder.Append(server.GetFieldSyntax(column));
                        builder.Append(",");
                    }
                    /* Remove last "," character */
                    if (builder[builder.Length - 1] == ',')
                    {
                        // Only the trailing comma is cut. A schema with no columns leaves no
                        // comma, and the statement ends in "()".
                        builder = builder.Remove(builder.Length - 1, 1);
                    }
                    builder.Append(")");

                    // The connection is opened only after the statement text is complete, just
                    // before it runs.
                    connection.Open();
                    oleCommand.CommandText = builder.ToString();
                    oleCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the cached table only when cached is true and a previous read has succeeded;
        /// otherwise it reads fresh, which also refreshes the cache.
        /// </summary>
        public DataTable GetSchemaTable(bool cached)
        {
            if (!cached || cachedSchemaTable == null)
            {
                return GetSchemaTable();
            }
            else
            {
                return cachedSchemaTable;
            }
        }

        /// <summary>
        /// FillSchema on a one-row SELECT supplies the column names and types. The "Columns" schema
        /// collection, restricted by table name in the third of its four restriction slots, adds
        /// the details per column.
        /// </summary>
        public DataTable GetSchemaTable()
        {
            /* Synchronize */
            lock (lockObject)
            {
                OleDbConnection connection = server.GetConnnection();

                using (connection)
                {
                    connection.Open();

                    using (OleDbDataAdapter adapter = new OleDbDataAdapter())
                    {
                        using (OleDbCommand oleCommand = connection.CreateCommand())
                        {
                            oleCommand.CommandText = "SELECT TOP 1 * FROM [" + name + "]";
                            adapter.SelectCommand = oleCommand;
                            DataTable tempSchemaTable = new DataTable();
                            /* Provides the field name only, 
                             * need restrictions filter to get more, for example field length,..*/
                            adapter.FillSchema(tempSchemaTable, SchemaType.Source);

                            try
                            {
                                // In each row the code uses item 3 as the column name, item 10 as
                                // nullability, item 11 as the ADO type code, and items 15 and 16
                                // as length and scale.
                                DataTable definitions = connection.GetSchema("Columns", new string[4] { null, null, name, null });

                                foreach (DataRow column in definitions.Rows)
                                {
                                    // A column that already has a provider type is skipped. This
                                    // keeps the Add calls below from throwing on a duplicate key
                                    // if the collection lists a column twice.
                                    if (tempSchemaTable.Columns[column.ItemArray[3].ToString()].ExtendedProperties.Contains("::excelDbProviderType"))
                                        continue;

                                    tempSchemaTable.Columns[column.ItemArray[3].ToString()].AllowDBNull = Convert.ToBoolean(column.ItemArray[10].ToString());

                                    object length = column.ItemArray[15];
                                    object scale = column.ItemArray[16];

                                    // DBNull.ToString() is empty, so a column missing either
                                    // length or scale gets neither ::fieldLength nor ::fieldScale.
                                    if (!string.IsNullOrEmpty(length.ToString()) && !string.IsNullOrEmpty(scale.ToString()))
                                    {
                                        tempSchemaTable.Columns[column.ItemArray[3].ToString()].ExtendedProperties.Add("::fieldLength", Convert.ToInt32(length));
                                        tempSchemaTable.Columns[column.ItemArray[3].ToString()].ExtendedProperties.Add("::fieldScale", Convert.ToInt32(scale));
                                    }

                                    // Writer casts this value to OleDbType for each INSERT
                                    // parameter and falls back to VarChar when it is absent or
                                    // cannot be read.
                                    tempSchemaTable.Columns[column.ItemArray[3].ToString()].ExtendedProperties.Add("::excelDbProviderType", server.GetOleTypeFromAdo(Convert.ToInt32(column.ItemArray[11].ToString())));
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is logged through the server's module logger and
                                // rethrown, and the cache keeps its previous value.
                                this.server.Module.Logger.LogError("GetSchemaTable", ex);
                                throw ex;
                            }

                            // The cache is replaced only after every column has been processed
                            // without error.
                            cachedSchemaTable = tempSchemaTable;
                            return tempSchemaTable;
                        }

                    }
                }
            }        

        }

        /// <summary>
        /// Holds the last schema that GetSchemaTable read successfully; callers of
        /// GetSchemaTable(true) all receive this same instance.
        /// </summary>
        private DataTable cachedSchemaTable = null;

        /// <summary>
        /// Feeds the given schema table with data of this table.
        /// </summary>
        /// <param name="schemaTable">Empty schema table of this database table</param>
        /// <param name="filter">A filter object to select a subset of the avaiable data</param>
        /// <returns></returns>
        public SelectResult FillSchemaTableWithData(DataTable schemaTable, Filter filter)
        {
            // The rows of schemaTable are replaced by the page that the filter selects, and its
            // columns stay as they are.
            if (schemaTable == null || filter == null)
            {
                throw new ArgumentNullException();
            }

            schemaTable.Rows.Clear();

            OleDbConnection connection = server.GetConnnection();

            using (connection)
            {
                OleDbDataAdapter adapter = new OleDbDataAdapter();

                using (adapter)
                {
                    OleDbCommand command = connection.CreateCommand();

                    using (command)
                    {
                        string sql = "SELECT ";
                        /* Only select top N records if LIMIT is enabled */
                        if (filter.LimitEnabled)
                        {
                            // The query cannot skip rows, so it fetches Limit + Position rows and
                            // adapter.Fill skips Position of them. For example, Position 20 and
                            // Limit 10 give TOP 30, and rows 21 to 30 are kept.
                            ulong max = filter.Limit + filter.Position;
                            sql = sql + "TOP " + max.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                        }

                        sql = sql + "* FROM [" + name + "]";

                        /* Add order by clause only if a sort column is selected and a valid sort mode set */
                        if (filter.SortColumn != "" && filter.SortMode != Filter.SortingMode.None && schemaTable.Columns.Contains(filter.SortColumn))
                        {
                            // Sorting is added only when the sort column exists in schemaTable and
                            // a mode other than None is set; any mode other than Asc gives DESC.
                            sql += string.Format(" ORDER BY [{0}] {1}",
                                                            filter.SortColumn,
                                                            filter.SortMode == Filter.SortingMode.Asc ? "ASC" : "DESC");
                        }

                        command.CommandText = sql;

                        adapter.SelectCommand = command;

                        connection.Open();

                        DataSet selectResult = new DataSet();

                        if (filter.LimitEnabled == true)
                        {
                            adapter.Fill(selectResult, (int)(filter.Position), (int)(filter.Limit), name);
                        }
                        else
                        {
                            // A maxRecords of 0 tells Fill to take every row after the start
                            // position.
                            adapter.Fill(selectResult, (int)(filter.Position), 0, name);
                        }

                        schemaTable.Rows.Clear();
                        // Merge with MissingSchemaAction.Ignore drops result columns that
                        // schemaTable does not define.
                        schemaTable.Merge(selectResult.Tables[0], true, MissingSchemaAction.Ignore);

                        command.CommandText = "SELECT COUNT(*) FROM [" + name + "]";

                        // The total counts the whole table and ignores sorting and paging. It runs
                        // on the same open connection after the fill.
                        ulong? totalRecords = Convert.ToUInt64(command.ExecuteScalar());

                        connection.Close();

                        if (totalRecords == null)
                        {
                            totalRecords = 0;
                        }

                        // Reports the number of rows now in the page alongside the table's total
                        // row count.
                        return new SelectResult((ulong)schemaTable.Rows.Count, totalRecords.Value);
                    }
                }
            }
        }

        public string GetSelectAllQuery()
        {
            string sql = "SELECT * FROM [" + name + "]";
            return sql;
        }

        public BaseDataReceiver GetData(ReadOnlyCollection<string> columns)
        {            
            // Reading without a filter is a filtered read with a null filter.
            return GetFilteredData(columns, null);
        }

        public BaseWriter GetWriter(System.Collections.ObjectModel.ReadOnlyCollection<string> columns)
        {
            OleDbConnection connection = server.GetConnnection();
            // Writer opens this connection in its constructor and disposes it in Dispose, so the
            // caller must dispose the returned writer.
            return new Writer(connection, this, columns);
        }

        /// <summary>
        /// The statement runs under the lock, and AllRecordsDeleted is raised afterwards while the
        /// lock and the connection are still held. If ExecuteNonQuery throws, the event is not
        /// raised.
        /// </summary>
        public void DeleteAllRecords()
        {
            /* Synchronize */
            lock (lockObject)
            {
                OleDbConnection oleConnection = server.GetConnnection();

                using (oleConnection)
                {
                    oleConnection.Open();

                    using (OleDbCommand oleCommand = oleConnection.CreateCommand())
                    {
                        oleCommand.CommandText = "DELETE FROM [" + ToString() + "]";

                        oleCommand.ExecuteNonQuery();
                        if (AllRecordsDeleted != null)
                        {
                            AllRecordsDeleted(this, new EventArgs());
                        }
                    }
                }
            }
        }

        public bool SupportsExtendedDateTime
        {
            get { return false; }
        }

        /// <summary>
        /// The DataReceiver gets the server, this table, the chosen columns and the filter, which
        /// may be null.
        /// </summary>
        public BaseDataReceiver GetFilteredData(ReadOnlyCollection<string> columns, Filter filter)
        {
            return new DataReceiver(server, this, columns, filter);
        }

        /// <summary>
        /// Counts the rows that match filter.Where, which is placed into the statement as given
        /// when it is not empty.
        /// </summary>
        public SQLResult TestReceiverFilterSQL(Filter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException();
            }

            OleDbConnection connection = server.GetConnnection();
            using (connection)
            {
                connection.Open();

                using (OleDbCommand command = connection.CreateCommand())
                {
                    string sql = "SELECT ";
                    if (filter.LimitEnabled)
                    {
                        sql = sql + "TOP " + filter.Limit.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                    }

                    sql = sql + "COUNT(*) FROM [" + ToString() + "] ";
                    if (filter.Where != "")
                    {
                        sql = sql + "WHERE " + filter.Where + " ";
                    }

                    command.CommandText = sql;

                    ulong totalRows = Convert.ToUInt64(command.ExecuteScalar());
                    // With a limit, the count is capped at it: 250 matching rows and Limit 100
                    // report 100.
                    if (filter.LimitEnabled && totalRows > filter.Limit)
                    {
                        totalRows = filter.Limit;
                    }

                    return new SQLResult(totalRows, 0, 1, false);
                }
            }
        }

        /// <summary>
        /// Runs any statement and returns the first column of the first row; ExecuteScalar gives
        /// null when there is no row.
        /// </summary>
        public object RequestSQLValue(string sql)
        {
            OleDbConnection connection = server.GetConnnection();
            using (connection)
            {
                connection.Open();
                using (OleDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    object value = command.ExecuteScalar();
                    return value;
                }
            }
        }

        public event EventHandler AllRecordsDeleted;

        public SQLResult ExecuteSQL(DataTable schemaTable, string sql)
        {
            if (schemaTable == null || sql == null)
            {
                throw new ArgumentNullException();
            }

            // The old rows are cleared before execution, so a failing statement still leaves
            // schemaTable empty of rows.
            schemaTable.Rows.Clear();
            int affectedRows = 0;
            int rows = 0;
            OleDbConnection connection = server.GetConnnection();

            using (connection)
            {
                connection.Open();
                using (OleDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;

                    // The statement is run once: rows it returns are loaded into schemaTable,
                    // other statements report their affected row count (-1 counts as none).
                    using (OleDbDataReader reader = command.ExecuteReader())
                    {
                        if (reader.FieldCount == 0)
                        {
                            affectedRows = Math.Max(reader.RecordsAffected, 0);
                        }
                        else
                        {
                            // Load creates the result's columns in the emptied schemaTable.
                            schemaTable.Load(reader);
                            rows = schemaTable.Rows.Count;
                        }
                    }
                }
            }

            // The last flag is true only when rows were returned. For example, an UPDATE that
            // touches 3 rows gives 0 rows, 3 affected and false.
            return new SQLResult((ulong)rows, (ulong)affectedRows, 1, (schemaTable.Rows.Count > 0));
        }
    }
}
