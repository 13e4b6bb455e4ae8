using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using System.ComponentModel;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using System.Globalization;
using zenmeVel.Modules.Paradox.Properties;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

namespace zenmeVel.Modules.Paradox.Nodes
{
	/// <summary>
	/// Represents a server node.
	/// </summary>
	public class Server : BaseServer, ISQLExecutable, ITableParent
	{
		public enum ParadoxFormat
		{
			Paradox3,
			Paradox4,
			Paradox5
		};

		/// <summary>
        /// Gets or sets a list of tables relativeTo the server.
		/// </summary>
        protected List<INode> tableChilds = null;

		/// <summary>
        /// Gets or sets a list of views relativeTo the server.
		/// </summary>
        protected List<INode> viewChilds = null;

        protected Module module;

        private object lockObject = new object();

        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
        private HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();

        /// <summary>
        /// Occurs when the GetChilds operation completes
        /// </summary>
        public override event GetChildsCompletedEventHandler GetChildsCompleted;

        /// <summary>
        /// Occurs when the TestConnection operation completes
        /// </summary>
        public override event AsyncCompletedEventHandler TestConnectionCompleted;


        private bool charSet1252;
		/// <summary>
		/// Gets or sets the file to load the database from.
		/// </summary>
		private string file = "";

        private string password = "";
        public string File
        {
            get { return file; }
            set { file = value; }
        }
        private ParadoxFormat paradoxFormat = ParadoxFormat.Paradox5;
        public ParadoxFormat CurrentParadoxFormat
        {
            get { return paradoxFormat; }
            set { paradoxFormat = value; }
        }

        private bool encryptPassword = true;
        public bool EncryptPassword
        {
            get { return encryptPassword; }
            set { encryptPassword = value; }
        }
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
		public bool CharSet1252
		{
			get { return charSet1252; }
			set { charSet1252 = value; }
		}

		/// <summary>
		/// Gets the type mappings from sql datatype to OleDbType
		/// </summary>
		private List<TypeDetail> types;
		internal class TypeDetail
		{
			string name = "";
			Type type;
			int columnSize;
			bool hasLength;
			bool hasPrecisionAndScale;
			public TypeDetail(string name, Type type, int columnSize, bool hasLength, bool hasPrecisionAndScale)
			{
				this.name = name;
				this.type = type;
				this.columnSize = columnSize;
				this.hasLength = hasLength;
				this.hasPrecisionAndScale = hasPrecisionAndScale;
			}
			public string Name
			{
				get
				{
					return name;
				}
			}
			public Type Type
			{
				get
				{
					return type;
				}
			}
			public int ColumnSize
			{
				get
				{
					return columnSize;
				}
			}
			public bool HasLength
			{
				get
				{
					return hasLength;
				}
			}
			public bool HasPrecisionAndScale
			{
				get
				{
					return hasPrecisionAndScale;
				}
			}
		}

		private Dictionary<int, int> adoTypeToDbType;

		protected void CreateTypeDetailListIfNecessary()
		{
			if (types != null)
				return;
			types = new List<TypeDetail>();
			adoTypeToDbType = new Dictionary<int,int>();
			try
			{
				// Every ADO type code from the provider's DataTypes schema is mapped, even
				// bigbinary, which is skipped just below; only the first row seen for a given code
				// is kept. Columns 22 and 1 of that schema row are read by position, so a provider
				// that orders its schema columns differently would break this map.
				using (OleDbConnection conn = GetConnnection())
				{
					conn.Open();
					DataTable dt = conn.GetSchema("DataTypes");
					foreach (DataRow row in dt.Rows)
					{
						// A duplicate ADO type code keeps the first DbType seen, because calling
						// Add with an existing key would throw.
						if (!adoTypeToDbType.ContainsKey(Convert.ToInt32(row.ItemArray[22].ToString())))
							adoTypeToDbType.Add(Convert.ToInt32(row.ItemArray[22].ToString()), Convert.ToInt32(row.ItemArray[1].ToString()));
						string name = row.ItemArray[0].ToString();
						// Don't let bigbinary columns through - as no way to mapping type from ado to dbType
						if (name.ToLower() == "bigbinary")
							continue;
						Type type = Type.GetType(row.ItemArray[5].ToString());
						int columnSize = Convert.ToInt32(row.ItemArray[2]);
						bool hasLength = name.ToLower().StartsWith("var");
						// A type counts as having precision and scale when the schema's column 10
						// is false. Any row without a length prefix ("var...") and without that
						// flag goes into the DDL with no size suffix.
						bool hasPrecisionAndScale = !Convert.ToBoolean(row.ItemArray[10]);
						types.Add(new TypeDetail(name, type, columnSize, hasLength, hasPrecisionAndScale));
					}
				}
			}
			catch (Exception ex)
			{
				module.Logger.LogError("CreateTypeDetailListIfNecessary", ex);
				// The lists are cleared after a failure, so a later call retries the load.
				// "throw ex" also resets the stack trace.
				types = null;
				adoTypeToDbType = null;
				throw ex;
			}
		}

		public OleDbType GetOleTypeFromAdo(int type)
		{
			CreateTypeDetailListIfNecessary();
			// Unknown ADO codes fall back to VarChar rather than failing, so a caller always gets
			// some OleDbType.
			if (adoTypeToDbType.ContainsKey(type))
				return (OleDbType)adoTypeToDbType[type];
			return OleDbType.VarChar;
		}

        /// <summary>
        /// Loads a table reference from the xml element.
        /// </summary>
        /// <param name="element">The xml element to load data from.</param>
        public override IDataTable LoadDataTable(XmlElement element)
        {
            if (element == null)
                return null;
            // Only a child "table" element that has both a non-empty type and a non-empty name is
            // accepted. Any type other than "table" or "virtual" yields null.
            XmlElement tableNode = element.SelectSingleNode("table[@type!=''][@name!='']") as XmlElement;
            if (tableNode != null)
            {
                string name = tableNode.GetAttribute("name");
                string type = tableNode.GetAttribute("type");
                if (type == "table")
                    return new Table(this, name);
                else if (type == "virtual")
                    return new VirtualTable(this, name);
            }
            return null;
        }

        /// <summary>
        /// Saves a table reference into the xml element.
        /// </summary>
        /// <param name="element">The xml element to save data to.</param>
        /// <param name="table">The table to save.</param>
        public override void SaveDataTable(XmlElement element, IDataTable table)
        {
            if (element == null || table == null)
                return;
            // Only a Table or a VirtualTable is saved, each with its type.
            if (!(table is VirtualTable) && !(table is Table))
                return;
            XmlElement tableNode = element.OwnerDocument.CreateElement("table");
            tableNode.SetAttribute("name", table.ToString());
            if (table is Table)
                tableNode.SetAttribute("type", "table");
            else
                tableNode.SetAttribute("type", "virtual");
            element.AppendChild(tableNode);
        }

        static readonly string defaultType = "MEMO";
        static readonly Type defaultStandardType = typeof(string);
        /// <summary>
        /// Picks the provider type whose .NET type matches. When several match, the smallest column
        /// size that still fits the length wins. For example, with sizes 255 and 65535 and a length
        /// of 300, the 65535 type is chosen. A length larger than every size gets the largest type.
        /// </summary>
        internal TypeDetail GetOriginalType(Type adoType, int? length)
		{
            if (adoType == null)
                throw new ArgumentNullException();
			// Get list of possible types
			CreateTypeDetailListIfNecessary();
			List<TypeDetail> possibleTypes = new List<TypeDetail>();
			foreach (TypeDetail pt in types)
				if (adoType.Equals(pt.Type))
					possibleTypes.Add(pt);
			if (possibleTypes.Count == 1)
				return possibleTypes[0];
			else if (possibleTypes.Count > 1)
			{
				// Sort in ascending size order
                possibleTypes.Sort(delegate(TypeDetail t1, TypeDetail t2){ return Comparer<int>.Default.Compare(t1.ColumnSize, t2.ColumnSize); });
				// Return first in list if no length specified
                if (!length.HasValue)
					return possibleTypes[0];
				// Get size closest to length
				foreach(TypeDetail t in possibleTypes) 
					if (t.ColumnSize >= length.Value)
						return t;
                // No candidate is big enough for the requested length, so the largest available
                // type is returned.
                return possibleTypes[possibleTypes.Count - 1];
			}
            // No provider type maps to this .NET type, so the column falls back to MEMO with size
            // 255 and a length suffix.
            return new TypeDetail(defaultType, defaultStandardType, 255, true, false);
		}

		/// <summary>
		/// Creates an instance of a <see cref="Server" />.
		/// </summary>
		public Server(Module module)
		{
		    this.module = module;
		}
        #region IServer Members

        public override IModule Module
        {
            get
            {
                return module;
            }
        }
        public override string ToString()
        {
            string result = "";
            // The display name is the last folder segment of the path. For example,
            // "C:\data\sales\" gives "sales", because empty entries are removed. An empty path
            // falls back to the module's name.
            string[] dirs = file.Split(new char[] { System.IO.Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            if (dirs.Length > 0)
                result = dirs[dirs.Length - 1];
            if (String.IsNullOrEmpty(result)) // blank
                result = module.ToString();
            return result;
        }
        #endregion

        #region INode Members

        /// <summary>
        /// Returns the parent <see cref="INode" /> of this <see cref="INode" />.  If no parent returns null. Useful
        /// when used in conjuction with the LoadXml to create lists of database structures without
        /// actually connecting to database (like when creating a list of tables from the server node).
        /// </summary>
        public override INode ParentNode
        {
            get{ return null; }
        }

        /// <summary>
        /// Returns the structure types this node can contain.
        /// </summary>
        public override Type[] PossibleStructureTypes
        {
            get { return new Type[] { typeof(ITable) }; }
        }

        /// <summary>
        /// Returns a <see cref="ReadOnlyCollection"/> of <see cref="INode"/>s the represent all the child structures.  This list contains instances of 
        /// <see cref="Table"/>s.
        /// </summary>
        /// <param name="cached">Informs the server node to either refresh its internal cache or use the cache to 
        ///                      populate the list</param>
        /// <returns>A <see cref="ReadOnlyCollection{INode}"/>of the child data structures of the current structure</returns>
        public override ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return GetChilds(cached, null);
        }
        public override ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            // The same lock guards the child cache, the connection test and the XML load and save,
            // so a background refresh cannot interleave with settings being changed.
            lock (this.lockObject)
            {
                List<INode> childs = new List<INode>();
                using (OleDbConnection conn = this.GetConnnection())
                {
                    conn.Open();
                    if (structureType == null || structureType.Equals(typeof(ITable)))
                    {
                        // A non-cached request clears and reuses the existing list instead of
                        // replacing it. Children returned earlier are copies in a read-only
                        // wrapper, so they are not affected.
                        if (this.tableChilds == null || cached == false)
                        {
                            if (this.tableChilds != null)
                                this.tableChilds.Clear();
                            else
                                this.tableChilds = new List<INode>();
                            // Restricting the fourth schema restriction to "TABLE" leaves system
                            // tables and views out. Column 2 holds the table name and also sets
                            // the sort order.
                            DataTable tables = conn.GetSchema("Tables", new string[] { null, null, null, "TABLE" });
                            DataView dv = new DataView(tables);
                            dv.Sort = tables.Columns[2].ColumnName;
                            foreach (DataRowView row in dv)
                            {
                                Table table = new Table(this, row[2].ToString());
                                this.tableChilds.Add(table);
                            }
                        }
                        childs.AddRange(this.tableChilds);
                    }
                }
                // A structure type other than ITable still opens a connection but returns an empty
                // list.
                return childs.AsReadOnly();
            }
        }
        #endregion

        internal OleDbConnection GetConnnection()
        {
            return new OleDbConnection(GetConnectionString());
        }

        private string GetConnectionString()
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            // The data source is the folder path, and the Extended Properties value picks the Jet
            // Paradox ISAM version. Any value other than Paradox3 or Paradox4 is treated as 5.x.
            builder.DataSource = file;
            builder.Provider = "Microsoft.Jet.OLEDB.4.0";
            if (paradoxFormat == ParadoxFormat.Paradox3)
                builder.Add("Extended Properties", "Paradox 3.x");
            else if (paradoxFormat == ParadoxFormat.Paradox4)
                builder.Add("Extended Properties", "Paradox 4.x");
            else
                builder.Add("Extended Properties", "Paradox 5.x");
            // The password key is left out entirely when no password is set, so an empty value is
            // never sent to Jet.
            if (! String.IsNullOrEmpty(password))
                builder.Add("Jet OLEDB:Database Password", password);
            // Persist Security Info is set to False so the password cannot be read back from the
            // connection string of an open connection.
            builder.Add("Persist Security Info", "False");
            return builder.ConnectionString;
        }

        #region Async methods
        /// <summary>
        /// Populates child structures asynchronously.  Check <see cref="ReadOnlyCollection{INode}"/> for more details
        /// </summary>
        /// <param name="cached">Informs the structure to either refresh its internal cache or use the cache to 
        ///                      populate its properties</param>
        /// <param name="taskId">A unique object used to track the external caller's asynchronous operation.</param>
        public override void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }
        public override void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            // The operation is created before the uniqueness check. A duplicate taskId throws, and
            // no thread is started for it.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                if (userStateToLifetimeGetChilds.Contains(taskId))
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                // The entry is removed in CompletionGetChilds whether the work succeeds or fails,
                // so the taskId can be used again once the completion event has been posted.
                userStateToLifetimeGetChilds[taskId] = asyncOp;
            }
            ThreadStart ts = new ThreadStart(delegate() { this.GetChildsCaller(asyncOp, cached, structureType); });
            Thread t = new Thread(ts);
            t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Raises the <see cref="M:Server.GetChildsCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:AsyncCompletedEventArgs"/> that contains the event data.</param>
        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (GetChildsCompleted != null)
                GetChildsCompleted(this, e);
        }

        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception e = null;
            ReadOnlyCollection<INode> result = null;
            // do the actual work
            try
            {
                result = this.GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                e = ex;
            }
            // Exceptions are passed back through the event args instead of escaping the worker
            // thread, where they would end the process.
            CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, result));
        }

        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs args = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)args.UserState;
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }
            // PostOperationCompleted marshals the event onto the context captured when the
            // operation was created, usually the UI thread in Windows Forms.
            asyncOp.PostOperationCompleted(GetChildsCompletedCaller, args);
        }

        private void GetChildsCompletedCaller(object state)
        {
            if (!(state is GetChildsAsyncCompletedEventArgs))
                throw new System.ArgumentNullException();
            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }




        /// <summary>
        /// Tests whether a connection to the server can be opened.
        /// </summary>
        public override bool TestConnection()
        {
            lock (lockObject)
            {
                using (OleDbConnection conn = GetConnnection())
                {
                    try
                    {
                        // Failure is reported by an exception from Open, never by returning false.
                        conn.Open();
                        return true;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Connects to the server asynchronously.  Check <see cref="AsyncCompletedEventArgs"/> for more details.
        /// </summary>
        /// <param name="taskId">A unique object used to track the external caller's asynchronous operation.</param>
        public override void TestConnectionAsync(object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                if (userStateToLifetimeTestConnection.Contains(taskId))
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                userStateToLifetimeTestConnection[taskId] = asyncOp;
            }
            ThreadStart ts = new ThreadStart(delegate() { this.TestConnectionCaller(asyncOp); });
            Thread t = new Thread(ts);
            t.Name = this.GetType().AssemblyQualifiedName + ": TestConnectionAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Raises the <see cref="M:Server.TestConnectionCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:AsyncCompletedEventArgs"/> that contains the event data.</param>
        protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
        {
            if (TestConnectionCompleted != null)
                TestConnectionCompleted(this, e);
        }

        private void TestConnectionCaller(AsyncOperation asyncOp)
        {
            Exception e = null;
            // do the actual work
            try
            {
                this.TestConnection();
            }
            catch (Exception ex)
            {
                e = ex;
            }
            CompletionTestConnection(new AsyncCompletedEventArgs(e, false, asyncOp));
        }

        private void CompletionTestConnection(object state)
        {
            AsyncCompletedEventArgs args = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)args.UserState;
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
            }
            asyncOp.PostOperationCompleted(TestConnectionCompletedCaller, args);
        }

        private void TestConnectionCompletedCaller(object state)
        {
            if (!(state is AsyncCompletedEventArgs))
                throw new System.ArgumentNullException();
            OnTestConnectionCompleted((AsyncCompletedEventArgs)state);
        }
        #endregion


        private string Encrypt(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            // The uppercased token is passed as extra entropy and the CurrentUser scope is used,
            // so only the same Windows user with the same token can decrypt the value.
            byte[] encrypted = ProtectedData.Protect(bytes, Encoding.UTF8.GetBytes(TOKEN_ENCRYPTION.ToUpper()), DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encrypted);
        }

        private string Decrypt(string data)
        {
            byte[] bytes = Convert.FromBase64String(data);
            byte[] decrypted = ProtectedData.Unprotect(bytes, Encoding.UTF8.GetBytes(TOKEN_ENCRYPTION.ToUpper()), DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(decrypted);
        }

		/// <summary>
		/// Load in the information from the xml element, looks for 'file'
		///  as the name of the nodes.  If node can not be found then no exception 
		/// is raised, and each item is defaulted.
		/// </summary>
		/// <param name="element">The xml element to load data from.</param>
		public override void LoadXML(XmlElement element)
		{
			if (element == null)
				return;
			try
			{
				lock (lockObject)
				{
					// Load the file name from an element
					XmlNode node = element.SelectSingleNode("file[text()!='']");
					// A missing or empty file element leaves the current file path unchanged,
					// while encryptPassword and charSet1252 are reset to their defaults first.
					if (node != null)
						this.file = node.InnerText.Trim();
					// Use password encryption flag from an element
					try
					{
                        this.encryptPassword = true;
                        node = element.SelectSingleNode("encryptPassword[text()!='']");
                        if (node != null)
                            this.encryptPassword = Convert.ToBoolean(node.InnerText.Trim());
					}
					catch
					{}
					// Use character set from an element
					try
					{
                        this.charSet1252 = false;
                        node = element.SelectSingleNode("charSet1252[text()!='']");
                        if (node != null)
                            this.charSet1252 = Convert.ToBoolean(node.InnerText.Trim());
					}
					catch
					{}
                    // encryptPassword must be read before the password, because it decides whether
                    // the stored text is decrypted. A decrypt failure jumps to the outer catch, so
                    // the format is not loaded either.
                    if (!encryptPassword)
                    {
                        node = element.SelectSingleNode("password[text()!='']");
                        if (node != null)
                            this.password = node.InnerText.Trim();
                    }
                    else
                    {
                        node = element.SelectSingleNode("password[text()!='']");
                        if (node != null)
                            this.password = Decrypt(node.InnerText.Trim());
                    }
                    // Get the format from the element
                    try
                    {
                        node = element.SelectSingleNode("paradoxFormat[text()!='']");
                        if (node != null)
                            this.paradoxFormat = (ParadoxFormat)Enum.Parse(typeof(ParadoxFormat), node.InnerText.Trim());
                    }
                    catch { }
				}
			}
			catch(Exception e)
			{
                this.Module.Logger.LogInfo(Resources.UnableToLoadConnectionProperties, e);
			}
		}


		/// <summary>Save the destination specific data into xml
		///</summary>
		///<param name="element">
		///Save the properties for this element to an XmlElement.
		///</param>
		public override void SaveXML(XmlElement element)
		{
			if (element == null)
				return;
			try
			{
				lock (lockObject)
				{
					XmlElement fileNode = element.OwnerDocument.CreateElement("file");
					fileNode.InnerText = this.file;
					element.AppendChild(fileNode);

					// The password element is written even when it is empty. LoadXML skips empty
					// text, so an empty password round-trips.
					XmlElement encryptedNode = element.OwnerDocument.CreateElement("password");
					if (encryptPassword)
						encryptedNode.InnerText = Encrypt(this.password);
					else
						encryptedNode.InnerText = this.password;
					element.AppendChild(encryptedNode);

					// Add new element
					XmlElement charset = element.OwnerDocument.CreateElement("charSet1252");
					charset.InnerText = Convert.ToString(this.charSet1252);
					element.AppendChild(charset);

					XmlElement encryptNode = element.OwnerDocument.CreateElement("encryptPassword");
					encryptNode.InnerText = Convert.ToString(this.encryptPassword);
					element.AppendChild(encryptNode);

					XmlElement formatNode = element.OwnerDocument.CreateElement("paradoxFormat");
					formatNode.InnerText = Convert.ToString(this.paradoxFormat);
					element.AppendChild(formatNode);
				}
			}
			catch(Exception e)
			{
                this.Module.Logger.LogInfo(Resources.UnableTSaveConnectionProperties, e);
			}
		}

		public override object Clone()
		{
            Server server = new Server(module);
            server.file = file;
			server.password = password;
			server.charSet1252 = charSet1252;
			server.encryptPassword = encryptPassword;
			server.paradoxFormat = paradoxFormat;
			return server;
		}

		public override bool Equals(object obj)
		{
			Server server = obj as Server;
			if (server == null)
				return false;
			// Equality covers every setting that is saved. GetHashCode uses only the display name,
			// so objects that are equal always have equal hashes.
			if (server.file != file || 
                server.password != password || 
				server.charSet1252 != charSet1252 || 
                server.encryptPassword != encryptPassword || 
				server.paradoxFormat != paradoxFormat
                )
				return false;
			return true;
		}

		public override int GetHashCode()
		{
            return this.ToString().GetHashCode();
		}

        public override void Dispose()
        {
        }
        public ITable CreateTable(DataTable schema)
		{
			if (schema == null)
				throw new ArgumentNullException();
			using(OleDbConnection conn = GetConnnection())
			using(OleDbCommand cmd = conn.CreateCommand())
			{
				// The SQL is built as a CREATE TABLE statement with one field clause per column,
				// followed by an optional PRIMARY KEY clause. Trailing commas are stripped so that
				// no empty item is left before the closing parenthesis.
				StringBuilder sql = new StringBuilder();
				sql.Append("CREATE TABLE [");
				sql.Append(schema.TableName);
				sql.Append("] (");
				foreach (DataColumn dc in schema.Columns)
				{
					sql.Append(GetFieldSyntax(dc, schema.PrimaryKey));
					sql.Append(",");
				}
				if (schema.PrimaryKey.Length > 0)
				{
					sql.Append(" PRIMARY KEY (");
					foreach (DataColumn dc in schema.PrimaryKey)
					{
						sql.Append("[" + dc.ColumnName + "],");
					}
					if (sql[sql.Length - 1] == ',')
						sql = sql.Remove(sql.Length - 1, 1);
					sql.Append("),");
				}
				if (sql[sql.Length - 1] == ',')
					sql = sql.Remove(sql.Length - 1, 1);
				sql.Append(")");
				conn.Open();
				cmd.CommandText = sql.ToString();
				cmd.ExecuteNonQuery();
				return new Table(this, schema.TableName);
			}
		}
		public bool RenameTable(string oldTable, string newTable)
		{
			return false;
		}

		static readonly string TOKEN_ENCRYPTION = "ENTROPY-PLACEHOLDER";

        internal string GetFieldSyntax(DataColumn column, DataColumn[] primaries)
		{
			StringBuilder sql = new StringBuilder();
			sql.Append("[" + column.ColumnName + "] ");
			// Work out length if set
            int length = column.MaxLength;
			// A "::fieldLength" int extended property overrides MaxLength, so the source length is
			// kept. MaxLength is -1 when no limit is set, which is treated as having no length.
			if (column.ExtendedProperties.Contains("::fieldLength") && column.ExtendedProperties["::fieldLength"] is int)
				length = (int)column.ExtendedProperties["::fieldLength"];
			// Work out original column type
			Type type = column.DataType;
            TypeDetail origType = this.GetOriginalType(type, length <= 0 ? null : (int?)length);
			// work back from date to create field
            if (column.AutoIncrement)
			{
				// An AUTOINCREMENT column takes seed and step, and omits the type, size and NOT
				// NULL parts.
				sql.Append("AUTOINCREMENT(");
				sql.Append(column.AutoIncrementSeed.ToString());
				sql.Append(",");
				sql.Append(column.AutoIncrementStep.ToString());
				sql.Append(") ");
			}
			else
			{
				sql.Append(origType.Name + " ");
                if (length > 0)
				{
					if ((origType.HasLength || origType.HasPrecisionAndScale))
                    {
                        sql.Append("(" + length.ToString(CultureInfo.InvariantCulture));
                        if (origType.HasPrecisionAndScale && column.ExtendedProperties.Contains("::fieldScale") && column.ExtendedProperties["::fieldScale"] is int)
                        {
                            sql.Append("," + ((int)column.ExtendedProperties["::fieldScale"]).ToString(CultureInfo.InvariantCulture));
                        }
                        sql.Append(") ");
                    }
				}
				else if (origType.HasLength && origType.ColumnSize >= 0)
					sql.Append("(" + origType.ColumnSize.ToString(CultureInfo.InvariantCulture) + ") ");
				if (column.AllowDBNull == false)
					sql.Append("NOT NULL ");
			}
			// Every part ends with a space, so only the final trailing one is trimmed.
			if (sql[sql.Length - 1] == ' ')
				sql = sql.Remove(sql.Length -1, 1);
			return sql.ToString();
		}

		private bool IsPrimary(DataColumn[] primaries, string name)
		{
			foreach (DataColumn p in primaries)
				if (p.ColumnName.ToLower() == name.ToLower())
					return true;
			return false;
		}

        public SQLResult ExecuteSQL(DataTable schemaTable, string sql)
        {
            if (schemaTable == null || sql == null)
                throw new ArgumentNullException();
            schemaTable.Rows.Clear();
            int recordsAffected = 0;
            int columnsAffected = 0;
            using (OleDbConnection conn = this.GetConnnection())
            {
                conn.Open();
                using (OleDbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // The statement runs once: a row-returning statement is loaded into the schema
                    // table, adding any columns it is missing; others report their row count.
                    using (OleDbDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.FieldCount == 0)
                            recordsAffected = Math.Max(reader.RecordsAffected, 0);
                        else
                        {
                            schemaTable.Load(reader);
                            columnsAffected = schemaTable.Rows.Count;
                        }
                    }
                }
            }
            // columnsAffected actually holds the number of rows filled, not columns, because Fill
            // returns a row count.
            return new SQLResult((ulong)columnsAffected, (ulong)recordsAffected, 1, schemaTable.Rows.Count > 0);
        }
	}
}
