using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Threading;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Modules.LDS.Nodes;

namespace zenmeVel.Modules.LDS.DataHandler
{
    /// <summary>
    /// Hands out the rows of one table of a server's dataset, the named columns in their order, up to
    /// the module's MaxCopiedRecords rows. The rows are queued by a background thread.
    /// </summary>
    public class DataReceiver : BaseDataReceiver
    {
        private Server server;
        private string table;
        private ReadOnlyCollection<string> columns;
        private Queue<object[]> cache = new Queue<object[]>();
        private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();
        private object cacheLocker = new object();
        private volatile bool working;
        private long rowCount;

        internal DataReceiver(Server server, string table, ReadOnlyCollection<string> columns)
        {
            if (server == null || String.IsNullOrEmpty(table) || columns == null)
                throw new ArgumentNullException();
            this.server = server;
            this.table = table;
            this.columns = columns;
        }

        /// <summary>
        /// Queues the rows; the table is looked up when the run starts, so an unknown name ends the
        /// run with the error in GetDataCompleted.
        /// </summary>
        private void GetData()
        {
            DataTable dataTable = server.GetDataTable(table);
            int count = Math.Min(dataTable.Rows.Count, server.Module.MaxCopiedRecords);
            rowCount = count;
            for (int i = 0; i < count && working; i++)
            {
                DataRow row = dataTable.Rows[i];
                object[] data = new object[columns.Count];
                for (int j = 0; j < columns.Count; j++)
                    data[j] = row[columns[j]];
                lock (cacheLocker)
                {
                    cache.Enqueue(data);
                }
            }
        }

        public override void GetDataAsync(object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeGetData.SyncRoot)
            {
                if (userStateToLifetimeGetData.Contains(taskId))
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                userStateToLifetimeGetData[taskId] = asyncOp;
            }
            // Set before the thread starts, so RequestData waits for the first rows.
            working = true;
            Thread thread = new Thread(() => GetDataCaller(asyncOp));
            thread.Name = GetType().AssemblyQualifiedName + ": GetDataAsync";
            thread.Start();
            ThreadManager.GetThreadManager().Add(thread, CancelGetData, asyncOp.UserSuppliedState);
        }

        private void GetDataCaller(AsyncOperation asyncOp)
        {
            Exception exception = null;
            try
            {
                GetData();
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            bool cancelled = !working;
            working = false;
            lock (userStateToLifetimeGetData.SyncRoot)
            {
                userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);
            }
            asyncOp.PostOperationCompleted(state => OnGetDataCompleted((AsyncCompletedEventArgs)state),
                new AsyncCompletedEventArgs(exception, cancelled && exception == null, asyncOp.UserSuppliedState));
        }

        protected void OnGetDataCompleted(AsyncCompletedEventArgs e)
        {
            if (GetDataCompleted != null)
                GetDataCompleted(this, e);
        }

        public override void CancelGetData(object taskId)
        {
            working = false;
        }

        public override ulong? CacheStatus
        {
            get
            {
                lock (cacheLocker)
                {
                    if (working)
                        return (ulong)cache.Count;
                    return null;
                }
            }
        }

        public override long RowCount
        {
            get { return rowCount; }
        }

        public override event AsyncCompletedEventHandler GetDataCompleted;

        /// <summary>
        /// Returns the next row, waiting while the thread still queues; null once every row is
        /// handed out.
        /// </summary>
        public override object[] RequestData()
        {
            while (true)
            {
                // Read before the queue, so rows queued just before the end are still returned.
                bool running = working;
                lock (cacheLocker)
                {
                    if (cache.Count > 0)
                        return cache.Dequeue();
                }
                if (!running)
                    return null;
                Thread.Sleep(0);
            }
        }

        public override void Dispose()
        {
            working = false;
        }
    }
}
