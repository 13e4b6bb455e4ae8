using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.OleDb;
using System.Diagnostics;
using System.Threading;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.Modules.Excel.Nodes;
using zenmeVel.Modules.Excel.Properties;

namespace zenmeVel.Modules.Excel.DataHandler
{
    /// <summary>
    /// Receives data from an Excel file.
    /// </summary>
    public class DataReceiver : BaseDataReceiver
    {
        #region Constructors

        /// <summary>
        /// Create a new instance of <see cref="DataReceiver"/>.
        /// </summary>
        /// <param name="server">Server containing the table to get data from.</param>
        /// <param name="table">Table to get data from.</param>
        /// <param name="columns">Columns to get data from.</param>
        /// <param name="filter">Filter to apply.</param>
        internal DataReceiver(Server server, Table table, ReadOnlyCollection<string> columns, Filter filter)
        {
            // Rows are read on a separate thread into a queue that RequestData drains. filter may
            // be null, in which case GetData uses an empty Filter. The connection is created here
            // but opened only inside GetData.
            if (server == null || columns == null || table == null)
                throw new ArgumentNullException();

            this.table = table;
            this.columns = columns;
            this.filter = filter;
            this.server = server;
            connection = server.GetConnnection();
        }

        /// <summary>
        /// Finalizer for <see cref="DataReceiver"/>.
        /// </summary>
        ~DataReceiver()
        {
            Dispose();
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Placeholder variable for rowCount when first requested.
        /// </summary>
        protected long? rowCount;
        /// <summary>
        /// Rate at which data should be cached.
        /// </summary>
        private readonly int smallCacheSize = 100;
        /// <summary>
        /// A collection linking a background operation to a task ID.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();

        /// <summary>
        /// A queue to hold data for the consumer ready to recieve it.
        /// </summary>
        private Queue<object[]> cache = new Queue<object[]>();

        /// <summary>
        /// Lock object for the working variable.
        /// </summary>
        private object workingLock = new object();
        /// <summary>
        /// Lock object for the GetData method.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Lock object for the cache variable.
        /// </summary>
        private object cacheLocker = new object();
        /// <summary>
        /// Lock object for the RowCount variable.
        /// </summary>
        private object rowCountLock = new object();

        /// <summary>
        /// Table to get data from.
        /// </summary>
        protected Table table;
        /// <summary>
        /// Conditions to aply to the requst.
        /// </summary>
        protected Filter filter;
        /// <summary>
        /// Server to get data from.
        /// </summary>
        protected Server server;
        /// <summary>
        /// Columns to get data from.
        /// </summary>
        private ReadOnlyCollection<string> columns;
        /// <summary>
        /// Connection for reading data from the Excel file.
        /// </summary>
        internal OleDbConnection connection;
        /// <summary>
        /// True if working, false if done.
        /// </summary>
        protected bool working;

        #endregion

        #region Get Data

        /// <summary>
        /// Runs the apropriate SELECT query using the defined filter-conditions on the database.
        /// All data are generated and sent to their consumer.
        /// </summary>
        /// <exception cref="System.OperationCanceledException"></exception>
        private bool GetData()
        {
            // lockObject keeps two runs of GetData on this receiver from overlapping, since they
            // would share the connection and the queue.
            lock (lockObject)
            {
                if (columns.Count == 0)
                {
                    lock (workingLock)
                    {
                        working = false;
                    }
                    return true;
                }

                // Rows left from an earlier run are discarded before new ones are queued.
                lock (cacheLocker)
                {
                    cache.Clear();
                }

                string where = "";
                string orderBy = "";
                string top = "";

                // Works on a copy, so clamping the limit below never alters the caller's Filter.
                if (filter != null)
                    filter = (Filter)filter.Clone();
                else
                    filter = new Filter();

                // From here on the limit is always enabled and never exceeds the module's
                // MaxCopiedRecords. With a maximum of 100, a limit of 500 becomes 100, and so does
                // an unset limit.
                if (filter.LimitEnabled)
                {
                    filter.Limit = (ulong)Math.Min((int)filter.Limit, ((zenmeVel.ModuleInterface.Classes.Server.BaseServer)server).Module.MaxCopiedRecords);
                }
                else
                {
                    filter.LimitEnabled = true;
                    filter.Limit = (ulong)((zenmeVel.ModuleInterface.Classes.Server.BaseServer)server).Module.MaxCopiedRecords;
                }

                if (filter != null)
                {
                    if (filter.Where != "")
                        where = " WHERE " + filter.Where;
                    if (filter.OrderBy != "")
                        orderBy = " ORDER BY " + filter.OrderBy;
                    // Because the limit was forced on above, TOP is always part of both queries.
                    if (filter.LimitEnabled)
                        top = " TOP " + filter.Limit.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // A closing bracket is doubled so a name stays inside its brackets; a column named
                // a]b becomes [a]]b].
                string tableName = table.ToString().Replace("]", "]]");
                string sqlQuery = "SELECT" + top;
                foreach (string column in columns)
                    sqlQuery += " [" + column.Replace("]", "]]") + "],";
                // Drops the trailing comma. Columns A and B, a limit of 100 and table T give
                // SELECT TOP 100 [A], [B] FROM [T], followed by any WHERE and ORDER BY.
                sqlQuery = sqlQuery.Substring(0, sqlQuery.Length - 1) + " FROM [" + tableName + "]" + where + orderBy;

                try
                {
                    connection.Open();
                    using (OleDbCommand cmd = connection.CreateCommand())
                    {
                        // TOP does not cap the single COUNT(*) result, so the count is clamped to
                        // the limit next. 250 matching rows with a limit of 100 report 100.
                        cmd.CommandText = "SELECT" + top + " COUNT(*) FROM [" + tableName + "]" + where;
                        // RowCount reads under the same lock, so it sees either 0 or the clamped
                        // count, never the raw one.
                        lock (rowCountLock)
                        {
                            rowCount = (long)Convert.ToInt32(cmd.ExecuteScalar());
                            if (filter != null && filter.LimitEnabled && rowCount > (long)filter.Limit)
                                rowCount = (long)filter.Limit;
                            Debug.Print("Rowcount = " + RowCount.ToString());
                        }
                        cmd.CommandText = sqlQuery;
                        OleDbDataReader dataReader = cmd.ExecuteReader();

                        // Holds one batch. Its length of 100 equals the largest batch size, so
                        // index j never passes its end.
                        object[] cacheData = new object[smallCacheSize];

                        bool tableToRead = true;
                        // Batches grow by 10 each pass (10, 20, up to 100), so the first rows
                        // reach the queue after 10 reads rather than 100.
                        int cacheSize = 10;

                        while (tableToRead)
                        {
                            int cacheDataSize = 0;
                            for (int j = 0; j < cacheSize; j++)
                            {
                                tableToRead = dataReader.Read();
                                if (tableToRead == false)
                                    break;

                                object[] data = new object[columns.Count];
                                dataReader.GetValues(data);

                                cacheData[j] = data;
                                cacheDataSize += 1;
                            }

                            if (cacheSize < smallCacheSize)
                                cacheSize += 10;

                            // Rows are enqueued only once a whole batch is read. This keeps
                            // cacheLocker free while the reader waits on the file, so RequestData
                            // can dequeue meanwhile.
                            lock (cacheLocker)
                            {
                                for (int i = 0; i < cacheDataSize; i++)
                                    cache.Enqueue((object[])cacheData[i]);
                            }
                            // A cancelled run stops reading.
                            lock (workingLock)
                            {
                                if (!working)
                                    tableToRead = false;
                            }
                        }
                    }
                }
                finally
                {
                    // Closed on success and failure alike, so the next run can open the connection
                    // again.
                    connection.Close();
                }

                // working turns false only after every row is queued. RequestData then returns
                // null once the queue is empty.
                lock (workingLock)
                {
                    working = false;
                }

                return true;
            }
        }

        #endregion

        #region DataHandler Members

        /// <summary>
        /// Gets the amount of rows in the results.
        /// </summary>
        /// <value>Number of rows.</value>
        public override long RowCount
        {
            get
            {
                lock (rowCountLock)
                {
                    // Stays 0 until the count query of a run has finished.
                    if (rowCount == null)
                    {
                        return 0;
                    }
                    else
                        return rowCount.Value;
                }
            }
        }

        /// <summary>
        /// Cancels the processing of the data.
        /// </summary>
        /// <param name="taskId">Task ID to cancel.</param>
        public override void CancelGetData(object taskId)
        {
            lock (workingLock)
            {
                if (working)
                    working = false;
            }
        }

        /// <summary>
        /// Returns the amount of rows currently cached for the destination.
        /// If DataHandler can't return an exact count, it should return a maximum-value.
        /// If working is false, none should be returned.
        /// </summary>
        /// <value>Ammount of cached rows.</value>
        public override ulong? CacheStatus
        {
            get
            {
                // Null whenever no run is in progress, even if rows are still queued.
                ulong? retVal = null;
                lock (workingLock)
                {
                    lock (cacheLocker)
                    {
                        if (working)
                            retVal = (ulong)cache.Count;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets a row of data from the sever.
        /// </summary>
        /// <returns>Gives out a new row. If no row is available and working returns null.</returns>
        /// <exception cref="InvalidOperationException">GetDataAsync() hasn't been called yet.</exception>
        public override object[] RequestData()
        {
            lock (workingLock)
            {
                lock (cacheLocker)
                {
                    // Waits while the reader runs and the queue is empty. Both locks are released
                    // around Thread.Sleep(0) so the reader thread can take cacheLocker to enqueue
                    // and workingLock to clear the flag. Holding them would stall it.
                    while (working && cache.Count == 0)
                    {
                        Monitor.Exit(workingLock);
                        Monitor.Exit(cacheLocker);
                        Thread.Sleep(0);
                        Monitor.Enter(workingLock);
                        Monitor.Enter(cacheLocker);
                    }
                }
            }

            lock (workingLock)
            {
                lock (cacheLocker)
                {
                    // Null means the run has ended and every row has been handed out.
                    if (!working && cache.Count == 0)
                        return null;
                }
                lock (cacheLocker)
                {
                    return cache.Dequeue();
                }
            }
        }

        /// <summary>
        /// Called when the process of sending data has completed.
        /// </summary>
        public override event AsyncCompletedEventHandler GetDataCompleted;

        /// <summary>
        /// Starts a process of querying all data to cache and sends it to a consumer.
        /// This method starts asynchronous.
        /// Always cleanup all used resources by calling the Dispose-method.
        /// </summary>
        /// <param name="taskId">Unique identifier to this task.</param>
        /// <exception cref="ArgumentException">taskId parameter must be unique</exception>
        public override void GetDataAsync(object taskId)
        {
            // The operation captures the caller's synchronization context, so the completion event
            // is raised there, for example on the UI thread.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            lock (userStateToLifetimeGetData.SyncRoot)
            {
                // An id stays registered until its run completes, so reusing the id of a running
                // task throws.
                if (userStateToLifetimeGetData.Contains(taskId))
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");

                userStateToLifetimeGetData[taskId] = asyncOp;
            }

            // Set before the thread starts, so a RequestData call made right after this method
            // waits for rows instead of returning null.
            lock (workingLock)
            {
                working = true;
            }

            ThreadStart getThreadStart = delegate {
                GetDataCaller(asyncOp);
            };

            Thread getThread = new Thread(getThreadStart);
            getThread.Name = this.GetType().AssemblyQualifiedName + ": GetDataAsync";

            getThread.Start();

            // Registers the thread so the thread manager can call CancelGetData with this task's
            // id.
            ThreadManager.GetThreadManager().Add(getThread, new ThreadManager.ThreadCancelMethodPair.CancelDelegate(this.CancelGetData), asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// This method runs on the thread supplied and
        /// runs <see cref="GetData" /> while reporting success or failure of it.
        /// </summary>
        /// <param name="asyncOp">Asyncronous operation to run on.</param>
        private void GetDataCaller(AsyncOperation asyncOp)
        {
            Exception e = null;
            bool hasData = false;
            // Run the query.
            try
            {
                // GetData only returns true or throws, so the completion is never flagged as
                // cancelled and a failure arrives in Error.
                hasData = GetData();
            }
            catch (Exception ex)
            {
                e = ex;
                // Clears the flag on failure, so a waiting RequestData stops waiting and returns
                // null once the queue is empty.
                lock (workingLock)
                {
                    working = false;
                }
            }
            // Finish the asynchronous operations.
            CompletionGetData(new AsyncCompletedEventArgs(e, !hasData, asyncOp));
        }

        /// <summary>
        /// Signals to the end-user that the processing is now complete and
        /// it removes the task from the 'userStateToLifetimeGetData' collection.
        /// </summary>
        /// <param name="state"><see cref="AsyncCompletedEventArgs">Event-args</see> containing additional info.</param>
        /// <exception cref="ArgumentNullException">State can't be null</exception>
        private void CompletionGetData(object state)
        {
            // Get the unique identifier for this asynchronous operation.
            AsyncOperation asyncOp = ((AsyncCompletedEventArgs)state).UserState as AsyncOperation;

            lock (userStateToLifetimeGetData.SyncRoot)
            {
                // Removed before posting, so the id can be reused from within a GetDataCompleted
                // handler.
                userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);
            }

            // A failure to post is logged as fatal rather than thrown on the worker thread.
            try
            {
                // End the task. The asyncOp object is responsible 
                // for marshaling the call.
                asyncOp.PostOperationCompleted(new SendOrPostCallback(GetDataCompletedCaller), state);
            }
            catch (Exception ex)
            {
                ((zenmeVel.ModuleInterface.Classes.Server.BaseServer)server).Module.Logger.LogFatal(Resources.CannotPostCompletedEvent, ex);
            }
        }

        /// <summary>
        /// A wrapper method that ensures forward compatibility.
        /// </summary>
        /// <param name="state">The args to sent with the eventhandler.</param>
        /// <exception cref="ArgumentNullException"/>
        private void GetDataCompletedCaller(object state)
        {
            // Guards the cast below; any other state throws.
            if (!(state is AsyncCompletedEventArgs))
                throw new ArgumentNullException();

            OnGetDataCompleted((AsyncCompletedEventArgs)state);
        }

        /// <summary>
        /// Raises the <see cref="GetDataCompleted" /> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnGetDataCompleted(AsyncCompletedEventArgs e)
        {
            if (GetDataCompleted != null)
                GetDataCompleted(this, e);
        }

        /// <summary>
        /// Cleans up all resources that is being used.
        /// </summary>
        public override void Dispose()
        {
            // Only the connection is released; rows still queued stay in memory.
            if (connection != null)
                connection.Dispose();
        }

        #endregion
    }
}
