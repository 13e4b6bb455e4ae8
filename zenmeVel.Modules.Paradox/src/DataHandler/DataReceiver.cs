/*
 * Reads rows from a Paradox table over an OLE DB connection on a background thread and hands them
 * to a consumer one record at a time. GetDataAsync registers the task, sets the working flag and
 * starts a thread that runs GetData. GetData builds a SELECT from the column list, table name and
 * filter, stores a row count, then reads rows in growing chunks into a shared queue. RequestData
 * waits on that queue until a record arrives or the working flag drops. CancelGetData clears the
 * flag, and completion is posted through the AsyncOperation to the GetDataCompleted event.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;

using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.CommonUtils.Utilities;
using Nodes = zenmeVel.Modules.Paradox.Nodes;
using System.Collections.Generic;
using System.Text;

namespace zenmeVel.Modules.Paradox.DataHandler
{
  public class DataReceiver : ModuleInterface.Classes.CopyProcess.DataHandler.BaseDataReceiver
  {

    /// <summary>
    /// Opened and closed inside each GetData run, not held open between runs.
    /// </summary>
    internal OleDbConnection connection;
    protected Nodes.DataObject table;
    protected Nodes.Server server;
    protected Filter filter;
    /// <summary>
    /// Size of the chunk buffer; chunk sizes grow by 10 up to this value.
    /// </summary>
    private readonly int smallCacheSize = 100;
    /// <summary>
    /// Null until GetData has counted rows; guarded by rowCountLock.
    /// </summary>
    protected long? rowCount;
    private ReadOnlyCollection<String> columns;
    /// <summary>
    /// Maps each in-flight task ID to its AsyncOperation so a duplicate ID can be rejected.
    /// </summary>
    private HybridDictionary userStateToLifetimeGetData = new HybridDictionary();
    /// <summary>
    /// True while a background read runs; the reader and the consumer both check it under
    /// workingLock.
    /// </summary>
    protected bool working;
    /// <summary>
    /// Records read but not yet taken by RequestData; guarded by cacheLocker.
    /// </summary>
    private Queue<object[]> cache = new Queue<object[]>();

    /// <summary>
    /// Win32 conversion applied to string values when the server's CharSet1252 flag is set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "CharToOem")]
    private static extern bool CharToOem(string lpszSrc, [System.Runtime.InteropServices.Out] StringBuilder lpszDst);

    /// <summary>
    /// Wherever both are held, workingLock is taken before cacheLocker.
    /// </summary>
    private object workingLock = new object();
    private object lockObject = new object();
    private object cacheLocker = new object();
    private object rowCountLock = new object();

    internal DataReceiver(Nodes.Server server, Nodes.DataObject table, ReadOnlyCollection<String> columns, Filter filter)
    {
      // filter may be null; GetData replaces it with a default Filter.
      if (server == null || columns == null || table == null)
        throw new ArgumentNullException();
      this.connection = server.GetConnnection();
      this.server = server;
      this.table = table;
      this.columns = columns;
      this.filter = filter;
    }

    ~DataReceiver()
    {
      Dispose();
    }

    /// <summary>
    /// Runs on the worker thread; lockObject keeps two runs on the same receiver from reading at
    /// once.
    /// </summary>
    private bool GetData()
    {
      lock (lockObject)
      {
        // With no columns no query can be built, so the run ends at once with working cleared.
        if (columns.Count == 0)
        {
          lock (workingLock)
            working = false;
          return true;
        }

        lock (cacheLocker)
          cache.Clear();

        string filterWhere = "", orderBy = "", limit = "";
        // Cloning keeps the limit changes below from altering the caller's filter.
        this.filter = this.filter == null ? new Filter() : (Filter)this.filter.Clone();
        // Caps the limit at MaxCopiedRecords; e.g. a limit of 5000 with a maximum of 1000 becomes
        // TOP 1000, and with no limit set TOP 1000 is added.
        if (this.filter.LimitEnabled)
          this.filter.Limit = (ulong)Math.Min((int)this.filter.Limit, server.Module.MaxCopiedRecords);
        else
        {
          this.filter.LimitEnabled = true;
          this.filter.Limit = (ulong)server.Module.MaxCopiedRecords;
        }

        if (this.filter != null)
        {
          if (this.filter.Where != "")
            filterWhere = " WHERE " + this.filter.Where;
          if (this.filter.OrderBy != "")
            orderBy = " ORDER BY " + this.filter.OrderBy;
          if (this.filter.LimitEnabled)
            limit = " TOP " + this.filter.Limit.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        string querryWhat = "SELECT" + limit;

        foreach (String columnName in columns)
          querryWhat += " [" + columnName + "],";

        // Drops the trailing comma left by the column loop.
        querryWhat = querryWhat.Substring(0, querryWhat.Length - 1);

        string querryConditions = querryWhat + " FROM [" + table.TableName + "]" + filterWhere + orderBy;

        try
        {
          connection.Open();
          using (OleDbCommand command = connection.CreateCommand())
          {
            // Uses the same WHERE as the data query so RowCount matches what is read.
            command.CommandText = "SELECT" + limit + " COUNT(*) FROM [" + table.TableName + "]" + filterWhere;
            lock (rowCountLock)
            {
              rowCount = Convert.ToInt32(command.ExecuteScalar());
              // Clamps the count to the limit; e.g. 2500 matching rows with TOP 1000 gives
              // RowCount 1000.
              if (this.filter != null && this.filter.LimitEnabled && rowCount > (long)this.filter.Limit)
                rowCount = (long)this.filter.Limit;
            }

            command.CommandText = querryConditions;
            OleDbDataReader reader = command.ExecuteReader();
            object[] buffer = new object[smallCacheSize];
            bool hasRows = true;
            // The first chunk reads 10 rows, then 20, 30, up to 100, so early records reach the
            // queue quickly.
            int bufferNewChunkSize = 10;
            while (hasRows)
            {
              int count = 0;
              for (int i = 0; i < bufferNewChunkSize; i++)
              {
                hasRows = reader.Read();
                if (!hasRows)
                  break;
                // A new array per row, because the queue keeps a reference to it.
                object[] tmp = new object[columns.Count];
                reader.GetValues(tmp);
                if (server.CharSet1252)
                {
                  for (int j = 0; j < tmp.Length; j++)
                  {
                    if (tmp[j] is String)
                    {
                      var b = new StringBuilder(tmp[j].ToString().Length + 1);
                      CharToOem(tmp[j].ToString(), b);
                      tmp[j] = b.ToString();
                    }
                  }
                }
                buffer[i] = tmp;
                count++;
              }
              if (bufferNewChunkSize < smallCacheSize)
                bufferNewChunkSize += 10;
              // Records reach the queue only after a whole chunk is read.
              lock (cacheLocker)
              {
                for (int i = 0; i < count; i++)
                  cache.Enqueue((object[])buffer[i]);
              }
              // A cancelled run stops reading.
              lock (workingLock)
                if (!working)
                  hasRows = false;
            }
          }
        }
        finally
        {
          // Clearing working in finally lets a waiting RequestData return even when the query
          // throws.
          connection.Close();
          lock (workingLock)
            working = false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns 0 until the count query has run.
    /// </summary>
    public override long RowCount
    {
      get
      {
        lock (rowCountLock)
        {
          if (rowCount != null)
            return rowCount.Value;
        }

        return 0;
      }
    }

    /// <summary>
    /// Only clears the flag; the reader notices it after finishing its current chunk. taskId is not
    /// checked.
    /// </summary>
    public override void CancelGetData(object taskId)
    {
      lock (workingLock)
      {
        if (working)
          working = false;
      }
    }

    /// <summary>
    /// Null when no read is running, otherwise the number of queued records.
    /// </summary>
    public override ulong? CacheStatus
    {
      get
      {
        ulong? result = null;
        lock (workingLock)
        {
          lock (cacheLocker)
          {
            if (working)
              result = (ulong)cache.Count;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Blocks until a record is queued or the read ends; returns null once the read has ended and
    /// the queue is empty.
    /// </summary>
    public override object[] RequestData()
    {
      lock (workingLock)
      {
        lock (cacheLocker)
        {
          while (working && cache.Count == 0)
          {
            // Both locks are released while waiting so the reader can enqueue or clear working;
            // Sleep(0) yields the processor.
            Monitor.Exit(workingLock);
            Monitor.Exit(cacheLocker);
            Thread.Sleep(0);
            Monitor.Enter(workingLock);
            Monitor.Enter(cacheLocker);
          }
        }
      }

      object[] cachedRecord;
      lock (workingLock)
      {
        lock (cacheLocker)
        {
          if (!working && cache.Count == 0)
            return null;
        }
      }

      // Reached only after the checks above found at least one queued record.
      lock (cacheLocker)
        cachedRecord = cache.Dequeue();

      return cachedRecord;
    }

    public override void GetDataAsync(object taskId)
    {
      // The AsyncOperation captures the caller's synchronization context, where completion is
      // raised.
      AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

      lock (userStateToLifetimeGetData.SyncRoot)
      {
        if (userStateToLifetimeGetData.Contains(taskId))
          throw new ArgumentException("Task ID parameter must be unique", "taskId");

        userStateToLifetimeGetData[taskId] = asyncOp;
      }

      // Set before the thread starts so a RequestData call right after does not see an idle
      // receiver and return null.
      lock (workingLock)
        working = true;

      ThreadStart ts = delegate () { this.GetDataCaller(asyncOp); };
      System.Threading.Thread thread = new System.Threading.Thread(ts);
      thread.Name = this.GetType().AssemblyQualifiedName + ": GetDataAsync";
      thread.Start();
      // Registers the thread with CancelGetData as its cancel method, keyed by the task's user
      // state.
      ThreadManager.GetThreadManager().Add(thread, new ThreadManager.ThreadCancelMethodPair.CancelDelegate(CancelGetData), asyncOp.UserSuppliedState);
    }

    /// <summary>
    /// Any exception from GetData clears working and is passed on in the completion arguments.
    /// </summary>
    private void GetDataCaller(AsyncOperation asyncOp)
    {
      Exception ex = null;
      bool canceled = false;
      try
      {
        canceled = GetData();
      }
      catch (Exception e)
      {
        ex = e;
        lock (workingLock)
          working = false;
      }
      CompletionGetData(new AsyncCompletedEventArgs(ex, !canceled, asyncOp));
    }

    private void CompletionGetData(object state)
    {
      AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
      AsyncOperation asyncOp = (AsyncOperation)e.UserState;

      // Frees the task ID for reuse by a later GetDataAsync.
      lock (userStateToLifetimeGetData.SyncRoot)
        userStateToLifetimeGetData.Remove(asyncOp.UserSuppliedState);

      try
      {
        // Runs the callback on the captured context and ends the operation; a failure here is
        // logged, not rethrown.
        asyncOp.PostOperationCompleted(new SendOrPostCallback(GetDataCompletedCaller), e);
      }
      catch (Exception ex) { server.Module.Logger.LogFatal(Properties.Resources.CannotPostCompletedEvent, ex); }

    }

    /// <summary>
    /// Callback posted by CompletionGetData; raises GetDataCompleted with the same arguments.
    /// </summary>
    private void GetDataCompletedCaller(object state)
    {
      if (!(state is AsyncCompletedEventArgs))
        throw new ArgumentNullException();

      OnGetDataCompleted((AsyncCompletedEventArgs)state);
    }

    public override event AsyncCompletedEventHandler GetDataCompleted;

    protected void OnGetDataCompleted(AsyncCompletedEventArgs e)
    {
        if (GetDataCompleted != null)
        {
            GetDataCompleted(this, e);
        }
    }

    public override void Dispose()
    {
    }

  }
}
