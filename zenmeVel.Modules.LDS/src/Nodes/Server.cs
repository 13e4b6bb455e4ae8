using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.LDS.Properties;
using System.Xml;
using System.Collections.Specialized;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using System.ComponentModel;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;

namespace zenmeVel.Modules.LDS.Nodes
{
	/// <summary>
	/// Exposes one XML file as a server whose tables are the tables of a DataSet. A null dataSet
	/// means disconnected; each data method connects lazily on first use.
	/// </summary>
	public class Server : ModuleInterface.Classes.Server.LDSServer, ITableParent
	{
		private List<INode> tableChilds;
		protected Module module;
		[NonSerialized]
		private DataSet dataSet;
		/// <summary>
		/// Maps each caller's task id to its running AsyncOperation. An id is taken from the call
		/// until completion and is freed just before the completed event is posted.
		/// </summary>
		private HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();
		private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
		protected string dataFile = "";
		[NonSerialized]
		private object lockObject = new object();

		#region Initialization
		public Server(Module module)
		{
			this.module = module;
		}
		/// <summary>
		/// The finalizer goes through Dispose and Disconnect, so a loaded dataset is written back
		/// to the file.
		/// </summary>
		~Server()
		{
			try
			{
				Dispose();
			}
			catch (Exception)
			{
				// A finalizer must not throw; a failed write-back is dropped.
			}
		}
		public override string ToString()
		{
			// Shows only the file name, so "data\shop.xml" is shown as "shop.xml". With no file
			// set, the module's name is shown instead.
			if (!String.IsNullOrEmpty(dataFile))
				return Path.GetFileName(dataFile);
			return this.module.ToString();
		}

		public override IModule Module
		{
			get { return this.module; }
		}

		public override void Dispose()
		{
			Disconnect();
		}

		/// <summary>
		/// Get or set the name of the XML file used by this server to store and load data.
		/// </summary>
		/// <value>The location of the XML file defined in string,</value>
		public string DataFile
		{
			get
			{
				return dataFile;
			}
			set
			{
				if (dataFile != value)
				{
					// Disconnect must run before the path changes. Otherwise pending changes would
					// be saved into the new file instead of the old one.
					Disconnect();
					dataFile = value;
				}
			}
		}
		#endregion

		#region TestConnection
		public override bool TestConnection()
		{
			bool result;
			lock (lockObject)
			{
				// This only checks that the file exists; the file is not parsed.
				result = File.Exists(dataFile);
			}
			return result;
		}

		public override event AsyncCompletedEventHandler TestConnectionCompleted;

		public override void TestConnectionAsync(object taskId)
		{
			// CreateOperation captures the caller's SynchronizationContext, so the completed event
			// is raised on the calling thread, such as the Windows Forms UI thread.
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (this.userStateToLifetimeTestConnection.SyncRoot)
			{
				// A duplicate id throws before any thread is started.
				if (this.userStateToLifetimeTestConnection.Contains(taskId))
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				this.userStateToLifetimeTestConnection[taskId] = asyncOp;
			}
			ThreadStart threadStart = () => TestConnectionCaller(asyncOp);
			System.Threading.Thread thread = new System.Threading.Thread(threadStart);
			thread.Name = GetType().AssemblyQualifiedName + ": TestConnectionAsync";
			thread.Start();
			CommonUtils.Utilities.ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);
		}

		private void TestConnectionCaller(AsyncOperation asyncOp)
		{
			Exception exception = null;

			try
			{
				if (!TestConnection())
					exception = new FileNotFoundException("The data file was not found.", dataFile);
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			// Cancellation is not supported, so the cancelled flag is always false.
			CompletionTestConnection(new AsyncCompletedEventArgs(exception, false, asyncOp));
		}

		private void CompletionTestConnection(object state)
		{
			AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
			AsyncOperation asyncOp = e.UserState as AsyncOperation;
			lock (this.userStateToLifetimeTestConnection.SyncRoot)
			{
				// The id is removed before the event is posted, so a handler can reuse the same id
				// right away.
				this.userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
			}
			asyncOp.PostOperationCompleted(new SendOrPostCallback(TestConnectionCompletedCaller), e);
		}

		private void TestConnectionCompletedCaller(object state)
		{
			if (!(state is AsyncCompletedEventArgs))
				throw new ArgumentNullException();
			OnTestConnectionCompleted(state as AsyncCompletedEventArgs);
		}

		protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
		{
			if (TestConnectionCompleted != null)
				TestConnectionCompleted(this, e);
		}
		#endregion

		#region Connect/Disconnect

		/// <summary>
		/// Connect to the xml file
		/// </summary>
		internal void Connect()
		{
			lock (lockObject)
			{
				// A loaded dataset is saved and dropped first, so reconnecting rereads the file
				// without losing changes made in memory.
				if (dataSet != null)
					Disconnect();

				dataSet = new DataSet();
				try
				{
					// With no file set, the dataset stays empty and has no tables.
					if (!String.IsNullOrEmpty(dataFile))
						dataSet.ReadXml(dataFile);
				}
				catch (FileNotFoundException)
				{
					// A missing file is created with the empty dataset, so it can be read again.
					dataSet.WriteXml(this.dataFile, XmlWriteMode.WriteSchema);
				}
			}
		}

		/// <summary>
		/// Disconnect from the xml file/>
		/// </summary>
		internal void Disconnect()
		{
			lock (lockObject)
			{
				if (dataSet != null)
				{
					// Saving must come before Dispose. Once dataSet is null, the next data call
					// reconnects and rereads the file.
					Save();

					dataSet.Dispose();
					dataSet = null;
				}
			}
		}
		/// <summary>
		/// Save changes made in the dataset to the xml file.
		/// </summary>
		internal void Save()
		{
			lock (lockObject)
			{
				// The schema is written inline so column types survive the next ReadXml.
				if (dataSet != null && !String.IsNullOrEmpty(dataFile))
					dataSet.WriteXml(dataFile, XmlWriteMode.WriteSchema);
			}
		}
		#endregion

		#region Data methods

		/// <summary>
		/// Get a table from the dataset
		/// </summary>
		/// <param name="name">The name of the table you want defined in string</param>
		/// <returns>A DataTable.</returns>
		/// <exception cref="Exception">Is thrown when the table isn't found in the dataset</exception>
		internal DataTable GetDataTable(string name)
		{
			if (dataSet == null)
				Connect();
			if (!dataSet.Tables.Contains(name))
				throw new Exception(string.Format(Resources.UnknownTableNameP));
			return dataSet.Tables[name];
		}

		/// <summary>
		/// Add a table to the dataset
		/// </summary>
		/// <param name="dataTable">The dataTable that should be added to the dataset.</param>
		/// <exception cref="Exception">Is thrown when the table already exists in the dataset.</exception>
		/// <returns>The ITable of the table that has just been added to the dataset.</returns>
		public override ModuleInterface.Interfaces.Nodes.Flags.ITable AddTableToServer(DataTable dataTable)
		{
			if (dataSet == null)
				Connect();
			if (dataSet.Tables.Contains(dataTable.TableName))
				throw new Exception(string.Format(Resources.Table0alreadyExists, dataTable.TableName));
			// A DataTable can belong to only one DataSet; adding one that already has a DataSet
			// throws.
			dataSet.Tables.Add(dataTable);
			return new Nodes.Table(this, dataTable.TableName);
		}

		public override IDataTable LoadDataTable(XmlElement element)
		{
			if (element == null) return null;
			// Takes the first child "table" element whose name attribute is not empty. A "virtual"
			// type is the new table of an export. Otherwise, if the tables are already listed, it
			// returns the matching cached Table or null. If they are not listed yet, it builds a
			// Table without checking that the table exists.
			XmlNode node = element.SelectSingleNode("table[@name!='']");
			if (node is XmlElement)
			{
				string name = (node as XmlElement).GetAttribute("name");
				if ((node as XmlElement).GetAttribute("type") == "virtual")
					return new VirtualTable(this, name);
				if (this.tableChilds != null)
				{
					foreach (Table dt in this.tableChilds)
						if (dt.ToString() == name) return dt;
				}
				else return new Table(this, name);
			}
			return null;
		}

		public override void SaveDataTable(XmlElement element, IDataTable table)
		{
			// valid?
			if (element == null || !(table is Table || table is VirtualTable)) return;
			// create the new element
			XmlElement result = element.OwnerDocument.CreateElement("table");
			// The table name is stored, and a VirtualTable is marked "virtual"; LoadDataTable reads
			// both back.
			result.SetAttribute("name", table.ToString());
			if (table is VirtualTable)
				result.SetAttribute("type", "virtual");
			element.AppendChild(result);
		}

		public string[] FindDatabases()
		{
			return new string[] { };
		}

		public override object Clone()
		{
			// The clone copies only the path. Its dataset loads on its own first data access.
			var o = new Server(this.module);
			o.dataFile = this.dataFile;
			return o;
		}

		public override Type[] PossibleStructureTypes
		{
			get { return new Type[] { typeof(ModuleInterface.Interfaces.Nodes.Flags.ITable) }; }
		}

		/// <summary>
		/// Gets all the child objects of this server. These are tables.
		/// </summary>
		/// <param name="cached">Defines wheter the cache hsoul be used</param>
		/// <returns>The table children of this server defined in an INode ReadOnlyCollection</returns>
		public override ReadOnlyCollection<INode> GetChilds(bool cached)
		{
			return GetChilds(cached, null);
		}

		/// <summary>
		/// Get the child table objects of this server by structure
		/// </summary>
		/// <param name="cached">Defines if the cache should be used</param>
		/// <param name="structureType">The structure type that defines if everything that's not a table is selected</param>
		/// <returns>The node</returns>
		public override ReadOnlyCollection<zenmeVel.ModuleInterface.Interfaces.Nodes.INode> GetChilds(bool cached, Type structureType)
		{
			List<INode> result;
			lock (lockObject)
			{
				result = new List<INode>();
				// A null structure type counts as tables. Any other type gives an empty list.
				if ((structureType == null) || structureType.Equals(typeof(ModuleInterface.Interfaces.Nodes.Flags.ITable)))
				{
					if ((this.tableChilds == null) || !cached)
					{
						// An uncached call rebuilds the same list instance from the current
						// dataset.
						if (this.tableChilds != null)
							this.tableChilds.Clear();
						else
							this.tableChilds = new List<INode>();
						if (dataSet == null) Connect();
						foreach (DataTable dt in dataSet.Tables)
						{
							Table t = new Table(this, dt.ToString());
							this.tableChilds.Add(t);
						}
					}
					// A copy is returned, so a later rebuild does not change collections already
					// handed out.
					result.AddRange(this.tableChilds);
				}
			}
			return result.AsReadOnly();
		}

		public override INode ParentNode
		{
			get { return null; }
		}

		public override event zenmeVel.ModuleInterface.Interfaces.Nodes.GetChildsCompletedEventHandler GetChildsCompleted;

		public override void GetChildsAsync(bool cached, object taskId)
		{
			GetChildsAsync(cached, null, taskId);
		}

		public override void GetChildsAsync(bool cached, Type structureType, object taskId)
		{
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (this.userStateToLifetimeGetChilds.SyncRoot)
			{
				if (this.userStateToLifetimeGetChilds.Contains(taskId))
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				this.userStateToLifetimeGetChilds[taskId] = asyncOp;
			}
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
			// On failure the result is null and the exception goes into the event arguments.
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
		#endregion

		#region LoadXML/SaveXML
		public override void LoadXML(XmlElement element)
		{
			if (element == null) return;
			try
			{
				lock (lockObject)
				{
					// Only a non-empty file element is read, and the text is trimmed. The field is
					// set directly, so no Disconnect runs. With no such element, the path stays
					// unchanged.
					XmlNode file = element.SelectSingleNode("file[text()!='']");
					if (file != null) dataFile = file.InnerText.Trim();
				}
			}
			catch (Exception ex)
			{
				// Failures are logged, not thrown.
				this.module.Logger.LogInfo(Resources.UnableToLoadConnectionProperties, ex);
			}
		}

		public override void SaveXML(XmlElement element)
		{
			if (element == null) return;
			try
			{
				lock (lockObject)
				{
					// Each call appends a new element. Calling this twice on the same element
					// leaves two file elements, and LoadXML reads the first.
					XmlElement file = element.OwnerDocument.CreateElement("file");
					file.InnerText = dataFile;
					element.AppendChild(file);
				}
			}
			catch (Exception ex)
			{
				this.module.Logger.LogInfo(Resources.UnableTSaveConnectionProperties, ex);
			}
		}
		#endregion

		#region Equals/GetHashCode

		public override bool Equals(object obj)
		{
			var s = obj as Server;
			if (s == null) return false;

			// Servers are equal when their paths are equal, using case-sensitive ordinal
			// comparison.
			return DataFile == s.DataFile;
		}

		public override int GetHashCode()
		{
			// The hash comes from the file name. Equal paths give equal file names, so equal
			// servers hash alike.
			return ToString().GetHashCode();
		}
		#endregion

		#region ITableParent Members

		public ModuleInterface.Interfaces.Nodes.Flags.ITable CreateTable(DataTable schema)
		{
			ModuleInterface.Interfaces.Nodes.Flags.ITable result;
			lock (lockObject)
			{
				if (dataSet == null) Connect();
				if (dataSet.Tables.Contains(schema.TableName))
					throw new Exception(string.Format(Resources.ThisTableAlreadyExists));
				// A copy of the caller's schema table is added, not the table itself. The copy
				// holds no rows.
				DataTable dt = schema.Clone();
				dt.Rows.Clear();
				dataSet.Tables.Add(dt);
				// The new table is not added to the cached child list; it appears after the next
				// uncached GetChilds.
				result = new Nodes.Table(this, dt.TableName);
			}
			return result;
		}

		/// <summary>
		/// Calls made through ITableParent land here. This adds the caller's table itself, and
		/// DataTableCollection.Add throws on a duplicate name. The table is also appended to the
		/// cached list if that list exists.
		/// </summary>
		ModuleInterface.Interfaces.Nodes.Flags.ITable ITableParent.CreateTable(DataTable schema)
		{
			if (dataSet == null) Connect();
			dataSet.Tables.Add(schema);
			Table table = new Table(this, schema.TableName);
			if (this.tableChilds != null)
				this.tableChilds.Add(table);
			return table;
		}

		public bool RenameTable(string oldTable, string newTable)
		{
			return false;
		}
		#endregion
	}
}
