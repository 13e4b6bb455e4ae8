/*
 * Represents one Access database file as a server node. It builds OLE DB connection strings from
 * the stored file, format, user and password, lists the file's tables and views as child nodes,
 * and creates tables or runs SQL against the file. Type choices for generated DDL come from the
 * provider's DataTypes schema, which CreateTypeDetailListIfNecessary reads once and which
 * GetOriginalType, GetOleTypeFromAdo and GetFieldSyntax then share. GetChilds and TestConnection
 * each have an asynchronous variant that runs on a new thread, tracks the caller's task id in a
 * dictionary until completion, and raises the completion event through the AsyncOperation's
 * captured context. Connection settings round-trip through LoadXML and SaveXML, where the password
 * is stored either as plain text or protected with the Windows data protection API for the current
 * user.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Threading;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using zenmeVel.CommonUtils.Utilities;
using System.Collections.Generic;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using System.Collections.Generic;

using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using System.Text;
using System.Globalization;
using zenmeVel.Modules.Access.Properties;

namespace zenmeVel.Modules.Access.Nodes
{
    /// <summary>
    /// Every database call here opens its own short-lived connection from GetConnnection and
    /// disposes it before returning.
    /// </summary>
    public class Server : BaseServer, ISQLExecutable, ITableParent
    {
        #region Def

        /// <summary>
        /// Holds one row of the provider's DataTypes schema as used for DDL: the type name written
        /// into CREATE TABLE, the .NET type it maps to, its column size, whether it takes a length
        /// (names starting with "var"), and whether it takes precision and scale.
        /// </summary>
        internal class TypeDetail
        {
            #region Const

            private string name = "";
            public TypeDetail(string name, Type type, int columnSize, bool hasLength, bool hasPrecisionAndScale)
            {
                this.name = name;
                this.type = type;
                this.columnSize = columnSize;
                this.hasLength = hasLength;
                this.hasPrecisionAndScale = hasPrecisionAndScale;
            }

            #endregion
            #region Abblidung

            public string Name
            {
                get
                {
                    return name;
                }
            }

            #endregion
            #region Eig

            private Type type;

            public Type Type
            {
                get
                {
                    return type;
                }
            }
            private int columnSize;

            public int ColumnSize
            {
                get
                {
                    return columnSize;
                }
            }
            private bool hasLength;

            public bool HasLength
            {
                get
                {
                    return hasLength;
                }
            }
            private bool hasPrecisionAndScale;

            public bool HasPrecisionAndScale
            {
                get
                {
                    return hasPrecisionAndScale;
                }
            }

            #endregion
        }
        /// <summary>
        /// Access server format.
        /// </summary>
        public enum AccessFormat
        {
            /// <summary>
            /// Microsoft Access 2000 database format
            /// </summary>
            Access2000,
            /// <summary>
            /// Microsoft Access 2007 database format
            /// </summary>
            Access2007
        }
        /// <summary>
        /// Fallback used by GetOriginalType when no provider type maps to the requested .NET type;
        /// it is paired there with a size of 255 and the length flag set.
        /// </summary>
        static readonly string defaultType = "TEXT";
        static readonly Type defaultStandardType = typeof(string);

        #endregion
        #region Eig

        /// <summary>
        /// Cached child lists filled by GetChilds. They are null until the first read, and a
        /// non-cached read clears and refills them in place.
        /// </summary>
        protected List<INode> tableChilds;

        protected List<INode> viewChilds;

        private string file = "";

        public string File
        {
            get
            {
                return file;
            }
            set
            {
                file = value;
            }
        }
        /// <summary>
        /// Chooses the OLE DB provider in GetConnectionString: Access2000 selects the Jet 4.0
        /// provider, and any other value selects the ACE 12.0 provider.
        /// </summary>
        private AccessFormat accessFormat = AccessFormat.Access2000;

        public AccessFormat CurrentAccessFormat
        {
            get
            {
                return accessFormat;
            }
            set
            {
                accessFormat = value;
            }
        }

        private string username = "";

        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }

        /// <summary>
        /// Decides how SaveXML writes the password and how LoadXML reads it back; the flag is saved
        /// next to the password so the two stay matched.
        /// </summary>
        private bool encryptPassword = true;

        public bool EncryptPassword
        {
            get
            {
                return encryptPassword;
            }
            set
            {
                encryptPassword = value;
            }
        }

        private string password = "";

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        /// <summary>
        /// Both collections stay null until CreateTypeDetailListIfNecessary succeeds.
        /// adoTypeToDbType maps the number read from one DataTypes column to the provider type
        /// number that GetOleTypeFromAdo casts to OleDbType.
        /// </summary>
        private List<TypeDetail> types;

        private Dictionary<int, int> adoTypeToDbType;
        #endregion
        #region Konst

        /// <summary>
        /// Serializes GetChilds, TestConnection, LoadXML and SaveXML on this instance, so the async
        /// worker threads and direct callers do not refill the child caches or read the settings at
        /// the same time.
        /// </summary>
        private object lockObject = new object();

        protected Module module;

        #endregion
        #region Init

        /// <summary>
        /// The module supplies the logger used for errors and the fallback text in ToString.
        /// </summary>
        public Server(Module module)
        {
            this.module = module;
        }

        public override IModule Module
        {
            get
            {
                return module;
            }
        }

		#endregion
		#region Methoden

		/// <summary>
		/// Uses the database file name without folder or extension, so Sales.mdb gives Sales; when
		/// no file is set it falls back to the module's text. GetHashCode depends on this value.
		/// </summary>
		public override string ToString()
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(file);
            if (string.IsNullOrEmpty(name))
            {
                name = module.ToString();
            }
            return name;
        }

        protected void CreateTypeDetailListIfNecessary()
        {
            // The lists are built once per instance and then reused. A failed load clears both
            // collections again, so a later call retries.
            if (types != null) { return; }

            types = new List<TypeDetail>();
            adoTypeToDbType = new Dictionary<int, int>();
            try
            {
                using (OleDbConnection connection = GetConnnection())
                {
                    connection.Open();
                    // Each schema row describes one provider data type, and its columns are read
                    // by position below.
                    DataTable table = connection.GetSchema("DataTypes");
                    foreach (DataRow row in table.Rows)
                    {
                        // Column 22 is the key and column 1 the value. When two rows share a key
                        // the first one wins, because a second Add would throw.
                        if (!adoTypeToDbType.ContainsKey(System.Convert.ToInt32(row.ItemArray[22].ToString())))
                        {
                            adoTypeToDbType.Add(System.Convert.ToInt32(row.ItemArray[22].ToString()), System.Convert.ToInt32(row.ItemArray[1].ToString()));
                        }

                        string name = row.ItemArray[0].ToString();
                        // Types named bigbinary, in any case, are left out of the DDL type list,
                        // but their key has already been added to the mapping above.
                        if (name.ToLower() == "bigbinary") { continue; }

                        // Column 5 holds a .NET type name resolved with Type.GetType. If it cannot
                        // be resolved, the entry's Type is null and GetOriginalType never matches
                        // it.
                        Type type = Type.GetType(row.ItemArray[5].ToString());
                        int columnSize = Convert.ToInt32(row.ItemArray[2]);
                        bool hasLength = name.ToLower().StartsWith("var");
                        // A true value in column 10 means the type gets no precision and scale in
                        // generated DDL.
                        bool hasPrecisionAndScale = !Convert.ToBoolean(row.ItemArray[10]);

                        types.Add(new TypeDetail(name, type, columnSize, hasLength, hasPrecisionAndScale));
                    }
                }
            }
            catch (Exception ex)
            {
                // The caches are reset before rethrowing, so the next call reads the schema again
                // instead of using a half-filled list.
                module.Logger.LogError("CreateTypeDetailListIfNecessary", ex);
                types = null;
                adoTypeToDbType = null;
                throw ex;
            }
        }

        /// <summary>
        /// The first call opens a connection to load the type tables. A key the mapping has no
        /// entry for gives OleDbType.VarChar.
        /// </summary>
        public OleDbType GetOleTypeFromAdo(int type)
        {
            CreateTypeDetailListIfNecessary();
            if (adoTypeToDbType.ContainsKey(type))
            {
                return (OleDbType)adoTypeToDbType[type];
            }
            else
            {
                return OleDbType.VarChar;
            }
        }

        /// <summary>
        /// Rebuilds a table node from the first table child with non-empty type and name
        /// attributes, as written by SaveDataTable. A null element, no matching child, or a type
        /// other than table, view or virtual returns null.
        /// </summary>
        public override zenmeVel.ModuleInterface.Interfaces.DataObject.IDataTable LoadDataTable(XmlElement element)
        {
            if (element == null)
            {
                return null;
            }

            XmlNode node = element.SelectSingleNode("table[@type!=''][@name!='']");
            if (node is XmlElement)
            {
                string name = ((XmlElement)node).GetAttribute("name");
                string type = ((XmlElement)node).GetAttribute("type");
                if (type == "table")
                {
                    return new Table(this, name);
                }
                else if (type == "view")
                {
                    return new View(this, name);
                }
                else if (type == "virtual")
                {
                    return new VirtualTable(this, name);
                }
            }

            return null;
        }

        /// <summary>
        /// Appends one table element that holds the node's ToString as its name and its kind as its
        /// type, so LoadDataTable can recreate the same node class.
        /// </summary>
        public override void SaveDataTable(XmlElement element, zenmeVel.ModuleInterface.Interfaces.DataObject.IDataTable table)
        {
            if (element == null || table == null) { return; }
            // Any IDataTable other than a Table, View or VirtualTable is skipped silently, and
            // nothing is appended.
            if (!(table is VirtualTable) && !(table is Table) && !(table is View)) { return; }

            XmlElement xTable = element.OwnerDocument.CreateElement("table");
            xTable.SetAttribute("name", table.ToString());
            if (table is Table)
            {
                xTable.SetAttribute("type", "table");
            }
            else if (table is View)
            {
                xTable.SetAttribute("type", "view");
            }
            else if (table is VirtualTable)
            {
                xTable.SetAttribute("type", "virtual");
            }

            element.AppendChild(xTable);
        }

        /// <summary>
        /// Picks the provider type for a .NET type. A single match is returned directly. With
        /// several, the matches are sorted by ColumnSize, and the smallest one that holds the
        /// length wins, or else the largest. For example, matches of size 50 and 255 give 50 with
        /// no length, 255 for length 100, and 255 for length 300. A type with no match yields a new
        /// TEXT entry of size 255. Sorting works on a fresh list, so the shared types list keeps
        /// its order.
        /// </summary>
        internal TypeDetail GetOriginalType(System.Type adoType, int? length)
        {
            if (adoType == null) { throw new ArgumentNullException(); }
            // This loads the type tables on first use, which opens a connection and may throw.
            CreateTypeDetailListIfNecessary();

            List<TypeDetail> options = new List<TypeDetail>();
            foreach (TypeDetail td in types)
            {
                if (adoType.Equals(td.Type))
                {
                    options.Add(td);
                }
            }

            if (options.Count == 1)
            {
                return options[0];
            }
            else if (options.Count > 1)
            {
                options.Sort(new Comparison<TypeDetail>(
                                 delegate(TypeDetail t1, TypeDetail t2)
                                 {
                                     return Comparer<int>.Default.Compare(t1.ColumnSize, t2.ColumnSize);
                                 }
                             ));

                if (!length.HasValue)
                {
                    return options[0];
                }
                else
                {
                    foreach (TypeDetail el in options)
                    {
                        if (el.ColumnSize >= length.Value)
                        {
                            return el;
                        }
                    }
                    return options[options.Count - 1];
                }
            }
            else
            {
                return new TypeDetail(defaultType, defaultStandardType, 255, true, false);
            }
        }
        /// <summary>
        /// Always returns null, so a server has no parent node.
        /// </summary>
        public override INode ParentNode
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Lists the two child kinds that GetChilds can filter by; passing either one there limits
        /// the read to that kind.
        /// </summary>
        public override Type[] PossibleStructureTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.ITable),
                    typeof(zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.IView)
                };
            }
        }

        public override ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return GetChilds(cached, null);
        }

        /// <summary>
        /// Returns tables first and then views, each sorted by name. A null structureType returns
        /// both kinds, ITable or IView returns one kind, and any other type returns an empty
        /// collection. With cached set to true, each kind is read from the database once and then
        /// served from the cache.
        /// </summary>
        public override ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            lock (lockObject)
            {
                List<INode> result = new List<INode>();

                // The connection is opened even when both lists come from the cache, so a cached
                // call still throws if the file cannot be opened.
                using (OleDbConnection connection = GetConnnection())
                {
                    connection.Open();

                    if (structureType == null || structureType.Equals(typeof(zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.ITable)))
                    {
                        if (tableChilds == null || !cached)
                        {
                            // The cached list is cleared in place rather than replaced.
                            // Collections returned earlier are unaffected because each result
                            // holds its own copy of the references.
                            if (tableChilds != null)
                            {
                                tableChilds.Clear();
                            }
                            else
                            {
                                tableChilds = new List<INode>();
                            }

                            // The fourth restriction keeps only rows whose table type is TABLE.
                            // Column 2 of the result holds the name, which is used both for
                            // sorting and for the node.
                            DataTable table = connection.GetSchema("Tables", new string[] { null, null, null, "TABLE" });
                            DataView view = new DataView(table);
                            view.Sort = table.Columns[2].ColumnName;
                            foreach (DataRowView row in view)
                            {
                                Table t = new Table(this, row[2].ToString());
                                tableChilds.Add(t);
                            }
                        }

                        result.AddRange(tableChilds);
                    }

                    if (structureType == null || structureType.Equals(typeof(zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.IView)))
                    {
                        if (viewChilds == null || !cached)
                        {
                            if (viewChilds != null)
                            {
                                viewChilds.Clear();
                            }
                            else
                            {
                                viewChilds = new List<INode>();
                            }

                            // Views are read without restrictions and, like tables, are sorted and
                            // named by column 2.
                            DataTable table = connection.GetSchema("Views");
                            DataView view = new DataView(table);
                            view.Sort = table.Columns[2].ColumnName;
                            foreach (DataRowView row in view)
                            {
                                View t = new View(this, row[2].ToString());
                                viewChilds.Add(t);
                            }
                        }

                        result.AddRange(viewChilds);
                    }
                }

                // AsReadOnly wraps the new result list, which no other caller holds.
                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns an unopened connection that the caller owns and must dispose. Each call builds
        /// the connection string from the current settings.
        /// </summary>
        internal OleDbConnection GetConnnection()
        {
            return new OleDbConnection(GetConnectionString());
        }

        /// <summary>
        /// Password and user are added only when non-empty, under the keys Jet OLEDB:Database
        /// Password and User Id.
        /// </summary>
        private string GetConnectionString()
        {
            OleDbConnectionStringBuilder strb = new OleDbConnectionStringBuilder();
            strb.DataSource = file;
            if (accessFormat == AccessFormat.Access2000)
            {
                strb.Provider = "Microsoft.Jet.OLEDB.4.0";
            }
            else
            {
                strb.Provider = "Microsoft.ACE.OLEDB.12.0";
            }

            if (!String.IsNullOrEmpty(password))
            {
                strb.Add("Jet OLEDB:Database Password", password);
            }
            if (!String.IsNullOrEmpty(username))
            {
                strb.Add("User Id", username);
            }

            return strb.ConnectionString;
        }

        #region GetChildsAsync
        public override event GetChildsCompletedEventHandler GetChildsCompleted;

        public override void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        /// <summary>
        /// Starts GetChilds on a new thread and returns at once; the result or the exception
        /// arrives through GetChildsCompleted. A taskId that is still pending here throws
        /// ArgumentException before any thread starts.
        /// </summary>
        public override void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                if (userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }
                // The entry stays until CompletionGetChilds removes it, so a taskId can be reused
                // once its completion has been posted.
                userStateToLifetimeGetChilds[taskId] = asyncOp;
            }

            ThreadStart threadStarter = delegate
            {
                GetChildsCaller(asyncOp, cached, structureType);
            };
            Thread t = new Thread(threadStarter);
            t.Name = base.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();

            // The thread is also handed to ThreadManager together with the caller's task id.
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Runs on the worker thread. Any exception from GetChilds is caught and passed on in the
        /// event args instead of ending the thread, and Cancelled is always false.
        /// </summary>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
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
        /// Removes the task id before posting. PostOperationCompleted then marshals
        /// GetChildsCompletedCaller to the context captured when the operation was created, and
        /// ends the AsyncOperation.
        /// </summary>
        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }
            asyncOp.PostOperationCompleted(new SendOrPostCallback(this.GetChildsCompletedCaller), e);
        }

        /// <summary>
        /// Runs on the captured context and expects the event args posted by CompletionGetChilds.
        /// </summary>
        private void GetChildsCompletedCaller(object state)
        {
            if (!(state is GetChildsAsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }
            this.OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        /// <summary>
        /// Raises GetChildsCompleted only if a handler is attached; with none, the result is
        /// dropped.
        /// </summary>
        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (GetChildsCompleted != null)
            {
                GetChildsCompleted(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the file opens and otherwise lets the OLE DB exception propagate, so
        /// it never returns false. Because it holds lockObject, it waits for a running GetChilds.
        /// </summary>
        public override bool TestConnection()
        {
            lock (lockObject)
            {
                using (OleDbConnection connection = GetConnnection())
                {
                    connection.Open();
                    connection.Close();

                    return true;
                }
            }
        }

        #region TestConnectionAsync
        public override event AsyncCompletedEventHandler TestConnectionCompleted;

        public override void TestConnectionAsync(Object taskId)
        {
            //AsyncOperation inlcudes a SynchronizationContext, which captures the context of the thread where it was created. This allows it to 
            //pass progress information to the event handler, so that you dont need to cross threads with delegated methods or Invoke methods
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            //Grant this task an id
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                // Same uniqueness rule as GetChildsAsync, but tracked in a separate dictionary, so
                // one taskId can be pending in both at once.
                if (userStateToLifetimeTestConnection.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }
                userStateToLifetimeTestConnection[taskId] = asyncOp;
            }

            ThreadStart threadStarter = delegate
            {
                TestConnectionCaller(asyncOp);
            };
            Thread t = new Thread(threadStarter);
            t.Name = base.GetType().AssemblyQualifiedName + ": TestConnectionAsync";
            t.Start();

            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Any exception from TestConnection becomes the Error of the completion args, so a failed
        /// test is reported through the event rather than thrown.
        /// </summary>
        private void TestConnectionCaller(AsyncOperation asyncOp)
        {
            Exception e = null;
            try
            {
                TestConnection();
            }
            catch (Exception ex)
            {
                e = ex;
            }
            this.CompletionTestConnection(new AsyncCompletedEventArgs(e, false, asyncOp));
        }

        /// <summary>
        /// Frees the task id, then posts TestConnectionCompletedCaller to the captured context,
        /// which also ends the operation.
        /// </summary>
        private void CompletionTestConnection(object state)
        {
            AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
            }
            asyncOp.PostOperationCompleted(new SendOrPostCallback(this.TestConnectionCompletedCaller), e);
        }

        private void TestConnectionCompletedCaller(object state)
        {
            if (!(state is AsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }
            this.OnTestConnectionCompleted((AsyncCompletedEventArgs)state);
        }

        protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
        {
            if (TestConnectionCompleted != null)
            {
                TestConnectionCompleted(this, e);
            }
        }
        #endregion

        #region Kodierung

        /// <summary>
        /// Protects the UTF-8 bytes with ProtectedData for the current Windows user, using a fixed
        /// uppercased string as extra entropy, and returns Base64 text. Decrypt must run with the
        /// same entropy and user to recover it.
        /// </summary>
        private string Encrypt(string data)
        {
            byte[] result = System.Text.Encoding.UTF8.GetBytes(data);
            byte[] key = System.Text.Encoding.UTF8.GetBytes("<ENTROPY_PLACEHOLDER>".ToUpper());

            byte[] encrypted = ProtectedData.Protect(result, key, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Reverses Encrypt. Text that is not Base64 throws FormatException, and data protected for
        /// another user or with other entropy throws CryptographicException.
        /// </summary>
        private string Decrypt(string data)
        {
            byte[] encrypted = Convert.FromBase64String(data);
            byte[] key = System.Text.Encoding.UTF8.GetBytes("<ENTROPY_PLACEHOLDER>".ToUpper());

            byte[] decrypted = ProtectedData.Unprotect(encrypted, key, DataProtectionScope.CurrentUser);
            return System.Text.Encoding.UTF8.GetString(decrypted);
        }

        #endregion
        #region Persistence

        /// <summary>
        /// Map pending task ids to their AsyncOperation for the two async methods. HybridDictionary
        /// is not synchronized, so every access goes through its SyncRoot lock.
        /// </summary>
        HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
        HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();

        /// <summary>
        /// Reads settings from child elements with non-empty text; an absent element leaves the
        /// current value. The encryptPassword flag is read before the password because it decides
        /// whether the text is decrypted. An unreadable flag leaves it true and a bad format keeps
        /// the previous format. A failed decryption, however, ends the load through the outer
        /// catch, which logs it, so accessFormat is then not read.
        /// </summary>
        public override void LoadXML(XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            try
            {
                XmlNode node;
                lock (lockObject)
                {
                    node = element.SelectSingleNode("file[text()!='']");
                    if (node != null)
                    {
                        file = node.InnerText.Trim();
                    }

                    node = element.SelectSingleNode("user[text()!='']");
                    if (node != null)
                    {
                        username = node.InnerText.Trim();
                    }

                    try
                    {
                        // Reset to true so that settings without the flag are treated as
                        // encrypted.
                        encryptPassword = true;
                        node = element.SelectSingleNode("encryptPassword[text()!='']");
                        if (node != null)
                        {
                            encryptPassword = Convert.ToBoolean(node.InnerText.Trim());
                        }
                    }
                    catch { }

                    if (!encryptPassword)
                    {
                        node = element.SelectSingleNode("password[text()!='']");
                        if (node != null)
                        {
                            password = node.InnerText.Trim();
                        }
                    }
                    else
                    {
                        node = element.SelectSingleNode("password[text()!='']");
                        if (node != null)
                        {
                            password = Decrypt(node.InnerText.Trim());
                        }
                    }

                    try
                    {
                        node = element.SelectSingleNode("accessFormat[text()!='']");
                        if (node != null)
                        {
                            accessFormat =
                                (AccessFormat)Enum.Parse(typeof(AccessFormat), node.InnerText.Trim());
                        }
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                this.Module.Logger.LogInfo(Resources.UnableToLoadConnectionProperties, e);
            }
        }

        /// <summary>
        /// Appends the file, user, password, encryptPassword and accessFormat elements without
        /// removing existing ones, so saving twice into one element leaves duplicates, and LoadXML
        /// reads the first of each. An exception, for example from Encrypt, is logged, and the
        /// elements not yet written are skipped.
        /// </summary>
        public override void SaveXML(XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            try
            {

                lock (lockObject)
                {
                    //File
                    XmlElement xfile = element.OwnerDocument.CreateElement("file");
                    xfile.InnerText = this.file;
                    element.AppendChild(xfile);


                    //Username
                    XmlElement xuser = element.OwnerDocument.CreateElement("user");
                    xuser.InnerText = this.username;
                    element.AppendChild(xuser);


                    //Password
                    XmlElement xpass = element.OwnerDocument.CreateElement("password");
                    if (encryptPassword)
                    {
                        xpass.InnerText = Encrypt(this.password);
                    }
                    else
                    {
                        xpass.InnerText = this.password;
                    }
                    element.AppendChild(xpass);


                    //Password Flag
                    XmlElement xflag = element.OwnerDocument.CreateElement("encryptPassword");
                    // Written as True or False, which Convert.ToBoolean in LoadXML parses back.
                    xflag.InnerText = Convert.ToString(encryptPassword);
                    element.AppendChild(xflag);

                    //accessFormat
                    XmlElement format = element.OwnerDocument.CreateElement("accessFormat");
                    // Written as the enum name, such as Access2007, which Enum.Parse in LoadXML
                    // turns back into the value.
                    format.InnerText = Convert.ToString(accessFormat);
                    element.AppendChild(format);
                }
            }
            catch (Exception e)
            {
                this.Module.Logger.LogInfo(Resources.UnableTSaveConnectionProperties, e);
            }
        }
        #endregion
        #region ICloneable Member

        /// <summary>
        /// Copies only the connection settings and shares the module; the clone starts with no
        /// cached child lists or type tables.
        /// </summary>
        public override object Clone()
        {
            return new Server(module) { file = this.file, username = this.username, password = this.password, encryptPassword = this.encryptPassword, accessFormat = this.accessFormat };
        }

        #endregion
        #region IComparable Member
        /// <summary>
        /// Two servers are equal when all five connection settings match; the module and the caches
        /// are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            Server s = obj as Server;
            if (s == null)
            {
                return false;
            }
            else
            {
                if (s.file != this.file ||
                    s.username != this.username ||
                    s.password != this.password ||
                    s.encryptPassword != this.encryptPassword ||
                    s.accessFormat != this.accessFormat)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Hashes the display text from ToString, which is the file name without extension or, when
        /// no file is set, the module's text.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        #region ISQLExecutable Member

        /// <summary>
        /// Builds one CREATE TABLE statement from the DataTable's name, columns and primary key,
        /// then runs it; the returned Table node refers to the new table only by name. For a table
        /// T with columns A and B and key A, the text is CREATE TABLE [T] ([A] ...,[B] ..., PRIMARY
        /// KEY ([A])).
        /// </summary>
        public ModuleInterface.Interfaces.Nodes.Flags.ITable CreateTable(System.Data.DataTable schema)
        {
            if (schema == null) { throw new ArgumentNullException(); }

            StringBuilder strb;

            using (OleDbConnection conn = GetConnnection())
            {
                using (OleDbCommand sqlCommand = conn.CreateCommand())
                {

                    strb = new StringBuilder();
                    strb.Append("CREATE TABLE [");
                    strb.Append(schema.TableName);
                    strb.Append("] (");

                    foreach (DataColumn col in schema.Columns)
                    {
                        // GetFieldSyntax may load the type tables through a separate connection
                        // before this one is opened.
                        strb.Append(GetFieldSyntax(col, schema.PrimaryKey));
                        strb.Append(",");
                    }
                    if (schema.PrimaryKey.Length > 0)
                    {
                        strb.Append(" PRIMARY KEY (");
                        foreach (DataColumn key in schema.PrimaryKey)
                        {
                            strb.Append("[" + key.ColumnName + "],");
                        }
                        // Drops the comma after the last key column before the key list is closed.
                        if (strb[strb.Length - 1] == ',')
                        {
                            strb = strb.Remove(strb.Length - 1, 1);
                        }
                        strb.Append("),");
                    }
                    // Removes the comma left after the last column or after the key clause before
                    // the closing parenthesis.
                    if (strb[strb.Length - 1] == ',')
                    {
                        strb = strb.Remove(strb.Length - 1, 1);
                    }
                    strb.Append(")");

                    conn.Open();
                    sqlCommand.CommandText = strb.ToString();
                    sqlCommand.ExecuteNonQuery();

                    return new Table(this, schema.TableName);
                }
            }
        }

        /// <summary>
        /// Returns true after the statement runs; a provider error propagates as an exception
        /// instead of a false result. Both names are placed in brackets as given.
        /// </summary>
        public bool RenameTable(string oldTable, string newTable)
        {
            using (OleDbConnection conn = GetConnnection())
            {
                conn.Open();
                using (OleDbCommand sqlCommand = conn.CreateCommand())
                {
                    sqlCommand.CommandText = String.Format("RENAME TABLE [{0}] TO [{1}]", oldTable, newTable);
                    sqlCommand.ExecuteNonQuery();
                }
                return true;
            }
        }

        /// <summary>
        /// Builds one column definition for CREATE TABLE. Auto-increment columns get only
        /// AUTOINCREMENT(seed,step), such as [Id] AUTOINCREMENT(1,1), with no type name and no NOT
        /// NULL. Other columns get the matched type name, then an optional size in parentheses,
        /// then NOT NULL when AllowDBNull is false.
        /// </summary>
        internal string GetFieldSyntax(System.Data.DataColumn column, DataColumn[] primaries)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("[" + column.ColumnName + "] ");

            //Try to get the desired length
            int length = column.MaxLength;
            // "::fieldLength" in ExtendedProperties (an Int32, or its text once an LDS file is read
            // back) takes priority over MaxLength.
            int stored;
            if (column.ExtendedProperties.Contains("::fieldLength") &&
                Int32.TryParse(Convert.ToString(column.ExtendedProperties["::fieldLength"], CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out stored))
            {
                length = stored;
            }

            //Get the original database type (for the situation, that there are
            //sub types, eg. a numeric and there is no length of digits...)
            Type type = column.DataType;
            // A length of zero or less (MaxLength is -1 when unset) is passed as null, so
            // GetOriginalType picks the smallest matching type.
            TypeDetail typeDetail = GetOriginalType(type, length > 0 ? length : (int?)null);

            if (column.AutoIncrement)
            {
                strb.Append("AUTOINCREMENT(");
                strb.Append(column.AutoIncrementSeed.ToString());
                strb.Append(",");
                strb.Append(column.AutoIncrementStep.ToString());
                strb.Append(") ");
            }
            else
            {
                strb.Append(typeDetail.Name + " ");

                //If a length has been specified or the type has a length and the 
                //type is not a numeric then set it
                if (length > 0 && (typeDetail.HasLength || typeDetail.HasPrecisionAndScale))
                {
                    strb.Append("(" + length.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    if (typeDetail.HasPrecisionAndScale
                        && column.ExtendedProperties.Contains("::fieldScale")
                        && column.ExtendedProperties["::fieldScale"] is Int32)
                    {
                        strb.Append("," + ((int)column.ExtendedProperties["::fieldScale"]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    strb.Append(") ");
                }
                else if (typeDetail.HasLength && typeDetail.ColumnSize >= 0)
                {
                    strb.Append("(" + typeDetail.ColumnSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + ") ");
                }

                if (!column.AllowDBNull)
                {
                    strb.Append("NOT NULL ");
                }
            }
            // Each appended part ends with a space, so only the last one needs trimming.
            if (strb[strb.Length - 1] == ' ')
            {
                strb = strb.Remove(strb.Length - 1, 1);
            }

            return strb.ToString();
        }

        /// <summary>
        /// Compares column names after ToLower on both sides; an empty array gives false.
        /// </summary>
        private bool IsPrimary(DataColumn[] primaries, string name)
        {
            foreach (DataColumn dc in primaries)
            {
                if (dc.ColumnName.ToLower() == name.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs sql as a single command and fills schemaTable with any rows it returns. The table's
        /// existing rows are cleared first, so the counts describe this call only, while its
        /// columns are kept. The result receives the loaded row count, the affected row count, the
        /// constant 1, and whether any rows were loaded.
        /// </summary>
        public SQLResult ExecuteSQL(System.Data.DataTable schemaTable, string sql)
        {
            if (schemaTable == null || sql == null) { throw new ArgumentNullException(); }
            schemaTable.Rows.Clear();


            ulong effectedRecords = 0;
            ulong filledRecords = 0;
            using (OleDbConnection connection = GetConnnection())
            {
                connection.Open();

                using (OleDbCommand sqlCommand = connection.CreateCommand())
                {
                    sqlCommand.CommandText = sql;
                    // The statement runs once: rows it returns are loaded into schemaTable, other
                    // statements report their affected row count (-1 counts as none).
                    using (OleDbDataReader reader = sqlCommand.ExecuteReader())
                    {
                        if (reader.FieldCount == 0)
                        {
                            effectedRecords = (uint)Math.Max(reader.RecordsAffected, 0);
                        }
                        else
                        {
                            // Load creates any columns that schemaTable does not have yet.
                            schemaTable.Load(reader);
                            filledRecords = (uint)schemaTable.Rows.Count;
                        }
                    }
                }
            }

            return new SQLResult(filledRecords, effectedRecords, 1, schemaTable.Rows.Count > 0);
        }

        #region IDisposable Member

        /// <summary>
        /// Nothing is held between calls, because every connection is created and disposed inside
        /// the method that uses it.
        /// </summary>
        public override void Dispose()
        {

        }

        #endregion

        #endregion
        #endregion
        #endregion
    }
}
