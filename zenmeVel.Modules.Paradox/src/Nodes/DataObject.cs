/*
 * Represents one named database table reached through its server node over OLE DB. It reads the
 * table's column schema, loads sorted pages of rows into a caller's table, counts rows under a
 * filter and runs single scalar queries. Each database call gets a new connection from the server
 * and disposes it when done. The table has no children, yet the asynchronous child request still
 * runs on its own thread, keeps its task id in a shared dictionary until it finishes, and raises
 * GetChildsCompleted through an AsyncOperation. Schema reads run one at a time under lockObject,
 * and the last result is kept for cached calls.
 */
using zenmeVel.Modules.Paradox.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using System.Collections.Specialized;
using System.Data.OleDb;
using System.Globalization;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;
using System.Threading;
using zenmeVel.CommonUtils.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace zenmeVel.Modules.Paradox.Nodes
{
  /// <summary>
  /// Identity is the table name plus its server. The object holds no open connection and asks
  /// server for a new one on each call.
  /// </summary>
  public class DataObject : ModuleInterface.Interfaces.DataObject.CopyProcess.IFilterReadableDataTable, ModuleInterface.Interfaces.DataObject.CopyProcess.IReadableDataTable, ModuleInterface.Interfaces.DataObject.Viewer.IBrowseableDataTable, ModuleInterface.Interfaces.DataObject.IDataTable, ModuleInterface.Interfaces.Nodes.INode, ModuleInterface.Classes.CopyProcess.DataHandler.ISQLValueRequester
  {
    /// <summary>
    /// Backing delegate for GetChildsCompleted; add and remove lock on this instance.
    /// </summary>
    private GetChildsCompletedEventHandler getChildsCompleted;
    /// <summary>
    /// Maps each pending task id to its AsyncOperation. Its SyncRoot guards the duplicate-id check
    /// on start and the removal on completion.
    /// </summary>
    private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

    /// <summary>
    /// Held for all of GetSchemaTable so concurrent schema reads do not overlap;
    /// FillSchemaTableWithData does not take it.
    /// </summary>
    protected object lockObject = new object();

    /// <summary>
    /// Stays null until a schema read succeeds, and is replaced by every uncached read after that.
    /// </summary>
    private DataTable cachedSchemaTable;
    protected Server server;
    protected string name = "";

    public DataObject(Server server, string name)
    {
      // Both are required because name becomes the bracketed table identifier in every query and
      // server supplies every connection.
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

    #region INode Members

    public INode ParentNode
    {
      get
      {
        return server;
      }
    }

    /// <summary>
    /// Always empty, so no child structure type can be requested.
    /// </summary>
    public Type[] PossibleStructureTypes
    {
      get
      {
        return new Type[] { };
      }
    }

    /// <summary>
    /// A table is a leaf: both overloads return a new empty list whatever cached or structureType
    /// is.
    /// </summary>
    public ReadOnlyCollection<INode> GetChilds(bool cached)
    {
      return new List<INode>().AsReadOnly();
    }

    public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
    {
      return new List<INode>().AsReadOnly();
    }

    /// <summary>
    /// Raised when GetChildsAsync(bool, Type, object) completes.
    /// </summary>
    public event GetChildsCompletedEventHandler GetChildsCompleted
    {
      add
      {
        lock (this)
        {
          this.getChildsCompleted += value;
        }
      }
      remove
      {
        lock (this)
        {
          this.getChildsCompleted -= value;
        }
      }
    }

    public virtual void GetChildsAsync(bool cached, object taskId)
    {
      // Same request with no structure type.
      GetChildsAsync(cached, null, taskId);
    }

    /// <summary>
    /// Executes GetChilds(bool, Type) asynchronously on a separate thread.
    /// </summary>
    public virtual void GetChildsAsync(bool cached, Type structureType, object taskId)
    {
      // The AsyncOperation captures the caller's synchronization context, so completion can be
      // posted back to it.
      AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

      Object objLock;

      // A task id that is still pending throws here, before any thread starts.
      lock (objLock = this.userStateToLifetimeGetChilds.SyncRoot)
      {
        if (this.userStateToLifetimeGetChilds.Contains(taskId))
        {
          throw new ArgumentException("Task ID parameter must be unique", "taskId");
        }

        this.userStateToLifetimeGetChilds[taskId] = asyncOp;
      }

      ThreadStart ts = delegate { GetChildsCaller(asyncOp, cached, structureType); };

      Thread thread = new Thread(ts);
      thread.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
      thread.Start();

      // The started thread is also registered with ThreadManager under the caller's task id.
      ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);
    }


    private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
    {
      // An exception from GetChilds is caught and carried in the event args instead of escaping
      // the worker thread; cancelled is always passed as false.
      Exception e = null;
      ReadOnlyCollection<INode> result = null;

      try
      {
        result = GetChilds(cached, structureType);
      }
      catch (Exception ex)
      {
        e = ex;
      }

      this.CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, result));
    }

    /// <summary>
    /// Runs on the worker thread.
    /// </summary>
    private void CompletionGetChilds(object state)
    {
      GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
      AsyncOperation asyncOp = (AsyncOperation)e.UserState;

      Object objLock;

      // The id is removed before the completion is posted, so it can be reused as soon as the
      // handler runs.
      lock (objLock = this.userStateToLifetimeGetChilds.SyncRoot)
      {
        this.userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
      }

      // End the task. The asyncOp object is responsible 
      // for marshaling the call.
      asyncOp.PostOperationCompleted(this.GetChildsCompletedCaller, e);
    }

    /// This method is invoked via the AsyncOperation object, 
    /// so it is guaranteed to be executed on the correct thread. 
    private void GetChildsCompletedCaller(object state)
    {
      // Any state that is not completion args throws.
      if (!(state is GetChildsAsyncCompletedEventArgs))
        throw new ArgumentNullException();

      this.OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
    }


    /// <summary>
    /// Calls any registered listener for this event.
    /// </summary>
    /// <param name="e">GetChildsAsyncCompletedEventArgs containing the result event arguments.</param>
    protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
    {
      if (this.getChildsCompleted != null)
      {
        getChildsCompleted(this, e);
      }
    }
    #endregion

    /// <summary>
    /// Equal when the names match exactly (case-sensitive) and the servers are equal. GetHashCode
    /// uses only the name, which equal instances share.
    /// </summary>
    public override bool Equals(object obj)
    {
      DataObject dataObject = obj as DataObject;
      if (dataObject == null)
      {
        return false;
      }

      return (name == dataObject.name)
             && server.Equals(dataObject.server);
    }

    public override int GetHashCode()
    {
      return this.ToString().GetHashCode();
    }

    #region IDataTable Members

    public DataTable GetSchemaTable(bool cached)
    {
      // The cached table is returned as the same instance, so a caller's changes to it appear in
      // later cached calls.
      if (cached && cachedSchemaTable != null)
      {
        return cachedSchemaTable;
      }

      return GetSchemaTable();
    }

    public DataTable GetSchemaTable()
    {
      lock (lockObject)
      {
        using (OleDbConnection dbCon = server.GetConnnection())
        {
          dbCon.Open();
          using (OleDbDataAdapter dbAda = new OleDbDataAdapter())
          {
            using (OleDbCommand dbCmd = dbCon.CreateCommand())
            {
              // Used only by FillSchema, which reads the column definitions into tab without
              // loading rows.
              dbCmd.CommandText = "SELECT TOP 1 * FROM [" + name + "]";
              dbAda.SelectCommand = dbCmd;
              DataTable tab = new DataTable();
              dbAda.FillSchema(tab, SchemaType.Source);

              try
              {
                // Restricts the provider's Columns schema to this table. Rows are read by
                // position: 3 names the column, 10 gives nullability, 11 the type code, and 15 and
                // 16 the values stored as length and scale.
                DataTable dt = dbCon.GetSchema("Columns", new string[4] { null, null, name, null });
                foreach (DataRow dr in dt.Rows)
                {
                  tab.Columns[dr.ItemArray[3].ToString()].AllowDBNull = Convert.ToBoolean(dr.ItemArray[10].ToString());
                  object fieldLength = dr.ItemArray[15];
                  object fieldNumericScale = dr.ItemArray[16];

                  // A DBNull value turns into an empty string, so length and scale are added only
                  // when both are present.
                  if (!(String.IsNullOrEmpty(fieldLength.ToString())) && !(String.IsNullOrEmpty(fieldNumericScale.ToString())))
                  {
                    tab.Columns[dr.ItemArray[3].ToString()].ExtendedProperties.Add("::fieldLength", Convert.ToInt32(fieldLength));
                    tab.Columns[dr.ItemArray[3].ToString()].ExtendedProperties.Add("::fieldScale", Convert.ToInt32(fieldNumericScale));
                  }

                  // Every column gets a provider type converted by the server from the type code.
                  tab.Columns[dr.ItemArray[3].ToString()].ExtendedProperties.Add("::paradoxDbProviderType", server.GetOleTypeFromAdo(Convert.ToInt32(dr.ItemArray[11].ToString())));
                }
              }
              catch (Exception ex)
              {
                // The error is logged and thrown again. cachedSchemaTable then keeps its earlier
                // value.
                server.Module.Logger.LogError("GetSchemaTable", ex);

                throw ex;
              }

              // The cache is updated only after every column has been annotated.
              this.cachedSchemaTable = tab;
              return tab;
            }
          }
        }
      }
    }

    public BaseDataReceiver GetData(ReadOnlyCollection<string> columns)
    {
      return GetFilteredData(columns, null);
    }

    internal string TableName
    {
      get
      {
        return name;
      }
    }

    /// <summary>
    /// Clears schemaTable and fills it with one page of rows. Returns the page's row count and the
    /// whole table's row count.
    /// </summary>
    public SelectResult FillSchemaTableWithData(DataTable schemaTable, Filter filter)
    {
      if (schemaTable == null || filter == null)
      {
        throw new ArgumentNullException();
      }

      schemaTable.Rows.Clear();

      using (OleDbConnection dbCon = server.GetConnnection())
      {
        using (OleDbDataAdapter dbAda = new OleDbDataAdapter())
        {
          using (OleDbCommand dbCmd = dbCon.CreateCommand())
          {
            // SQL Statement erstellen
            String sql = "SELECT ";

            if (filter.LimitEnabled)
            {
              // The query has no offset, so TOP must also cover the skipped rows. For example,
              // Position 40 and Limit 20 give TOP 60, and Fill below skips 40 records and keeps
              // the next 20.
              sql += "TOP " + (filter.Limit + filter.Position).ToString(CultureInfo.InvariantCulture) + " ";
            }

            sql += "* FROM [" + name + "]";

            // Sorting is applied only when the column exists in schemaTable; otherwise the order
            // is left to the provider.
            if (filter.SortColumn != "" && filter.SortMode != Filter.SortingMode.None && schemaTable.Columns.Contains(filter.SortColumn))
            {
              sql += String.Format(" ORDER BY [{0}] {1}", filter.SortColumn, (filter.SortMode == Filter.SortingMode.Asc) ? "ASC" : "DESC");
            }

            dbCmd.CommandText = sql;

            dbAda.SelectCommand = dbCmd;
            dbCon.Open();

            // Daten abfragen
            DataSet ds = new DataSet();
            if (filter.LimitEnabled)
            {
              dbAda.Fill(ds, (int)filter.Position, (int)filter.Limit, name);
            }
            else
            {
              // A maxRecords of 0 makes Fill keep all records from Position on.
              dbAda.Fill(ds, (int)filter.Position, 0, name);
            }

            schemaTable.Rows.Clear();
            // Columns in the result that schemaTable lacks are ignored rather than added.
            schemaTable.Merge(ds.Tables[0], true, MissingSchemaAction.Ignore);

            // When the server's CharSet1252 flag is set, each string cell is converted by
            // CharToOem. The buffer has one extra character for the terminator.
            if (server.CharSet1252)
            {
              for (int i = 0; i < schemaTable.Rows.Count; i++)
              {
                for (int a = 0; a < schemaTable.Rows[i].ItemArray.Length; a++)
                {
                  if (schemaTable.Rows[i].ItemArray[a] is string)
                  {
                    StringBuilder strConverted = new StringBuilder(schemaTable.Rows[i][a].ToString().Length + 1);

                    CharToOem(schemaTable.Rows[i][a].ToString(), strConverted);

                    schemaTable.Rows[i][a] = strConverted.ToString();
                  }
                }
              }
            }

            // The total counts the whole table, not the page or sort, and reuses the same command
            // on the still-open connection.
            dbCmd.CommandText = "SELECT COUNT(*) AS CountExpr FROM [" + name + "]";

            ulong? TotalCounter = Convert.ToUInt64(dbCmd.ExecuteScalar());
            dbCon.Close();


            if (!TotalCounter.HasValue)
            {
              TotalCounter = 0;
            }

            return new SelectResult((ulong)schemaTable.Rows.Count, TotalCounter.Value);
          }
        }
      }
    }


    /// <summary>
    /// Selects every column of the table with no filter.
    /// </summary>
    public string GetSelectAllQuery()
    {
      string selectQuery = "SELECT * FROM [" + name + "]";
      return selectQuery;
    }

    public bool SupportsExtendedDateTime
    {
      get { return false; }
    }
    #endregion

    #region IFilterReadableDataTable Member

    /// <summary>
    /// filter may be null, as GetData passes.
    /// </summary>
    public BaseDataReceiver GetFilteredData(ReadOnlyCollection<string> columns, Filter filter)
    {
      return new DataReceiver(server, this, columns, filter);
    }

    /// <summary>
    /// Counts rows matching filter.Where, which is appended as raw SQL text. TOP applies to the
    /// single COUNT row, so the cap to Limit is done in code: 500 matching rows with Limit 100
    /// yield 100.
    /// </summary>
    public SQLResult TestReceiverFilterSQL(Filter filter)
    {
      if (filter == null)
      {
        throw new ArgumentNullException();
      }

      ulong retSQL;

      using (OleDbConnection dbCon = server.GetConnnection())
      {
        dbCon.Open();
        using (OleDbCommand dbCmd = dbCon.CreateCommand())
        {
          string sql = "SELECT ";

          if (filter.LimitEnabled)
          {
            sql += "TOP " + filter.Limit.ToString(CultureInfo.InvariantCulture) + " ";
          }

          sql += "COUNT(*) FROM [" + name + "] ";

          if (filter.Where != "")
          {
            sql += "WHERE " + filter.Where + " ";
          }

          dbCmd.CommandText = sql;

          retSQL = Convert.ToUInt64(dbCmd.ExecuteScalar());

          if (filter.LimitEnabled && retSQL > filter.Limit)
          {
            retSQL = filter.Limit;
          }

        }
      }

      return new SQLResult(retSQL, 0, 1, false);
    }

    #endregion

    #region Win32 API Funktionen

    /// <summary>
    /// Win32 conversion of a string into the OEM code page, written into the given builder.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "CharToOem")]
    private static extern bool CharToOem(
        string lpszSrc, [Out] StringBuilder lpszDst
    );
    #endregion

    #region Ereignisse und SQL-Werte

    public event EventHandler AllRecordsDeleted;

    public event EventHandler TableDroped;

    /// <summary>
    /// Runs the caller's SQL on a new connection and returns the first column of the first row, or
    /// null when there are no rows.
    /// </summary>
    public object RequestSQLValue(string sql)
    {
      using (OleDbConnection dbCon = server.GetConnnection())
      {
        dbCon.Open();
        using (OleDbCommand dbCmd = dbCon.CreateCommand())
        {
          dbCmd.CommandText = sql;
          return dbCmd.ExecuteScalar();
        }
      }
    }
    #endregion
  }

}
