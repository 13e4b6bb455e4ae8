/*
 * Exposes one named table of a Server's XML-backed DataSet as a leaf node. Each instance holds
 * only the server and the name, and every data access goes back through server.GetDataTable. As a
 * result, the DataSet loads on first use and an unknown name throws. Writers and data receivers
 * are built fresh on each call over the same server and name. Asynchronous child listing runs on a
 * new thread and reports through an AsyncOperation, and a table always lists no children.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.ObjectModel;
using System.Threading;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.Modules.LDS.DataHandler;
using zenmeVel.Modules.LDS.Properties;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using System.ComponentModel;
using System.Collections.Specialized;
using zenmeVel.CommonUtils.Utilities;

namespace zenmeVel.Modules.LDS.Nodes
{
	public class Table : IBrowseableDataTable, IEditBrowseableDataTable, IInsertableDataTable, IReadableDataTable, ITable
	{
		protected Server server;
		protected string name;
		/// <summary>
		/// Set by GetSchemaTable() to the server's own DataTable rather than a copy, so rows added
		/// through a Writer also appear here.
		/// </summary>
		private DataTable cachedSchemaTable;
		/// <summary>
		/// Maps each caller's task ID to its pending AsyncOperation. An entry lives from
		/// GetChildsAsync until CompletionGetChilds removes it, and reusing an ID inside that
		/// window throws.
		/// </summary>
		private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
		private object lockObject = new object();

		#region Initialisation

		public Table(Server server, string name)
		{
			if (server == null || String.IsNullOrEmpty(name))
				throw new ArgumentNullException();
			this.server = server;
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
		#endregion

		#region Equals/GetHashCode

		public override bool Equals(object obj)
		{
			var t = obj as Table;
			if (t == null) return false;

			// Tables match on both server and name. The hash uses only the name, so equal tables
			// always share a hash.
			return server == t.server && name == t.name;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
		#endregion

		#region IModuleParent Members

		public Type[] PossibleStructureTypes
		{
			get { return new Type[] { }; }
		}

		public ReadOnlyCollection<ModuleInterface.Interfaces.Nodes.INode> GetChilds(bool cached)
		{
			return new List<ModuleInterface.Interfaces.Nodes.INode>().AsReadOnly();
		}

		public ReadOnlyCollection<ModuleInterface.Interfaces.Nodes.INode> GetChilds(bool cached, Type structureType)
		{
			return new List<ModuleInterface.Interfaces.Nodes.INode>().AsReadOnly();
		}

		public event zenmeVel.ModuleInterface.Interfaces.Nodes.GetChildsCompletedEventHandler GetChildsCompleted;

		public virtual void GetChildsAsync(bool cached, object taskId)
		{
			GetChildsAsync(cached, null, taskId);
		}

		public virtual void GetChildsAsync(bool cached, Type structureType, object taskId)
		{
			// CreateOperation captures the caller's synchronization context, so the completion
			// event is later raised on that context instead of on the worker thread.
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (this.userStateToLifetimeGetChilds.SyncRoot)
			{
				if (this.userStateToLifetimeGetChilds.Contains(taskId))
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				this.userStateToLifetimeGetChilds[taskId] = asyncOp;
			}
			// The lambda carries cached and structureType to the worker thread, though GetChilds
			// ignores both and returns an empty list.
			ThreadStart threadStart = () => GetChildsCaller(asyncOp, cached, structureType);
			System.Threading.Thread thread = new System.Threading.Thread(threadStart);
			thread.Name = GetType().AssemblyQualifiedName + ": GetChildsAsync";
			thread.Start();
			CommonUtils.Utilities.ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);
		}

		private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
		{
			Exception exception = null;
			ReadOnlyCollection<zenmeVel.ModuleInterface.Interfaces.Nodes.INode> result = null;
			try
			{
				result = GetChilds(cached, structureType);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			// Any exception is handed to the event args instead of escaping the worker thread. The
			// cancelled flag is always false.
			CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(exception, false, asyncOp, result));
		}

		private void CompletionGetChilds(object state)
		{
			GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
			AsyncOperation asyncOp = e.UserState as AsyncOperation;
			lock (this.userStateToLifetimeGetChilds.SyncRoot)
			{
				this.userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
			}
			// The task ID is freed before posting, so a handler of GetChildsCompleted may start a
			// new call with the same ID.
			asyncOp.PostOperationCompleted(new SendOrPostCallback(GetChildsCompletedCaller), e);
		}

		private void GetChildsCompletedCaller(object state)
		{
			if (!(state is GetChildsAsyncCompletedEventArgs))
				throw new ArgumentNullException();
			OnGetChildsCompleted(state as GetChildsAsyncCompletedEventArgs);
		}

		protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
		{
			if (GetChildsCompleted != null)
				GetChildsCompleted(this, e);
		}

		public INode ParentNode
		{
			get { return server; }
		}
		#endregion

		#region IDataTable Members

		public DataTable GetSchemaTable(bool cached)
		{
			// A fresh fetch is made when caching is off or nothing was fetched yet, and that fetch
			// also refills the cache.
			if (!cached || cachedSchemaTable == null)
				return GetSchemaTable();
			return cachedSchemaTable;
		}

		public DataTable GetSchemaTable()
		{
			DataTable result;
			lock (lockObject)
			{
				cachedSchemaTable = server.GetDataTable(name);
				result = cachedSchemaTable;
			}
			return result;
		}

		public SelectResult FillSchemaTableWithData(DataTable schemaTable, Filter filter)
		{
			// Leaves schemaTable untouched and ignores the filter. It reports the current row
			// count as both values, so a table with 5 rows gives SelectResult(5, 5).
			return new SelectResult((ulong)server.GetDataTable(this.name).Rows.Count, (ulong)server.GetDataTable(this.name).Rows.Count);
		}

		public string GetSelectAllQuery()
		{
			return "";
		}

		public UpdateResult UpdateTable(DataTable changesTable)
		{
			// A null or empty change set returns an empty result without saving.
			if (changesTable == null || changesTable.Rows.Count == 0)
				return new UpdateResult();
			// Save writes the whole DataSet to the XML file, and the rows are only tallied
			// afterwards. For example, two Added rows and one Deleted row give Inserts=Inserted=2
			// and Deletes=Deleted=1, and unchanged rows count nothing.
			server.Save();
			UpdateResult result = new UpdateResult();
			foreach (DataRow dr in changesTable.Rows)
				switch (dr.RowState)
				{
					case DataRowState.Added:
						result.Inserts++;
						result.Inserted++;
						break;

					case DataRowState.Deleted:
						result.Deletes++;
						result.Deleted++;
						break;

					case DataRowState.Modified:
						result.Updates++;
						result.Updated++;
						break;
				}
			return result;
		}
		#endregion

		#region IInsertableDataTable Members

		public ModuleInterface.Classes.CopyProcess.DataHandler.BaseWriter GetWriter(ReadOnlyCollection<string> columns)
		{
			// Each call builds a new Writer, whose constructor throws if the name is no longer a
			// table in the DataSet.
			return new Writer(server, name, columns);
		}
		#endregion

		#region IReadableDataTable Members

		public ModuleInterface.Classes.CopyProcess.DataHandler.BaseDataReceiver GetData(ReadOnlyCollection<string> columns)
		{
			ModuleInterface.Classes.CopyProcess.DataHandler.BaseDataReceiver result = new DataReceiver(server, name, columns);
			return result;
		}
		#endregion

		#region IExtendedDateTime Members

		public bool SupportsExtendedDateTime
		{
			get { return false; }
		}
		#endregion
	}
}
