/*
 * Streams chosen columns of a CSV file from a background thread to a consumer through a shared
 * queue. GetDataAsync sets working and starts a thread that runs GetData. GetData reads the file
 * once to count records for RowCount, then again to enqueue one object array per record, pausing
 * when the queue grows large. The consumer calls RequestData until it returns null, which happens
 * once working is false and the queue is empty; CancelGetData or an exception clears working
 * early. When the thread ends, its result is posted through the task's AsyncOperation and raised
 * as GetDataCompleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.Modules.CSV.Nodes;
using zenmeVel.Modules.CSV.Properties;
using LumenWorks.Framework.IO.Csv;

namespace zenmeVel.Modules.CSV.DataHandler
{
    public class DataReceiver : zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler.BaseDataReceiver
    {
        private AsyncCompletedEventHandler getDataCompleted;
        private Server server;
        private Table table;
        private ReadOnlyCollection<string> columns;
        /// <summary>
        /// True while the producer may still add records. It is guarded by workingLock, and
        /// RequestData and CacheStatus read it to tell "wait for more" from "finished".
        /// </summary>
        protected bool working;

        /// <summary>
        /// Caps the number of records read per batch and sets the size of the reused batch array.
        /// </summary>
        private readonly int smallCacheSize = 100;
        /// <summary>
        /// Together with startCaching this forms a hysteresis: once more than endCaching records
        /// are waiting, the producer sleeps until the queue drops to startCaching or below.
        /// </summary>
        private readonly ulong endCaching = 20000;
        private readonly ulong startCaching = 10000;

        /// <summary>
        /// Maps each running task ID to its AsyncOperation, so a duplicate ID is rejected until
        /// completion removes the entry.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();
        private Queue<object[]> cache = new Queue<object[]>();

        /// <summary>
        /// Where two of these locks are nested, workingLock is always taken before cacheLocker.
        /// lockObject makes whole GetData runs on one instance take turns.
        /// </summary>
        private object workingLock = new object();
        private object lockObject = new object();
        private object cacheLocker = new object();
        private object rowCountLock = new object();

        /// <summary>
        /// Stays null until the counting pass finishes; RowCount reports 0 in the meantime.
        /// </summary>
        protected long? rowCount = null;

        internal DataReceiver(Server server, Table table, ReadOnlyCollection<string> columns)
        {
            if (server == null || table == null || columns == null)
                throw new ArgumentNullException();

            this.server = server;
            this.table = table;
            this.columns = columns;
        }

        private bool GetData()
        {
            lock (this.lockObject)
            {
                // With no columns requested, nothing is read: working is cleared so RequestData
                // returns null at once, and rowCount stays null.
                if (this.columns.Count == 0) 
                {
                    lock (this.workingLock)
                    {
                        this.working = false;
                    }
                    return true;
                }

                // Clear the cache on start
                lock (cacheLocker)
                {
                    cache.Clear();
                }

                // Get all the indices of the columns we need to select the proper lines
                List<int> fieldIndices = new List<int>();
                // Get the table schema to look up the column positions
                DataTable schemaTable = this.table.GetSchemaTable();

                // Maps each requested column to its schema position, in request order; for
                // example, columns [b, a] against schema columns [a, b, c] give [1, 0]. A missing
                // name, or a name that appears twice in the schema, makes the counts differ and
                // throws.
                for (int i = 0; i < columns.Count; i++)
                {
                    for (int j = 0; j < schemaTable.Columns.Count; j++)
                    {
                        if (schemaTable.Columns[j].ColumnName == columns[i])
                            fieldIndices.Add(j);
                    }
                }

                if (fieldIndices.Count != columns.Count)
                {
                    throw new Exception(Resources.HeaderMatchError);
                }

                // The total is counted first, so RowCount gives the copy its number of records.
                using (CsvReader counter = new CsvReader(new System.IO.StreamReader(this.server.DataFile, this.server.GetEncoding()), this.server.FirstLineHeader, this.server.Delimiter, this.server.QuoteCharacter, this.server.QuoteEscapeCharacter, this.server.CommentCharacter, this.server.TrimSpaces, (int)this.server.MaxLineLength))
                {
                    // This first full pass over the file only counts records, so RowCount is known
                    // before the second pass starts enqueuing.
                    long count = 0;
                    while (counter.ReadNextRecord()) count++;
                    lock (this.rowCountLock)
                    {
                        this.rowCount = count;
                    }
                }

                using (CsvReader csv = new CsvReader(new System.IO.StreamReader(this.server.DataFile, this.server.GetEncoding()), this.server.FirstLineHeader, this.server.Delimiter, this.server.QuoteCharacter, this.server.QuoteEscapeCharacter, this.server.CommentCharacter, this.server.TrimSpaces, (int)this.server.MaxLineLength))
                {
                    // Short records yield null for their absent fields instead of an error.
                    csv.MissingFieldAction = MissingFieldAction.ReplaceByNull;
                    // a lot of data is read into the buffer as soon as it is requested (too much!), so lets start with smaller values
                    // and increase with each iteration
                    int readDataWhenCacheSizeIs = 10;
                    bool recordsAvailable = true;

                    // Reused for every batch. Each slot receives a new column array, so rows
                    // already queued are not overwritten by later batches.
                    object[] values = new object[this.smallCacheSize];

                    int smallCounter = 0;

                    // Here i counts batches. The loop ends when the file runs out, when
                    // CancelGetData clears working, or when i reaches MaxCopiedRecords.
                    for (int i = 0; recordsAvailable && i < this.server.Module.MaxCopiedRecords; i++)
                    {
                        lock (this.workingLock)
                        {
                            if (!this.working)
                                break;
                        }

                        // Counts the records actually read in this batch; the last batch can be
                        // shorter than readDataWhenCacheSizeIs.
                        int smallCacheIndex = 0;
                        for (int j = 0; j < readDataWhenCacheSizeIs; j++)
                        {
                            recordsAvailable = csv.ReadNextRecord();
                            if (!recordsAvailable)
                                break;

                            object[] columnArray = new object[this.columns.Count];
                            for (int k = 0; k < this.columns.Count; k++)
                            {
                                columnArray[k] = csv[fieldIndices[k]];
                            }

                            values[j] = columnArray;
                            smallCacheIndex++;
                        }
                        // Batch size grows 10, 20, and so on up to 100, so the tenth batch and
                        // every later one read 100 records.
                        if (readDataWhenCacheSizeIs < this.smallCacheSize)
                            readDataWhenCacheSizeIs += 10;

                        // makes this copy a bit faster since the check is not done so often
                        if (smallCounter >= 100)
                        {
                            // This runs only on every 101st batch. CacheStatus is null once
                            // working is false, and a lifted comparison with null is false, so a
                            // cancelled run neither enters nor stays in this sleep.
                            if (CacheStatus > endCaching)
                            {
                                // Pause so that the data handler has more time to process the data
                                while (CacheStatus > startCaching)
                                    Thread.Sleep(55);
                            }
                            smallCounter = 0;
                        }
                        else
                            smallCounter++;

                        // Rows are published only after the whole batch is read; consumers still
                        // receive them in file order.
                        lock (cacheLocker)
                        {
                            for (int j = 0; j < smallCacheIndex; j++)
                            {
                                cache.Enqueue((object[])values[j]);
                            }
                        }
                    }
                }


                lock (this.workingLock)
                {
                    this.working = false;
                }

                return true;
            }
        }

        public override long RowCount
        {
            get
            {
                lock (this.rowCountLock)
                {
                    return (this.rowCount != null) ? this.rowCount.Value : 0;
                }
            }
        }

        public override void CancelGetData(object taskId)
        {
            lock (this.workingLock)
            {
                // taskId is not used. Clearing working stops the producer at its next batch, and
                // RequestData returns null once the queue drains.
                if (this.working)
                    this.working = false;
            }
        }

        public override ulong? CacheStatus
        {
            get
            {
                ulong? value = null;

                lock (this.workingLock)
                {
                    lock (cacheLocker)
                    {
                        // Reports null whenever not working, even if records are still queued.
                        if (working)
                            value = (ulong?)cache.Count;
                    }
                }

                return value;
            }
        }

        public override object[] RequestData()
        {
            lock (workingLock)
            {
                // If we are not done or we are working AND the queue is empty then WAIT!
                while (this.working && cache.Count == 0)
                {
                    // workingLock is released while waiting so that the producer and CancelGetData
                    // can update working. Sleep(0) only yields the time slice, so this loop spins
                    // until a record or the end arrives.
                    Monitor.Exit(this.workingLock);

                    // let some time pass so that the cache building thread is already running!
                    Thread.Sleep(0);

                    Monitor.Enter(this.workingLock);
                }

                // If we are working OR we are done AND queue is NOT empty then return the record!
                lock (cacheLocker)
                {
                    // Null is the end-of-data signal; records still queued after working turns
                    // false are returned first.
                    if (!this.working && this.cache.Count == 0)
                        return null;

                    return cache.Dequeue();
                }
            }

        }

        public override void GetDataAsync(object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            lock (this.userStateToLifetimeGetData.SyncRoot)
            {
                // IDs stay registered until CompletionGetData removes them, so an ID can be reused
                // only after its run has completed.
                if (this.userStateToLifetimeGetData.Contains(taskId))
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");

                this.userStateToLifetimeGetData[taskId] = asyncOp;
            }

            lock (workingLock)
            {
                // Set before the thread starts so that RequestData waits for data instead of
                // returning null at once.
                this.working = true;
            }

            ThreadStart ts = delegate() { this.GetDataCaller(asyncOp); };

            Thread backgroundTask = new Thread(ts);
            backgroundTask.Name = this.GetType().AssemblyQualifiedName + ": GetDataAsync";
            backgroundTask.Start();

            // The thread manager is handed CancelGetData as the way to stop this thread.
            ThreadManager.GetThreadManager().Add(backgroundTask, CancelGetData, asyncOp.UserSuppliedState);
        }

        private void GetDataCaller(AsyncOperation asyncOp)
        {
            Exception e = null;
            bool completedSuccesfully = false;

            try
            {
                completedSuccesfully = GetData();
            }
            catch (Exception ex)
            {
                // Clearing working here lets a waiting RequestData drain the queue and return null
                // instead of spinning forever.
                e = ex;
                lock (this.workingLock)
                {
                    this.working = false;
                }
            }

            // GetData returns true on every normal path, so Cancelled is true only when an
            // exception left completedSuccesfully false; in that case the args also carry the
            // error.
            this.CompletionGetData(new AsyncCompletedEventArgs(e, !completedSuccesfully, asyncOp));
        }

        private void CompletionGetData(object state)
        {
            AsyncCompletedEventArgs eventArgs = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = ((AsyncCompletedEventArgs)eventArgs).UserState as AsyncOperation;

            lock (userStateToLifetimeGetData.SyncRoot)
            {
                // Frees the task ID before the event is raised.
                userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);
            }

            try
            {
                // Raises GetDataCompleted on the AsyncOperation's synchronization context; if
                // posting fails, the failure is logged as fatal rather than rethrown on the worker
                // thread.
                asyncOp.PostOperationCompleted(new SendOrPostCallback(GetDataCompletedCaller), eventArgs);
            }
            catch (Exception ex)
            {
                this.server.Module.Logger.LogFatal(Resources.CannotPostCompletedEvent, ex);
            }
        }

        private void GetDataCompletedCaller(object state)
        {
            if (!(state is AsyncCompletedEventArgs))
                throw new ArgumentNullException();

            this.OnGetDataCompleted((AsyncCompletedEventArgs)state);
        }

        protected void OnGetDataCompleted(AsyncCompletedEventArgs e)
        {
            if (getDataCompleted != null)
                getDataCompleted(this, e);
        }

        public override event AsyncCompletedEventHandler GetDataCompleted
        {
            // Synchronized accessors lock the instance, so handlers added or removed from several
            // threads are not lost.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { getDataCompleted += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { getDataCompleted -= value; }

        }

        public override void Dispose()
        {
        }

    }
}
