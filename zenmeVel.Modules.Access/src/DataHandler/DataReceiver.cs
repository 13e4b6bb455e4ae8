using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Data;
using System.Data.OleDb;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using System.Collections.ObjectModel;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.Modules.Access.Nodes;
using zenmeVel.Modules.Access.Properties;

namespace zenmeVel.Modules.Access.DataHandler
{
    /// <summary>
    /// A data receiving (select) process.
    /// </summary>
    public class DataReceiver : BaseDataReceiver
    {
        #region Private members
        /// <summary>
        /// The number of rows that will be selected from the database.
        /// </summary>
        protected Nullable<Int64> rowCount = null;
        /// <summary>
        /// The connection used for the data retrieval.
        /// </summary>
        internal OleDbConnection connection;
        /// <summary>
        /// The table to select from.
        /// </summary>
        protected DataObject table;
        /// <summary>
        /// The server node.
        /// </summary>
        protected Server server;
        /// <summary>
        /// The filter to use.
        /// </summary>
        protected Filter filter;
        #endregion

        /// <summary>
        /// Occurs when the asynchronous select data operation completes, is cancelled, or an exception occurres.
        /// </summary>
        private AsyncCompletedEventHandler m_GetDataCompleted;
        /// <summary>
        /// Occurs when the asynchronous select data operation completes, is cancelled, or an exception occurres.
        /// </summary>
        public override event AsyncCompletedEventHandler GetDataCompleted
        {
            add { m_GetDataCompleted = (AsyncCompletedEventHandler)Delegate.Combine(m_GetDataCompleted, value); }
            remove { m_GetDataCompleted = (AsyncCompletedEventHandler)Delegate.Remove(m_GetDataCompleted, value); }
        }

        /// <summary>
        /// Keeps track of outstanding AsyncOperation objects.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();

        #region Internal get data methods

        #region Object caching fields/properties

        /// <summary>
        /// Keeps the selected data in the internal cache.
        /// </summary>
        private Queue<object[]> cache = new Queue<object[]>();
        /// <summary>
        /// Reference to the selected columns.
        /// </summary>
        private ReadOnlyCollection<String> columns;
        /// <summary>
        /// Indicates if the process is actually working or not.
        /// </summary>
        protected bool working = false;
        /// <summary>
        /// The size of the small cache block.
        /// </summary>
        private readonly int smallCacheSize = 100;
        #endregion

        #region Synchronization objects

        private Object workingLock = new Object();
        private Object lockObject = new Object();
        private Object cacheLocker = new Object();
        private Object rowCountLock = new Object();
        #endregion

        /// <summary>
        /// Retrieving data from the database and storing it in the internal cache. This method does not perform the actual selection, but calls the sub methods necessary to accomplish its goal.
        /// </summary>
        /// <exception cref="System.Data.OleDb.OleDbException">Any exception that occurs when pulling data from the source is rethrown.</exception>
        /// <returns>true if succeeded</returns>
        private bool GetData()
        {
            // Runs of GetData are serialised so two selections never share the connection or
            // interleave their rows in the cache.
            lock (this.lockObject)
            {
                #region Check if there are any columns to retrieve
                // With no columns no SELECT list can be built, so nothing is queried.
                if (columns.Count == 0)
                {
                    lock (this.workingLock)
                    {
                        this.working = false;
                    }
                    return true;
                }
                #endregion

                #region Clear the cache
                lock (this.cacheLocker)
                {
                    cache.Clear();
                }
                #endregion
                #region Build the WHERE/ORDER BY/LIMIT parts
                String where = "";
                String orderBy = "";
                String limit = "";
                #region Get the current filter
                if (filter != null)
                {
                    // The field is replaced by a copy, so the limit changes below do not alter the
                    // Filter object given to the constructor.
                    filter = (ModuleInterface.Classes.Support.Filter)filter.Clone();
                }
                else
                {
                    filter = new ModuleInterface.Classes.Support.Filter();
                }
                #endregion
                #region Set the limit to the MaxCopiedRecords if there isn't a filter set, else set it to the min of the MaxCopiedRecords and the filter limit
                // A row limit is always applied. A filter limit of 500 with MaxCopiedRecords 200
                // gives TOP 200, and a filter without a limit also gives TOP 200.
                if (filter.LimitEnabled)
                {
                    filter.Limit = (UInt64)Math.Min((int)filter.Limit, this.server.Module.MaxCopiedRecords);
                }
                else
                {
                    filter.LimitEnabled = true;
                    filter.Limit = (UInt64)this.server.Module.MaxCopiedRecords;
                }
                #endregion
                if (filter != null)
                {
                    if (filter.Where != "") where = " WHERE " + filter.Where;

                    if (filter.OrderBy != "") orderBy = " ORDER BY " + filter.OrderBy;

                    if (filter.LimitEnabled) limit = " TOP " + filter.Limit.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                #endregion
                #region Finalize the SQL code

                // This builds, for example, SELECT TOP 200 [Id], [Name] FROM [Customers] WHERE ...
                // ORDER BY ... The Substring drops the comma after the last column.
                String sql = "SELECT" + limit;
                foreach (String column in columns)
                {
                    sql += " [" + column + "],";
                }
                sql = sql.Substring(0, sql.Length - 1);
                sql += " FROM [" + this.table.TableName + "]" + where + orderBy;
                #endregion
                #region Connecting to the database and fill the cache
                try
                {
                    this.connection.Open();
                    #region Create the command object
                    using (OleDbCommand command = this.connection.CreateCommand())
                    #endregion
                    {
                        #region Count the number of rows
                        // TOP does not cap the single row returned by COUNT(*), so the count is
                        // clamped to the limit afterwards. 1000 matching rows with a limit of 200
                        // give a RowCount of 200.
                        command.CommandText = "SELECT" + limit + " COUNT(*) FROM [" + this.table.TableName + "]" + where;
                        lock (this.rowCountLock)
                        {
                            this.rowCount = Convert.ToInt32(command.ExecuteScalar());
                            if (filter != null && filter.LimitEnabled && this.rowCount > (Int64)filter.Limit) this.rowCount = (Int64)filter.Limit;
                        }
                        #endregion
                        #region Select the actual data
                        command.CommandText = sql;
                        OleDbDataReader reader = command.ExecuteReader();
                        Object[] cacheArray = new Object[this.smallCacheSize];
                        Boolean read = true;
                        // Rows are read in batches of 10, 20, and so on up to smallCacheSize, then
                        // 100 each. The first rows reach consumers early, and the cache lock is
                        // taken once per batch rather than once per row.
                        int initialsmallCachePointer = 10;
                        while (read)
                        {
                            int smallCachePointer = 0;
                            for (int n = 0; n < initialsmallCachePointer; n++)
                            {
                                read = reader.Read();
                                if (!read) break;
                                Object[] values = new Object[columns.Count];
                                reader.GetValues(values);
                                cacheArray[n] = values;
                                smallCachePointer++;
                            }
                            if (initialsmallCachePointer < this.smallCacheSize) initialsmallCachePointer += 10;
                            // Only the rows filled in this batch are enqueued; the last batch is
                            // usually partial.
                            lock (this.cacheLocker)
                            {
                                for (int n = 0; n < smallCachePointer; n++)
                                {
                                    cache.Enqueue((Object[])cacheArray[n]);
                                }
                            }
                            // A cancelled run stops reading.
                            lock (this.workingLock)
                            {
                                if (!this.working) read = false;
                            }
                        }
                        #endregion
                    }
                }
                finally
                {
                    this.connection.Close();
                    // working is cleared only after all rows are queued. This is how RequestData
                    // tells the end of data apart from a slow read.
                    lock (this.workingLock)
                    {
                        this.working = false;
                    }
                }
                return true;
                #endregion
            }
        }
        #region Caller

        private void GetDataCaller(AsyncOperation asyncOp)
        {
            Exception exception = null;
            Boolean cancelled = false;
            try
            {
                // GetData returns true when it finishes, so a normal run reports Cancelled as
                // false. After an exception the local stays false, and the event carries the
                // exception with Cancelled set.
                cancelled = this.GetData();
            }
            catch (Exception e)
            {
                exception = e;
                lock (this.workingLock)
                {
                    this.working = false;
                }
            }

            CompletionGetData(new AsyncCompletedEventArgs(exception, !cancelled, asyncOp));
        }
        /// <summary>
        /// Removes the task from the list and raises the Completed event.
        /// </summary>
        /// <param name="state">AsyncCompletedEventArgs identifying the calling task</param>
        private void CompletionGetData(object state)
        {
            AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;
            lock (this.userStateToLifetimeGetData.SyncRoot)
            {
                // Removing the entry frees the task id for reuse in GetDataAsync.
                this.userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);
            }
            try
            {
                // The completion is posted to the synchronization context captured when the
                // operation was created, so handlers run there rather than on the worker thread. A
                // failure is logged because nothing on this thread could catch it.
                asyncOp.PostOperationCompleted(new SendOrPostCallback(GetDataCompletedCaller), e);
            }
            catch (Exception ex)
            {
                this.server.Module.Logger.LogFatal(Resources.CannotPostCompletedEvent, ex);
            }
        }
        /// <summary>
        /// Raises the Completed event.
        /// </summary>
        /// <param name="state">AsyncCompletedEventArgs</param>
        private void GetDataCompletedCaller(object state)
        {
            if (!(state is AsyncCompletedEventArgs))
                throw new ArgumentNullException();

            AsyncCompletedEventArgs e = (AsyncCompletedEventArgs)state;

            OnGetDataCompleted(e);
        }
        /// <summary>
        /// Raises the Completed event.
        /// </summary>
        /// <param name="e">Arguments of the event being raised</param>
        protected void OnGetDataCompleted(AsyncCompletedEventArgs e)
        {
            if (this.m_GetDataCompleted != null)
            {
                this.m_GetDataCompleted(this, e);
            }
        }
        #endregion

        #endregion

        #region Methods overloaded from BaseDataReceiver

        /// <summary>
        /// Constructor. Initialize the new instance of the class; stores all the important data and creates the connection needed for the data retrieval.
        /// </summary>
        /// <param name="server">The server node</param>
        /// <param name="table">The table to select from</param>
        /// <param name="columns">The columns that will be retrieved</param>
        /// <param name="filter">Filter to use</param>
        internal DataReceiver(Server server, DataObject table, ReadOnlyCollection<String> columns, Filter filter)
            : base()
        {
            if (server == null || columns == null || table == null) throw new ArgumentNullException();

            // filter may be null. GetData then uses a new Filter that carries only the
            // MaxCopiedRecords limit.
            this.connection = server.GetConnnection();
            this.server = server;
            this.table = table;
            this.columns = columns;
            this.filter = filter;
        }

        /// <summary>
        /// #Destructor. Disposes the class, the same way as BaseDataReceiver.Dispose(); only this overloaded one is used when the garbage collector collects the class.
        /// </summary>
        ~DataReceiver()
        {
            this.Dispose();
        }

        /// <summary>
        /// Gets the number of data, the current receiver process will select from the database. This property is read only.
        /// </summary>
        public override Int64 RowCount
        {
            get
            {
                lock (this.rowCountLock)
                {
                    // Reads 0 until the count query of the current run has completed.
                    if (this.rowCount == null) return 0;
                    else return (Int64)this.rowCount;
                }
            }
        }

        public override void CancelGetData(Object taskId)
        {
            // Clearing working makes RequestData return null as soon as the cache is empty.
            lock (workingLock)
                if (working == true)
                    working = false;
        }

        public override Nullable<ulong> CacheStatus
        {
            get
            {
                // Null means no selection is running. Otherwise the value is the number of rows
                // queued and not yet requested.
                Nullable<UInt64> res = null;

                Monitor.Enter(workingLock);
                Monitor.Enter(cacheLocker);
                if (working)
                {
                    res = (UInt64)cache.Count;
                }
                Monitor.Exit(cacheLocker);
                Monitor.Exit(workingLock);

                return res;
            }
        }

        public override System.Object[] RequestData()
        {
            // Both locks are released around Sleep(0) so the reading thread can enqueue rows while
            // this call waits.
            Monitor.Enter(workingLock);
            Monitor.Enter(cacheLocker);
            while (working == true && cache.Count == 0)
            {
                Monitor.Exit(workingLock);
                Monitor.Exit(cacheLocker);
                System.Threading.Thread.Sleep(0);
                Monitor.Enter(workingLock);
                Monitor.Enter(cacheLocker);
            }
            Monitor.Exit(cacheLocker);
            Monitor.Exit(workingLock);
            lock (this.workingLock)
            {
                lock (cacheLocker)
                {
                    // Null is the end-of-data signal: nothing is running and nothing is left in
                    // the cache.
                    if (this.working == false && this.cache.Count == 0)
                        return null;
                    return cache.Dequeue();
                }
            }
        }

        public override void GetDataAsync(Object taskId)
        {
            #region Check for uniqueness of taskId
            // A task id may not be reused while its operation is still outstanding.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (this.userStateToLifetimeGetData.SyncRoot)
            {
                if (this.userStateToLifetimeGetData.Contains(taskId)) throw new ArgumentException("Task ID parameter must be unique", "taskId");

                this.userStateToLifetimeGetData[taskId] = asyncOp;
            }
            #endregion

            // working is set before the thread starts. A RequestData call made right after this
            // returns therefore waits for rows instead of returning null.
            lock (this.workingLock)
            {
                this.working = true;
            }

            ThreadStart threadStart = new ThreadStart(() => GetDataCaller(asyncOp));
            Thread thread = new Thread(threadStart);
            thread.Name = this.GetType().AssemblyQualifiedName + ": GetDataAsync";
            thread.Start();
            // The thread is registered with CancelGetData so the thread manager can request
            // cancellation for this task id.
            ThreadManager.GetThreadManager().Add(thread, new ThreadManager.ThreadCancelMethodPair.CancelDelegate(this.CancelGetData), asyncOp.UserSuppliedState);
        }

        public override void Dispose()
        {
        }
        #endregion
    }
}
