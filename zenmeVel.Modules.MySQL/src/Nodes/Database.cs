namespace zenmeVel.Modules.MySQL.Nodes
{
	using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
	using zenmeVel.ModuleInterface.Classes.Support;
	using zenmeVel.ModuleInterface.Classes.Support.Results;
	using zenmeVel.ModuleInterface.Interfaces.DataObject;
	using zenmeVel.ModuleInterface.Interfaces.Nodes;
	using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
	using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;
	using System.Xml;
	
	using MySql.Data.MySqlClient;
	using zenmeVel.Modules.MySQL.Properties;



	/// <summary>
	/// Implements IDatbase interface and ITableParent interface for work databases on MySQL server.
	/// </summary>
	public class Database : ISQLExecutable, IDatabase, ITableParent, INode
	{
		/// <summary>
		/// List of tables in database.
		/// </summary>
		protected List<INode> tableChilds = null;

		/// <summary>
		/// List of views in database.
		/// </summary>
		protected List<INode> viewChilds = null;


		/// <summary>
		/// Sever which holds the node.
		/// </summary>
		protected Server server;

		/// <summary>
		/// Database name.
		/// </summary>
		protected string name;

		/// <summary>
		/// Associates AsyncOperation with user identifier for GetChildsAsync methods.
		/// </summary>
		private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

		/// <summary>
		/// Lock objet for SyncRoot property.
		/// </summary>
		private object lockObject = new object();



		/// <summary>
		/// Initialize Database class.
		/// </summary>
		/// <param name="server">Parent server.</param>
		/// <param name="name">Database name.</param>
		public Database(Server server, string name)
		{
			// An empty name is rejected with the same ArgumentNullException as a null server.
			if (server == null || string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException();
			}

			this.server = server;
			this.name = name;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~Database()
		{
			Dispose(false);
		}



		/// <summary>
		/// Returns the name of the database.
		/// </summary>
		/// <returns>Name of database.</returns>
		public override string ToString()
		{
			return this.name;
		}

		/// <summary>
		/// Load table from XmlElement.
		/// </summary>
		/// <param name="element">Element from which table info is loaded.</param>
		/// <returns>Loaded table.</returns>
		internal IDataTable LoadDataTable(XmlElement element)
		{
			if (element == null)
			{
				return null;
			}

			IDataTable result = null;
			// Takes the first "table" child that has both a non-empty type and a non-empty name;
			// any other content of the element is ignored.
			XmlNode child = element.SelectSingleNode("table[@type!=''][@name!='']");
			if (child is XmlElement)
			{
				string tableName = ((XmlElement)child).GetAttribute("name");
				string type = ((XmlElement)child).GetAttribute("type");
				if (type == "table")
				{
					// Once the child list has been loaded, only a table already in it is returned,
					// and a name that is not found yields null. Before loading, a new node is
					// built without checking that the table exists.
					if (this.tableChilds != null)
					{
						foreach (Table dtable in this.tableChilds)
						{
							if (dtable.ToString() == tableName)
							{
								result = dtable;
								break;
							}
						}
					}
					else
					{
						return new Table(this.server, this, tableName);
					}
				}
				else if (type == "virtual")
				{
					// Virtual tables are never cached, so each load creates a new instance.
					return new VirtualTable(this, tableName);
				}
				else if (type == "view")
				{
					if (this.viewChilds != null)
					{
						foreach (View dview in this.viewChilds)
						{
							if (dview.ToString() == tableName)
							{
								result = dview;
								break;
							}
						}
					}
					else
					{
						return new View(this.server, this, tableName);
					}
				}
			}
			// Reached with null for an unknown type attribute, for a missing child, or for a
			// cached lookup that found no match.
			return result;
		}

		/// <summary>
		/// Save table to XmlElement.
		/// </summary>
		/// <param name="element">Element in which table is stored.</param>
		/// <param name="table">Table to store.</param>
		internal void SaveDataTable(XmlElement element, IDataTable table)
		{
			if (element == null || table == null)
			{
				return;
			}
			// Only the three node types that LoadDataTable can read back are written; any other
			// table is skipped silently.
			if (!(table is View) && !(table is Table) && !(table is VirtualTable))
			{
				return;
			}

			// The attribute names and type values written here must match those read in
			// LoadDataTable.
			XmlElement child = element.OwnerDocument.CreateElement("table");
			child.SetAttribute("name", table.ToString());
			if (table is Table)
			{
				child.SetAttribute("type", "table");
			}
			else if (table is VirtualTable)
			{
				child.SetAttribute("type", "virtual");
			}
			else
			{
				child.SetAttribute("type", "view");
			}
			element.AppendChild(child);
		}

		/// <summary>
		/// Compare for equality.
		/// </summary>
		/// <param name="obj">Object to compare.</param>
		/// <returns>Returns true if object is equals with this object, false if not equal.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is Database))
			{
				return false;
			}
			Database ndb = (Database)obj;
			// Two databases are equal only when both the name and the server match.
			return this.name == ndb.name && this.server.Equals(ndb.server);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The hash uses only the name. Databases that are equal share a name, so the hash
			// stays consistent with Equals.
			return this.ToString().GetHashCode();
		}



		/// <summary>
		/// Get a set of the possible types of retrieval structures for nodes of this <see cref="INode"/> type.
		/// </summary>
		public Type[] PossibleStructureTypes
		{
			get
			{
				return new Type[] { typeof(ITable), typeof(IView) };
			}
		}

		/// <summary>
		/// Obtain the child objects of this object.
		/// </summary>
		/// <param name="cached">false for reevaluation the cache of childs</param>
		/// <returns>Collection of says childs.</returns>
		public ReadOnlyCollection<INode> GetChilds(bool cached)
		{
			return GetChilds(cached, null);
		}

		/// <summary>
		/// Obtain the child objects of this object.
		/// </summary>
		/// <param name="cached">false for reevaluation the cache of childs</param>
		/// <param name="structureType">The node structure type of the child nodes. If null, then gets the childs nodes with all <see cref="PossibleStructureTypes"/> types.</param>
		/// <returns>Collection of says childs.</returns>
		public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
		{
			// Serializes cache refreshes, so parallel GetChildsAsync calls cannot clear and fill
			// the same list at once.
			lock (lockObject)
			{
				List<INode> result = new List<INode>();
				using (MySqlConnection conn = server.GetConnnection(this))
				{
					// The connection is opened even when both lists come from the cache.
					conn.Open();
					if (structureType == null || structureType.Equals(typeof(ITable)))
					{
						if (this.tableChilds == null || !cached)
						{
							if (this.tableChilds != null)
							{
								// The existing list is cleared and reused. Earlier results are not
								// affected, because each call copies into a new result list.
								this.tableChilds.Clear();
							}
							else
							{
								this.tableChilds = new List<INode>();
							}
							DataTable dt = conn.GetSchema("Tables", new string[] { null, this.name });
							foreach (DataRow dr in dt.Rows)
							{
								// Column 2 of the schema collection holds the table name.
								Table mtable = new Table(this.server, this, dr[2].ToString());
								this.tableChilds.Add(mtable);
							}
						}
						result.AddRange(this.tableChilds);
					}
					if (structureType == null || structureType.Equals(typeof(IView)))
					{
						if (this.viewChilds == null || !cached)
						{
							if (this.viewChilds != null)
							{
								this.viewChilds.Clear();
							}
							else
							{
								this.viewChilds = new List<INode>();
							}
							try
							{
								// Views are restricted to this database by passing its name as the
								// schema restriction.
								DataTable dt = conn.GetSchema("Views", new string[] { "", this.name });
								foreach (DataRow dr in dt.Rows)
								{
									View mview = new View(this.server, this, dr[2].ToString());
									this.viewChilds.Add(mview);
								}
							}
							catch { }
						}
						// If listing views failed, the view list is left empty and no error
						// reaches the caller.
						result.AddRange(this.viewChilds);
					}
				}
				return result.AsReadOnly();
			}
		}



		/// <summary>
		/// Occurs when an asynchronous operation to get childs completes.
		/// </summary>
		public event GetChildsCompletedEventHandler GetChildsCompleted;

		/// <summary>
		/// Obtains the child nodes from this node asynchronously. The <see cref="GetChildsCompleted"/> event is raised when the operation is finished.
		/// </summary>
		/// <param name="cached">false for reevaluation the cache of childs</param>
		/// <param name="taskId">Task ID.</param>
		public virtual void GetChildsAsync(bool cached, object taskId)
		{
			GetChildsAsync(cached, null, taskId);
		}

		/// <summary>
		/// Obtains the child nodes from this node asynchronously. The <see cref="GetChildsCompleted"/> event is raised when the operation is finished.
		/// </summary>
		/// <param name="cached">false for reevaluation the cache of childs</param>
		/// <param name="structureType">The node structure type of the child nodes. If null, then gets the childs nodes with all <see cref="PossibleStructureTypes"/> types.</param>
		/// <param name="taskId">Task ID.</param>
		public virtual void GetChildsAsync(bool cached, Type structureType, object taskId)
		{
			// Under Windows Forms the operation captures the calling thread's synchronization
			// context, so the completed event is raised back on that thread.
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (this.userStateToLifetimeGetChilds.SyncRoot)
			{
				// A task id may be used by only one running operation at a time. The id is
				// released in CompletionGetChilds.
				if (this.userStateToLifetimeGetChilds.Contains(taskId))
				{
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				}
				this.userStateToLifetimeGetChilds[taskId] = asyncOp;
			}
			ThreadStart ts = new ThreadStart(delegate
			{
				this.GetChildsCaller(asyncOp, cached, structureType);
			});
			Thread thread = new Thread(ts);
			thread.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
			thread.Start();
			zenmeVel.CommonUtils.Utilities.ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);
		}

		/// <summary>
		/// Function which is launched assyncronously for get childs.
		/// </summary>
		/// <param name="asyncOp">Asynchronous operation - control tast.</param>
		/// <param name="cached">false for reevaluation the cache of childs</param>
		/// <param name="structureType">The node structure type of the child nodes. If null, then gets the childs nodes with all <see cref="PossibleStructureTypes"/> types.</param>
		private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
		{
			Exception lastError = null;
			ReadOnlyCollection<INode> result = null;

			try
			{
				// Exceptions are caught here and passed through the event arguments, so nothing is
				// thrown on the worker thread.
				result = this.GetChilds(cached, structureType);
			}
			catch (Exception ex)
			{
				lastError = ex;
			}

			this.CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(lastError, false, asyncOp, result));
		}

		/// <summary>
		/// Event complete handler - launched in control thread.
		/// </summary>
		/// <param name="state">Event arguments.</param>
		private void CompletionGetChilds(object state)
		{
			GetChildsAsyncCompletedEventArgs agrs = state as GetChildsAsyncCompletedEventArgs;
			AsyncOperation asyncOp = (AsyncOperation)agrs.UserState;
			lock (this.userStateToLifetimeGetChilds.SyncRoot)
			{
				// The id is released before the event is posted, so a handler can start a new
				// operation with the same id.
				this.userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
			}
			asyncOp.PostOperationCompleted(GetChildsCompletedCaller, agrs);
		}

		/// <summary>
		/// Event complete handler - launched in main thread.
		/// </summary>
		/// <param name="state">Event arguments.</param>
		private void GetChildsCompletedCaller(object state)
		{
			if (!(state is GetChildsAsyncCompletedEventArgs))
			{
				throw new ArgumentNullException();
			}
			this.OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
		}

		/// <summary>
		/// Raises the <see cref="GetChildsCompleted"/> event.
		/// </summary>
		/// <param name="e">The <see cref="GetChildsAsyncCompletedEventArgs"/> instance containing the event data.</param>
		protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
		{
			if (GetChildsCompleted != null)
			{
				GetChildsCompleted(this, e);
			}
		}



		/// <summary>
		/// Parent server of this database.
		/// </summary>
		public INode ParentNode
		{
			get
			{
				return this.server;
			}
		}



		/// <summary>
		/// Releases all resources used by this database node.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by this database node and optionally releases the managed resources.
		/// </summary>
		/// <param name="fDisposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool fDisposing)
		{
		}



		public SQLResult ExecuteSQL(DataTable schemaTable, string sql)
		{
			if (schemaTable == null || sql == null)
			{
				throw new ArgumentNullException();
			}

			schemaTable.Rows.Clear();

			int numResult = 0;
			int numRows = 0;
			using (MySqlConnection connection = server.GetConnnection(this))
			{
				connection.Open();
				using (MySqlCommand cmd = connection.CreateCommand())
				{
					MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
					cmd.CommandText = sql;
					// ExecuteNonQuery returns -1 when there is no affected-row count. In that case
					// the statement runs a second time through the adapter to fill the schema
					// table.
					int res = cmd.ExecuteNonQuery();
					if (res > -1)
					{
						numResult = res;
					}
					else
					{
						// Adds the result columns to the caller's table when they are not already
						// present.
						adapter.MissingSchemaAction = MissingSchemaAction.Add;
						numRows = adapter.Fill(schemaTable);
					}
				}
			}
			return new SQLResult((ulong)numRows, (ulong)numResult, 1, schemaTable.Rows.Count > 0);
		}

		public ITable CreateTable(DataTable schema)
		{
			if (schema == null)
			{
				throw new ArgumentNullException();
			}


			ITable result;
			using (MySqlConnection connection = server.GetConnnection(this))
			{
				using (MySqlCommand command = connection.CreateCommand())
				{
					// Builds, for example for columns id and name with key id: CREATE TABLE `t`
					// (<id syntax>,<name syntax>, PRIMARY KEY (`id`)).
					StringBuilder queryBuilder = new StringBuilder();
					queryBuilder.Append("CREATE TABLE `");
					queryBuilder.Append(EscapeIdentifier(schema.TableName));
					queryBuilder.Append("` (");
					foreach (DataColumn column in schema.Columns)
					{
						queryBuilder.Append(server.GetFieldSyntax(column, command, schema.PrimaryKey));
						queryBuilder.Append(",");
					}
					if (schema.PrimaryKey.Length > 0)
					{
						queryBuilder.Append(" PRIMARY KEY (");
						foreach (DataColumn column in schema.PrimaryKey)
						{
							queryBuilder.Append("`" + EscapeIdentifier(column.ColumnName) + "`,");
						}
						// Removes the comma after the last key column.
						if (queryBuilder[queryBuilder.Length - 1] == ',')
						{
							queryBuilder = queryBuilder.Remove(queryBuilder.Length - 1, 1);
						}
						queryBuilder.Append("),");
					}
					// Removes the trailing comma after the last column or key clause, so the list
					// ends cleanly before the closing parenthesis.
					if (queryBuilder[queryBuilder.Length - 1] == ',')
					{
						queryBuilder = queryBuilder.Remove(queryBuilder.Length - 1, 1);
					}
					queryBuilder.Append(")");
					
					connection.Open();
					command.CommandText = queryBuilder.ToString();
					command.ExecuteNonQuery();
					// The returned node keeps the unescaped name.
					result = new Table(server, this, schema.TableName);
				}
			}
			return result;
		}

		public bool RenameTable(string oldTable, string newTable)
		{
			using (MySqlConnection connection = server.GetConnnection(this))
			{
				connection.Open();
				using (MySqlCommand command = connection.CreateCommand())
				{
					command.CommandText = string.Format("RENAME TABLE `{0}` TO `{1}`", EscapeIdentifier(oldTable), EscapeIdentifier(newTable));
					command.ExecuteNonQuery();
				}
				// This method always returns true when it gets this far; a failed rename surfaces
				// as an exception from ExecuteNonQuery.
				return true;
			}
		}

		/// <summary>
		/// Escapes a name for use inside backtick quotes.
		/// </summary>
		/// <param name="identifier">Name to escape.</param>
		/// <returns>Escaped name.</returns>
		private static string EscapeIdentifier(string identifier)
		{
			// Doubles each backtick, so a`b becomes a``b; null is returned unchanged.
			return identifier == null ? identifier : identifier.Replace("`", "``");
		}
	}
}
