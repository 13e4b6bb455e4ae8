using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.Modules.CSV.Properties;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;

using LumenWorks.Framework.IO.Csv;
using LumenWorks.Framework.IO;
using System.IO;
using zenmeVel.ModuleInterface.Classes.Support.Results;

namespace zenmeVel.Modules.CSV.Nodes
{
    /// <summary>
    /// Represents a table within a text-file (file and table is equal).
    /// Important to know: This module supports no binary types, like blob or clob.
    /// It's a simple CSV module.
    /// 
    /// To read the data, it uses the LumenWorks fast CSV reader.
    /// </summary>
    public class Table : IBrowseableDataTable, IReadableDataTable, IInsertableDataTable, ITable
    {
        protected Server server;
        protected string name;

        private GetChildsCompletedEventHandler getChildsCompletedDelegate;

        private DataTable cachedSchemaTable = null;
        
        /// <summary>
        /// Initializes the Table- or the File-Object
        /// </summary>
        /// <param name="server">Server which is the parent-node</param>
        /// <param name="name">Name of the file</param>
        public Table(Server server, string name)
        {
            // An empty name throws ArgumentNullException as well, not only a null one.
            if (server == null || String.IsNullOrEmpty(name)) throw new ArgumentNullException();

            this.server = server;
            this.name = name;
        }

        /// <summary>
        /// Holds the lifetime of the getChildsAsync call.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

        /// <summary>
        /// Synchronizes the retrieval of the schema-table
        /// </summary>
        private object lockObject = new Object();

        #region Base overrides

        /// <summary>
        /// Returns the filename
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Identifies instances as equal to others.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            Table other = obj as Table;
            if (other == null) return false;

            // Servers are compared by reference and names by ordinal, case-sensitive comparison.
            return this.server == other.server && this.name == other.name;
        }

        /// <summary>
        /// Gets the Hash-Code of an instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash uses only the name, which stays consistent with Equals because equal tables
            // always have equal names.
            return this.ToString().GetHashCode();
        }
        #endregion

        #region Difference between Table And DbDataTable

        /// <summary>
        /// CSV-Tables can't have other types
        /// </summary>
        public Type[] PossibleStructureTypes
        {
            get { return new Type[] { }; }
        }

        // No more childs available for this node-type
        public ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            // A file is a leaf node, so every call returns a new empty list.
            return new List<INode>().AsReadOnly();
        }

        // No more childs available for this node-type
        public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            return new List<INode>().AsReadOnly();
        }

        public event GetChildsCompletedEventHandler GetChildsCompleted
        {
            // Synchronized on an instance accessor locks on this Table, so any other code that
            // locks on the same instance contends with adding and removing handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { getChildsCompletedDelegate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { getChildsCompletedDelegate -= value; }
        }

        public virtual void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        /// <summary>
        /// The taskId must not match a call still running; a duplicate throws before any thread is
        /// started.
        /// </summary>
        public virtual void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            // create async operation for concurrent programming
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            // sync this
            lock (this.userStateToLifetimeGetChilds.SyncRoot)
            {
                // inform lifetime dictionary of the new async working object
                if (this.userStateToLifetimeGetChilds.Contains(taskId))
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");

                // The task is registered before the thread starts, so the Remove in
                // CompletionGetChilds always finds it, however fast the worker finishes.
                this.userStateToLifetimeGetChilds[taskId] = asyncOp;
            }

            // Start the asynchronous operation.
            ThreadStart ts = new ThreadStart(delegate()
            {
                this.GetChildsCaller(asyncOp, cached, structureType);
            });

            Thread thread = new Thread(ts);

            string threadName = GetType().AssemblyQualifiedName;
            thread.Name = threadName + ": GetChildsAsync";
            thread.Start();

            ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Runs on the worker thread. Exceptions are caught and handed to the completion args,
        /// because an unhandled exception on a plain thread would end the whole process.
        /// </summary>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception e = null;
            ReadOnlyCollection<INode> nodes = null;

            try
            {
                nodes = this.GetChilds(cached, structureType);
            }
            catch (Exception ex) { e = ex; }

            // Cancelled is always false. The AsyncOperation itself, not the caller's taskId,
            // becomes UserState of the args.
            this.CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, nodes));
        }

        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;

            // lock this
            lock (this.userStateToLifetimeGetChilds.SyncRoot)
            {
                // The entry is removed before posting, so a completion handler can start a new
                // call with the same taskId without getting the uniqueness ArgumentException.
                this.userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }

            // End the task. The asyncOp object is responsible 
            // for marshaling the call.
            asyncOp.PostOperationCompleted(this.GetChildsCompletedCaller, e);
        }

        /// <summary>
        /// This is the event that actually fires on the thread that created the asynchronous 
        /// task, passed as the second parameter to the PostOperationCompleted method.
        /// Because the PostOperationCompleted method is called on the proper thread, 
        /// the event raised by this method is raised on the thread that created the task.
        /// </summary>
        /// <param name="state"></param>
        // This method is invoked via the AsyncOperation object, 
        // so it is guaranteed to be executed on the correct thread. 
        private void GetChildsCompletedCaller(object state)
        {
            if (!(state is GetChildsAsyncCompletedEventArgs)) throw new ArgumentNullException();

            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        /// <summary>
        /// Raises the GetChildsCompleted event
        /// </summary>
        /// <param name="e">Result of the operation</param>
        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (getChildsCompletedDelegate != null)
                getChildsCompletedDelegate(this, e);
        }
        #endregion

        #region INode methods

        /// <summary>
        /// Returns the parent-node
        /// </summary>
        public INode ParentNode
        {
            get { return server; }
        }
        #endregion

        #region De-/Serialization methods

        /// <summary>
        /// Returns the schema-table. The schema-table gets created while reading the first line.
        /// Only string-columns are part of the schema.
        /// </summary>
        /// <exception cref="Exception"></exception>
        /// <param name="cached"></param>
        /// <returns></returns>
        public DataTable GetSchemaTable(bool cached)
        {
            // When cached is false or nothing is cached yet, the file is read again and the cache
            // is replaced.
            if (cached == false || this.cachedSchemaTable == null)
                return GetSchemaTable();
            else
                return this.cachedSchemaTable;
        }

        /// <summary>
        /// Returns the schema-table. The schema-table gets created while reading the first line.
        /// Only string-columns are part of the schema.
        /// </summary>
        /// <exception cref="Exception"></exception>
        public DataTable GetSchemaTable()
        {
            // The lock serializes header reads and cache updates. FillSchemaTableWithData does not
            // take it.
            lock (this.lockObject)
            {
                try
                {
                    using (var csvReader = new CsvReader(
                        new StreamReader(this.server.DataFile, this.server.GetEncoding()),
                        this.server.FirstLineHeader,
                        this.server.Delimiter,
                        this.server.QuoteCharacter, 
                        this.server.QuoteEscapeCharacter,
                        this.server.CommentCharacter,
                        this.server.TrimSpaces,
                        (int)this.server.MaxLineLength))
                    {
                        csvReader.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

                        // FieldCount comes from the first record. With FirstLineHeader that line
                        // supplies the headers and is not returned as data.
                        int columnCount = csvReader.FieldCount;
                        string[] headers = csvReader.GetFieldHeaders();

                        DataTable schemaTable = new DataTable();

                        if (columnCount > 0)
                        {
                            for (int i = 0; i < columnCount; i++)
                            {
                                // Without a header line, names are the prefix plus a 1-based
                                // index, so three columns get the prefix followed by 1, 2 and 3.
                                string header = (this.server.FirstLineHeader) ? headers[i] : Server.alternativeHeaderPrefix + (i + 1);
                                // Every column is typed as string, whatever the file holds.
                                schemaTable.Columns.Add(header, Type.GetType("System.String"));
                            }
                        }
                        // The cache is only replaced after a successful read; a failure leaves the
                        // previous schema in place.
                        this.cachedSchemaTable = schemaTable;
                        return schemaTable;
                    }
                }
                catch (Exception e)
                {
                    // Any read or parse error is wrapped, with the original kept as the inner
                    // exception.
                    throw new Exception(Resources.HeaderRetrieveError, e);
                }
            }
        }

        public BaseDataReceiver GetData(ReadOnlyCollection<string> columns)
        {
            var dataReceiver = new DataHandler.DataReceiver(this.server, this, columns);
            return dataReceiver;
        }

        /// <summary>
        /// Fills the schema-table with values, specified by offsets and limits
        /// </summary>
        /// <param name="schemaTable">schema-table for filling</param>
        /// <param name="filter">Values for starting point and limits</param>
        /// <returns></returns>
        public SelectResult FillSchemaTableWithData(DataTable schemaTable, Filter filter)
        {
            if (schemaTable == null || filter == null) throw new ArgumentNullException();

            // Rows are cleared first, so each call holds just one page instead of adding to the
            // last.
            schemaTable.Rows.Clear();

            try
            {
                using (var csvReader = new CsvReader(
                    new StreamReader(this.server.DataFile, this.server.GetEncoding()),
                    this.server.FirstLineHeader,
                    this.server.Delimiter,
                    this.server.QuoteCharacter, 
                    this.server.QuoteEscapeCharacter,
                    this.server.CommentCharacter,
                    this.server.TrimSpaces,
                    (int)this.server.MaxLineLength))
                {

                    // Here missing trailing fields come back as null, whereas GetSchemaTable
                    // replaces them with empty strings.
                    csvReader.MissingFieldAction = MissingFieldAction.ReplaceByNull;
                    // Extra fields in the file are ignored, and schema columns beyond the file's
                    // field count are left unset.
                    int columnCount = Math.Min(csvReader.FieldCount, schemaTable.Columns.Count);

                    // The first loop skips Position records and the second copies up to Limit. For
                    // example, Position 100 and Limit 50 return records 100 to 149, counted from
                    // zero. The record is read before the limit is checked, so one more record is
                    // consumed than returned.
                    ulong selectedRecords = 0;
                    ulong totalCount = 0;

                    // Iterate to the starting point
                    while (totalCount < filter.Position && csvReader.ReadNextRecord()) ++totalCount;

                    // Iterate all records to the limit or to the end of the table
                    while (csvReader.ReadNextRecord() && (filter.LimitEnabled == false || selectedRecords < filter.Limit))
                    {
                        var row = schemaTable.NewRow();

                        for (int i = 0; i < columnCount; ++i)
                        {
                            row[i] = csvReader[i];
                        }

                        schemaTable.Rows.Add(row);
                        ++selectedRecords;
                    }
                }
            }
            catch (Exception e)
            {
                // Data errors reuse the header error message, and the cause is kept as the inner
                // exception.
                throw new Exception(Resources.HeaderRetrieveError, e);
            }
            // AcceptChanges marks the rows Unchanged, so they do not show up as pending additions.
            schemaTable.AcceptChanges();

            long length = schemaTable.Rows.Count;
            // The total is never counted and is always reported as unknown.
            ulong? totalRecords = null;

            return new SelectResult((ulong)length, totalRecords);
        }
        #endregion

        /// <summary>
        /// Returns a sql-query which represents a default "select * from 'table';" query. The query is a string, which will be displayed by the 
        /// UI for the user. The method gets called all the time.
        /// </summary>
        /// <returns></returns>
        public string GetSelectAllQuery()
        {
            // Returns an empty string on every call.
            return "";
        }

        public BaseWriter GetWriter(ReadOnlyCollection<string> columns)
        {
            // Each writer opens the data file for appending as soon as it is created.
            return new DataHandler.Writer(this.server, this, columns);
        }

        /// <summary>
        /// Extended date/time values are supported.
        /// </summary>
        public bool SupportsExtendedDateTime
        {
            get { return true; }
        }
    }
}
