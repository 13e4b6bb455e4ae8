/*
 * Represents one database on a SQL Server as a node in the host's tree. It lists the database's
 * base tables and views from the connection's schema collections, caching each list until a call
 * asks for fresh data, and offers the same listing on a background thread with a completion event.
 * It also writes and reads XML references to tables, views and virtual tables, creates and renames
 * tables, and runs arbitrary SQL. Operations that reach the server open their own connection from
 * the owning Server for that call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;

using zenmeVel.CommonUtils.Utilities;

using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

namespace zenmeVel.Modules.SQLServer.Nodes {
	public class Database : IDatabase, ITableParent, INode, ISQLExecutable { 

		#region Held Variables
		protected Server server;
		protected String name;
		/// <summary>
		/// Cached child lists, null until the first listing; a listing that asks for uncached data
		/// clears and refills them in place.
		/// </summary>
		protected List<INode> tableChilds;
		protected List<INode> viewChilds;
		/// <summary>
		/// Task IDs of pending GetChildsAsync calls, used to reject an ID that is still running.
		/// </summary>
		private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
		#endregion

		#region Constructor
		/// <summary>
		/// The name must not be empty, because it serves as the display text, the hash basis and
		/// the catalog restriction for schema queries.
		/// </summary>
		public Database(Server server, String name) {
			if (server == null || string.IsNullOrEmpty(name)) {
				throw new ArgumentNullException();
			}

			this.server = server;
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
		#endregion

		#region INode Members

		public INode ParentNode {
			get {
				return server;
			}
		}

		public Type[] PossibleStructureTypes {
			get {
				return new Type[] {
									  typeof(ITable), typeof(IView)
								  };
			}
		}

		public ReadOnlyCollection<INode> GetChilds(bool cached) {
			return GetChilds(cached, null);
		}

        /// <summary>
        /// Serializes listings, so synchronous and background calls never rebuild the caches at the
        /// same time.
        /// </summary>
        private object lockObject = new object();

		/// <summary>
		/// A null structureType returns tables followed by views, ITable or IView returns only that
		/// kind, and any other type returns an empty list. When cached is true and a list is
		/// already loaded, it is reused without a query; otherwise it is reloaded. The connection
		/// is opened even when both lists come from the cache.
		/// </summary>
		public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType) {
		    lock(lockObject) { 
		        List<INode> nodeChilds = new List<INode>();
		        using (SqlConnection connection = server.GetConnnection(this)) {
		            connection.Open();
		            if (structureType == null || structureType.Equals(typeof(ITable))) {
		                if (tableChilds == null || !cached) {
		                    if (tableChilds != null) {
		                        tableChilds.Clear();
		                    } else {
		                        tableChilds = new List<INode>();
		                    }
		                    // The restrictions are catalog, owner, name and type, so only base
		                    // tables of this database come back. Rows are sorted by columns 1 and
		                    // 2, the owner and the name, which also become each Table's owner and
		                    // name.
		                    DataTable nodes = connection.GetSchema("Tables", new String[4] {
		                                                                                       name, null, null, "BASE TABLE"
		                                                                                   });
		                    DataView view = new DataView(nodes);
		                    view.Sort = nodes.Columns[1].ColumnName + ", " + nodes.Columns[2].ColumnName;

		                    foreach (DataRowView row in view) {
		                        Table node = new Table(server, this, row[1].ToString(), row[2].ToString());
		                        tableChilds.Add(node);
		                    }
		                }
		                // The result is a new list, so a later uncached call that refills the
		                // cache does not change collections already returned.
		                nodeChilds.AddRange(tableChilds);
		            }

		            if (structureType == null || structureType.Equals(typeof(IView))) {
		                if (viewChilds == null || !cached) {
		                    if (viewChilds != null) {
		                        viewChilds.Clear();
		                    } else {
		                        viewChilds = new List<INode>();
		                    }
		                    // Views take three restrictions: catalog, owner and name.
		                    DataTable nodes = connection.GetSchema("Views", new String[3] {
		                                                                                      name, null, null
		                                                                                  });
		                    DataView view = new DataView(nodes);
		                    view.Sort = nodes.Columns[1].ColumnName + ", " + nodes.Columns[2].ColumnName;

		                    foreach (DataRowView row in view) {
		                        View node = new View(server, this, row[1].ToString(), row[2].ToString());
		                        viewChilds.Add(node);
		                    }
		                }
		                nodeChilds.AddRange(viewChilds);
		            }
		        }

		        return nodeChilds.AsReadOnly();
		    }
		}


		public event GetChildsCompletedEventHandler GetChildsCompleted;

		public virtual void GetChildsAsync(bool cached, object taskId) {
			GetChildsAsync(cached, null, taskId);
		}

		/// <summary>
		/// Runs GetChilds on a new thread. The task ID must not belong to a listing still pending
		/// on this database, and the thread is registered with the thread manager without a cancel
		/// callback.
		/// </summary>
		public virtual void GetChildsAsync(bool cached, Type structureType, object taskId) {
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
			lock (userStateToLifetimeGetChilds.SyncRoot) {
				if (userStateToLifetimeGetChilds.Contains(taskId)) {
					throw new ArgumentException("Task ID parameter must be unique", "taskId");
				}
				userStateToLifetimeGetChilds[taskId] = asyncOp;
			}

			ThreadStart del = delegate {
									   GetChildsCaller(asyncOp, cached, structureType);
								   };
			Thread thread = new Thread(del);
			thread.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
			thread.Start();
		   	zenmeVel.CommonUtils.Utilities.ThreadManager.GetThreadManager().Add(thread, null, asyncOp.UserSuppliedState);

		}

		/// <summary>
		/// Any exception is reported in the event arguments with a null result; Cancelled is always
		/// false.
		/// </summary>
		private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType) {
			Exception exception = null;
			ReadOnlyCollection<INode> results = null;
			try {
				results = GetChilds(cached, structureType);
			} catch (Exception e) {
				exception = e;
			}
			CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(exception, false, asyncOp, results));
		}

		/// <summary>
		/// The task ID is freed before the event is posted, so it is already available again by the
		/// time handlers run.
		/// </summary>
		private void CompletionGetChilds(Object state) {
			GetChildsAsyncCompletedEventArgs arg = state as GetChildsAsyncCompletedEventArgs;
			AsyncOperation asyncOp = ((AsyncCompletedEventArgs)arg).UserState as AsyncOperation;
			lock (userStateToLifetimeGetChilds.SyncRoot) {
				userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
			}
			asyncOp.PostOperationCompleted(GetChildsCompletedCaller, arg);
		}

		private void GetChildsCompletedCaller(object state) {
			if (state == null || !(state is GetChildsAsyncCompletedEventArgs)) {
				throw new ArgumentNullException();
			}
			OnGetChildsCompleted(state as GetChildsAsyncCompletedEventArgs);
		}


		protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e) {
			if (GetChildsCompleted != null) {
				GetChildsCompleted(this, e);
			}
		}

		#endregion

		#region IDatabase Members

		/// <summary>
		/// For "table" and "view" entries, a missing match among loaded nodes falls through to
		/// null. A "virtual" entry becomes a VirtualTable from its name. An unknown type, or no
		/// matching element, also gives null.
		/// </summary>
		internal IDataTable LoadDataTable(System.Xml.XmlElement element) {
			if (element == null) {
				return null;
			}

			// Only a table element whose type and name attributes exist and are not empty is
			// taken. Owner may be absent, and GetAttribute then yields an empty string.
			System.Xml.XmlNode node = element.SelectSingleNode("table[@type!=''][@name!='']");
			if (node is System.Xml.XmlElement) {
				String name = ((System.Xml.XmlElement) node).GetAttribute("name");
				String type = ((System.Xml.XmlElement) node).GetAttribute("type");
				String owner = ((System.Xml.XmlElement)node).GetAttribute("owner");
				if (type == "table") {
					// Once tables are cached, only a cached node with the saved owner and name
					// is returned, and otherwise the result is null. Before the first listing, a
					// new node is built from the saved owner and name instead.
					if(tableChilds != null) {
						foreach (Table t in tableChilds) {
							if (t.TableName == name && t.Owner == owner) {
								return t;
							}
						}
					} else { 
						return new Table(server, this, owner, name);
					}
				}
				if (type == "virtual") {
					return new zenmeVel.ModuleInterface.Classes.CopyProcess.Export.VirtualTable(this, name);
				}
				if (type == "view") {
					if(viewChilds != null) { 
						foreach (View v in viewChilds) {
							if (v.TableName == name && v.Owner == owner) {
								return v;
							}
						}
					} else {
						return new View(server, this, owner, name);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Counterpart of LoadDataTable: appends one table element describing the node. A null
		/// argument, or any IDataTable type other than the three handled, writes nothing. Virtual
		/// tables store only their ToString text as the name and no owner.
		/// </summary>
		internal void SaveDataTable(System.Xml.XmlElement element, IDataTable table) {
			if (element == null || table == null) {
				return;
			}

			if (!(table is zenmeVel.Modules.SQLServer.Nodes.View) && !(table is zenmeVel.Modules.SQLServer.Nodes.Table) && !(table is zenmeVel.ModuleInterface.Classes.CopyProcess.Export.VirtualTable)) {
				return;
			}

			System.Xml.XmlElement e = element.OwnerDocument.CreateElement("table");
			if (table is Table) {
				e.SetAttribute("type", "table");
				e.SetAttribute("name", ((Table) table).TableName);
				e.SetAttribute("owner", ((Table) table).Owner);
			} else if (table is zenmeVel.ModuleInterface.Classes.CopyProcess.Export.VirtualTable) {
				e.SetAttribute("type", "virtual");
				e.SetAttribute("name", ((zenmeVel.ModuleInterface.Classes.CopyProcess.Export.VirtualTable) table).ToString());
			} else if (table is View) {
				e.SetAttribute("type", "view");
				e.SetAttribute("name", ((View) table).TableName);
				e.SetAttribute("owner", ((View) table).Owner);
			}

			element.AppendChild(e);
		}

		/// <summary>
		/// Builds a single CREATE TABLE statement. Each column's definition comes from
		/// Server.GetFieldSyntax, followed by a PRIMARY KEY clause when the schema has key columns.
		/// The owner is the server's user name, or dbo when that is empty, and SchemaName wins
		/// whenever it is set.
		/// </summary>
		public ITable CreateTable(DataTable schema) {
			if (schema == null) {
				throw new ArgumentNullException();
			}

			using (SqlConnection conn = server.GetConnnection(this)) {
				using (SqlCommand command = conn.CreateCommand()) {
					String owner = server.Username;
					if (owner == "") {
						owner = "dbo";
					}
					if (server.SchemaName != null) {
						owner = server.SchemaName;
					}
					StringBuilder sql = new StringBuilder();
					sql.Append("CREATE TABLE [");
					sql.Append(owner);
					sql.Append("].[");
					sql.Append(schema.TableName);
					sql.Append("] (");
					foreach (DataColumn column in schema.Columns) {
						sql.Append(server.GetFieldSyntax(column, command, schema.PrimaryKey));
						sql.Append(",");
					}
					// Trailing commas are removed before each list is closed. With key columns Id
					// and Name, the statement ends "..., PRIMARY KEY ([Id],[Name]))"; without a
					// key, the comma after the last column is removed instead.
					if (schema.PrimaryKey.Length > 0) {
						sql.Append(" PRIMARY KEY (");
						foreach (DataColumn column in schema.PrimaryKey) {
							sql.Append("[" + column.ColumnName + "],");
						}
						if (sql[sql.Length - 1] == ',') {
							sql = sql.Remove(sql.Length - 1, 1);
						}
						sql.Append("),");
					}
					if (sql[sql.Length - 1] == ',') {
						sql = sql.Remove(sql.Length - 1, 1);
					}

					sql.Append(")");
					conn.Open();
					command.CommandText = sql.ToString();
					command.ExecuteNonQuery();
					// The node is built from the same owner and name used in the statement; it is
					// not added to the cached table list.
					return new Table(server, this, owner, schema.TableName);
				}
			}
		}

		/// <summary>
		/// Both names go to sp_rename as parameters. The method returns true whenever it returns; a
		/// failure surfaces as an exception from ExecuteNonQuery.
		/// </summary>
		public bool RenameTable(String oldTable, String newTable) {
			using (SqlConnection conn = server.GetConnnection(this)) {
				conn.Open();
				using (SqlCommand command = conn.CreateCommand()) {
					// oldTable is "owner.name"; the new name is the table's name alone.
					command.CommandText = "EXEC sp_rename @old, @new";
					command.Parameters.AddWithValue("@old", oldTable);
					command.Parameters.AddWithValue("@new", newTable);
					command.ExecuteNonQuery();
				}
			}

			return true;
		}

		#endregion

		#region IEquatable<Database>
		/// <summary>
		/// Databases are equal when their names match and their servers are equal. Hashing only the
		/// name keeps equal databases on the same hash.
		/// </summary>
		public override bool Equals(object obj) {
			Database d = obj as Database;
			if (d == null) {
				return false;
			}

			return d.name == this.name && d.server.Equals(this.server);
		}

		public override int GetHashCode() {
			return ToString().GetHashCode();
		}


		#endregion

		#region ISQLExecutable Members

		/// <summary>
		/// Clears schemaTable, then runs the SQL once with ExecuteNonQuery, and a non-negative
		/// count is taken as rows affected. A result of -1, which ADO.NET returns for statements
		/// such as SELECT, makes the adapter run the same command again and fill schemaTable,
		/// adding any columns it lacks. The result carries selected rows, affected rows, a 1, and
		/// whether schemaTable now holds rows.
		/// </summary>
		public zenmeVel.ModuleInterface.Classes.Support.Results.SQLResult ExecuteSQL(
			DataTable schemaTable, string sql) {
			if (schemaTable == null || sql == null) {
				throw new ArgumentNullException();
			}

			schemaTable.Rows.Clear();

			int rowsAffected = 0;
			int selectedRows = 0;

			using (SqlConnection connection = server.GetConnnection(this)) {
				connection.Open();
				using (SqlCommand command = connection.CreateCommand()) {
					SqlDataAdapter adapter = new SqlDataAdapter(command);
					command.CommandText = sql;
					int tmp = command.ExecuteNonQuery();
					if (tmp > -1) {
						rowsAffected = tmp;
					} else {
						adapter.MissingSchemaAction = MissingSchemaAction.Add;
						selectedRows = adapter.Fill(schemaTable);
					}
				}
			}

			return new zenmeVel.ModuleInterface.Classes.Support.Results.SQLResult((ulong)selectedRows, (ulong)rowsAffected, 1, (schemaTable.Rows.Count > 0));
		}

		#endregion
	}
}
