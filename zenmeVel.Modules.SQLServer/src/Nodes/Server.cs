/*
 * Holds the connection settings for one SQL Server instance, turns them into SqlClient connection
 * strings, and acts as the root node whose children are the server's databases. Settings
 * round-trip through LoadXML and SaveXML, and the password can be protected with Windows DPAPI for
 * the current user. GetChilds and the type helpers open a fresh connection on each call and cache
 * what they read in databaseChilds and types. One lock object serialises child loading, connection
 * tests and XML reads and writes. The async variants run the synchronous work on a new thread and
 * raise their completed events through the AsyncOperation created for each task ID, while
 * GetFieldSyntax uses the cached type list to build T-SQL column definitions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.Modules.SQLServer.Properties;

namespace zenmeVel.Modules.SQLServer.Nodes
{
    public class Server : BaseServer
    {
        public enum NetworkProtocolEnum { Standard, Tcp, NamedPipes, Memory }
        public enum AuthTypeEnum { Windows, SqlServer }

        /// <summary>
        /// Cache of Database nodes from the last uncached GetChilds. It is null until the first
        /// load, and later reloads clear and refill the same list instance.
        /// </summary>
        private List<INode> databaseChilds;

        /// <summary>
        /// Guards databaseChilds and the connection settings. GetChilds, TestConnection, LoadXML
        /// and SaveXML all take it, so a connection test waits for any child load already in
        /// progress.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// Maps each running GetChildsAsync task ID to its AsyncOperation. An entry lives from the
        /// call until completion is posted, which is why reusing an ID fails while its task still
        /// runs.
        /// </summary>
        private readonly HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
        /// <summary>
        /// Same bookkeeping as the map above, kept separately for TestConnectionAsync. Because the
        /// maps are separate, one task ID can name a child load and a connection test at the same
        /// time.
        /// </summary>
        private readonly HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();

        protected Module module;
        
        private string host = "";
        private AuthTypeEnum authType;
        /// <summary>
        /// Empty means every database is listed. Otherwise it limits GetChilds to that name and
        /// sets the initial catalog of connections made without a Database node.
        /// </summary>
        private string selectedDatabase = "";
        private NetworkProtocolEnum networkProtocol;
        private string username = "";
        private bool encryptPassword = true;
        private string password = "";
        /// <summary>
        /// With SQL Server authentication this becomes the builder's IntegratedSecurity value. With
        /// Windows authentication it has no effect on the connection string.
        /// </summary>
        private bool trustedConnection = false;
        /// <summary>
        /// Connect timeout in seconds. A value of 0 leaves the SqlClient default in place and is
        /// not written to XML.
        /// </summary>
        private uint timeout = 0;
        
        /// <summary>
        /// Null means no schemaName element is written. Here it is only stored, loaded, saved,
        /// cloned and compared.
        /// </summary>
        private string schemaName = null;

        /// <summary>
        /// Type catalogue read from the server's DataTypes schema. Null means it has not been
        /// loaded yet or the last load failed.
        /// </summary>
        private List<TypeDetail> types;

        public Server(Module module)
        {
            this.module = module;
        }

        public override IModule Module
        {
            get { return this.module; }
        }

        public override string ToString()
        {
            return this.host;
        }

        /// <summary>
        /// Loads the type list once per instance; later calls return at once because the field is
        /// already set. Each row is read by position from the DataTypes collection: type name,
        /// provider type code, column size and .NET type name. A row that fails to convert is
        /// skipped without logging. A connection failure is logged and rethrown, so callers such as
        /// GetFieldSyntax fail with it.
        /// </summary>
        protected void CreateTypeDetailListIfNecessary()
        {
            if (this.types != null)
                return;

            this.types = new List<TypeDetail>();

            try
            {
                using (SqlConnection conn = GetConnnection(null))
                {
                    conn.Open();

                    DataTable dt = conn.GetSchema("DataTypes");

                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            string name = row.ItemArray[0].ToString();
                            // Type.GetType can return null for a name it cannot resolve. Such
                            // entries stay in the list but never match in GetOriginalType, because
                            // adoType.Equals(null) is false.
                            Type type = Type.GetType(row.ItemArray[5].ToString());
                            int columnSize = Convert.ToInt32(row.ItemArray[2]);
                            int sqlType = Convert.ToInt32(row.ItemArray[1]);
                            // Types listed in HasPrecision get a length. Only dec, decimal and
                            // numeric are marked as taking a scale.
                            bool hasLength = this.HasPrecision(name.ToLower());
                            bool scalable = this.IsScalable(name.ToLower());

                            this.types.Add(new TypeDetail(name, type, columnSize, hasLength, scalable, (SqlDbType)sqlType));
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                this.module.Logger.LogError("CreateTypeDetailListIfNecessary", ex);
                // A failed load clears the list again, so a later call retries.
                this.types = null;
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the SQL type by exact name. The catalogue names are lowered but the argument is
        /// not, so "NVARCHAR" finds nothing. An unknown name falls back to NVarChar; for example,
        /// "money" missing from the catalogue yields NVarChar.
        /// </summary>
        internal SqlDbType GetSqlTypeFromFieldType(string type)
        {
            CreateTypeDetailListIfNecessary();

            foreach (TypeDetail td in this.types)
            {
                if (td.Name.ToLower().Equals(type))
                {
                    return td.SqlType;
                }
            }

            return SqlDbType.NVarChar;
        }

        /// <summary>
        /// Restores a table from a saved element. It takes the first database child with a
        /// non-empty name and reuses the cached Database node of that name if children were loaded.
        /// Otherwise it builds a new node without contacting the server, and that Database node
        /// parses the rest.
        /// </summary>
        public override IDataTable LoadDataTable(XmlElement element)
        {
            if (element == null)
                return null;

            XmlNode node = element.SelectSingleNode("database[@name!='']");

            if (node is XmlElement) {
                string database = ((XmlElement)node).GetAttribute("name");
                Database node2 = null;

                if (databaseChilds != null) {
                    // The loop does not stop at a match, so if several cached nodes share the
                    // name, the last one is used.
                    foreach (Database node3 in databaseChilds)
                    {
                        if (node3.ToString() == database) {
                            node2 = node3;
                        }
                    }
                }
                else {
                    node2 = new Database(this, database);
                }

                // Cached children exist but none has this name, for example because
                // SelectedDatabase filtered it out, so a detached node is made instead.
                if (node2 == null) {
                    node2 = new Database(this, database);
                }
                return node2.LoadDataTable((XmlElement)node);
            }
            return null;
        }
        /// <summary>
        /// Mirror of LoadDataTable: wraps the table's own XML in a database element named after its
        /// parent. Tables whose parent is not a Database are skipped silently, so they are absent
        /// when the XML is loaded again.
        /// </summary>
        public override void SaveDataTable(XmlElement element, IDataTable table)
        {
            if (element == null || table == null)
                return;

            if (table.ParentNode is Database) {
                XmlElement node = element.OwnerDocument.CreateElement("database");
                node.SetAttribute("name", table.ParentNode.ToString());

                ((Database)table.ParentNode).SaveDataTable(node, table);
                element.AppendChild(node);
            }
        }

        /// <summary>
        /// Always asks the server again (cached is false), so the names reflect the current
        /// databases, limited to SelectedDatabase when one is set.
        /// </summary>
        public string[] FindDatabases()
        {
            ReadOnlyCollection<INode> col = this.GetChilds(false, typeof(IDatabase));
            string[] dbNames = new string[col.Count];

            for (int i = 0; i < col.Count; i++)
            {
                dbNames[i] = col[i].ToString();
            }

            return dbNames;
        }

        /// <summary>
        /// Fallback type name and .NET type used by GetOriginalType, and by GetFieldSyntax for
        /// unknown ::sqlRealType names.
        /// </summary>
        private static readonly string defaultType = "nvarchar";
        private static readonly Type defaultStandardType = typeof(System.String);
        
        /// <summary>
        /// Picks the server type for a .NET type and an optional length. A single match is returned
        /// directly. Several matches are sorted by ColumnSize ascending, and the first one large
        /// enough wins, or the largest if none is. Example: matches of size 10, 4000 and 8000 give
        /// the 4000 entry for length 100, the 8000 entry for length 9000, and the 10 entry with no
        /// length.
        /// </summary>
        internal TypeDetail GetOriginalType(Type adoType, int? length)
        {
            if (adoType == null) {
                throw new ArgumentNullException();
            }

            this.CreateTypeDetailListIfNecessary();

            List<TypeDetail> choices = new List<TypeDetail>();

            foreach (TypeDetail td in this.types) {
                if (adoType.Equals(td.Type)) {
                    choices.Add(td);
                }
            }

            if (choices.Count == 1) {
                return choices[0];
            }
            else if (choices.Count > 1) {
                choices.Sort(delegate(TypeDetail t1, TypeDetail t2) { return Comparer<int>.Default.Compare(t1.ColumnSize, t2.ColumnSize); });

                if (!length.HasValue) {
                    return choices[0];
                }

                foreach (TypeDetail td in choices) {
                    if (td.ColumnSize >= length.Value) {
                        return td;
                    }
                }

                return choices[choices.Count - 1];
            }
            else {
                // With no match, a fresh nvarchar entry of size 255 with HasLength true is
                // returned, so GetFieldSyntax writes a length or (max) for it.
                return new TypeDetail(defaultType, defaultStandardType, 255, true, false, SqlDbType.NVarChar);
            }
        }

        public override INode ParentNode
        {
            get { return null; }
        }
        public override Type[] PossibleStructureTypes
        {
            get
            {
                return new Type[] { typeof(IDatabase) };
            }
        }

        /// <summary>
        /// With cached true, the list from the last load is reused when there is one.
        /// </summary>
        public override ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return this.GetChilds(cached, null);
        }

        /// <summary>
        /// Returns databases only when structureType is null or IDatabase. Any other type gives an
        /// empty collection without opening a connection. The lock keeps two callers from clearing
        /// and filling databaseChilds at once. The result is a new list, so a later reload does not
        /// change collections already handed out.
        /// </summary>
        public override ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            lock (this.lockObject)
            {
                List<INode> childs = new List<INode>();

                if (structureType == null || structureType.Equals(typeof(IDatabase)))
                {
                    if (this.databaseChilds == null || cached == false)
                    {
                        if (this.databaseChilds != null)
                            this.databaseChilds.Clear();
                        else
                            this.databaseChilds = new List<INode>();

                        using (SqlConnection conn = this.GetConnnection(null))
                        {
                            conn.Open();

                            using (DataTable dtDatabases = conn.GetSchema("Databases"))
                            {
                                // The first column of each Databases schema row is the database
                                // name.
                                foreach (DataRow dr in dtDatabases.Rows) {
                                    // analyze if we should load all
                                    if (this.selectedDatabase == "" || (this.selectedDatabase != "" && dr.ItemArray[0].ToString() == this.selectedDatabase)) {
                                        Database db = new Database(this, dr.ItemArray[0].ToString());
                                        if (this.databaseChilds.Contains(db) == false) {
                                            this.databaseChilds.Add(db);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    childs.AddRange(this.databaseChilds);
                }

                return childs.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns an unopened connection that the caller must open and dispose. A null database
        /// connects to SelectedDatabase, or to the login's default database when SelectedDatabase
        /// is empty.
        /// </summary>
        internal SqlConnection GetConnnection(Database database)
        {
            return new SqlConnection(GetConnectionString(database));
        }

        private string GetConnectionString(Database database)
        {
            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
            
            b.DataSource = this.host;
            
            // SQL Server authentication sends the stored user and password, and IntegratedSecurity
            // then follows TrustedConnection. Windows authentication forces integrated security
            // and leaves the credentials out.
            if (this.authType == AuthTypeEnum.SqlServer) {
                b.UserID = this.username;
                b.Password = this.password;

                b.IntegratedSecurity = this.trustedConnection;
            }
            else {
                b.IntegratedSecurity = true;
            }

            // Standard adds no NetworkLibrary key, so SqlClient chooses. The other cases set the
            // library for TCP/IP, named pipes or shared memory.
            switch (this.networkProtocol) {
                case NetworkProtocolEnum.Tcp: b.NetworkLibrary = "dbmssocn"; break;
                case NetworkProtocolEnum.NamedPipes: b.NetworkLibrary = "dbnmpntw"; break;
                case NetworkProtocolEnum.Memory: b.NetworkLibrary = "dbmslpcn"; break;
            }
            // Example: Timeout 30 produces Connect Timeout=30, while 0 omits the key.
            if (this.timeout > 0) {
                b.ConnectTimeout = (int)this.timeout;
            }

            // A given Database node overrides SelectedDatabase, so each child node connects to its
            // own catalog.
            if (database != null) {
                b.InitialCatalog = database.ToString();
            }
            else if (this.selectedDatabase != "") {
                b.InitialCatalog = this.selectedDatabase;
            }

            return b.ConnectionString;
        }

        public override event GetChildsCompletedEventHandler GetChildsCompleted;

        public override void GetChildsAsync(bool cached, object taskId)
        {
            this.GetChildsAsync(cached, null, taskId);
        }

        /// <summary>
        /// Registers the task ID, runs GetChilds on a new thread and reports through
        /// GetChildsCompleted. The AsyncOperation is created on the calling thread, so the event is
        /// posted to that thread's synchronization context when it has one. A duplicate ID throws
        /// ArgumentException here, before any thread starts.
        /// </summary>
        public override void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            lock (this.userStateToLifetimeGetChilds.SyncRoot)
            {
                if (this.userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                this.userStateToLifetimeGetChilds[taskId] = asyncOp;
            }

            ThreadStart threadStart = delegate()
            {
                this.GetChildsCaller(asyncOp, cached, structureType);
            };

            Thread t = new Thread(threadStart);
            t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();
            // The started thread is handed to ThreadManager together with the caller's task ID.
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Runs on the worker thread. Any exception is caught and passed on as the event's Error
        /// instead of ending the thread, and Cancelled is always false.
        /// </summary>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception e = null;
            ReadOnlyCollection<INode> childs = null;

            try
            {
                childs = this.GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                e = ex;
            }

            this.CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, childs));
        }

        /// <summary>
        /// Removes the task ID before posting, so a completed handler may reuse the same ID.
        /// PostOperationCompleted also ends the AsyncOperation, so it can be called only once per
        /// operation.
        /// </summary>
        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;

            lock (this.userStateToLifetimeGetChilds.SyncRoot)
            {
                this.userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }

            asyncOp.PostOperationCompleted(new SendOrPostCallback(GetChildsCompletedCaller), e);
        }

        private void GetChildsCompletedCaller(object state)
        {
            GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;

            if (e == null)
                throw new ArgumentNullException();

            OnGetChildsCompleted(e);
        }

        /// <summary>
        /// Raises the event only when a handler is attached. With none, the result and any error
        /// are dropped.
        /// </summary>
        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (GetChildsCompleted != null)
                GetChildsCompleted(this, e);
        }

        /// <summary>
        /// Either returns true or throws whatever Open throws; it never returns false. The Close in
        /// finally runs before the using block disposes the connection.
        /// </summary>
        public override bool TestConnection()
        {
            lock (this.lockObject)
            {
                using (SqlConnection conn = GetConnnection(null))
                {
                    try
                    {
                        conn.Open();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }

                return true;
            }
        }

        public override event AsyncCompletedEventHandler TestConnectionCompleted;

        /// <summary>
        /// Same pattern as GetChildsAsync, with its own task map. The outcome arrives only as the
        /// Error of TestConnectionCompleted, where null means the connection opened.
        /// </summary>
        public override void TestConnectionAsync(object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

            lock (this.userStateToLifetimeTestConnection.SyncRoot)
            {
                if (this.userStateToLifetimeTestConnection.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                this.userStateToLifetimeTestConnection[taskId] = asyncOp;
            }

            ThreadStart threadStart = delegate()
            {
                this.TestConnectionCaller(asyncOp);
            };

            Thread t = new Thread(threadStart);
            t.Name = this.GetType().AssemblyQualifiedName + ": TestConnectionAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Exceptions from TestConnection become the event's Error, and Cancelled is always false.
        /// </summary>
        private void TestConnectionCaller(AsyncOperation asyncOp)
        {
            Exception e = null;

            try
            {
                this.TestConnection();
            }
            catch (Exception ex)
            {
                e = ex;
            }

            this.CompletionTestConnection(new AsyncCompletedEventArgs(e, false, asyncOp));
        }

        private void CompletionTestConnection(object state)
        {
            AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;

            lock (this.userStateToLifetimeTestConnection.SyncRoot)
            {
                this.userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
            }

            asyncOp.PostOperationCompleted(new SendOrPostCallback(TestConnectionCompletedCaller), e);
        }

        private void TestConnectionCompletedCaller(object state)
        {
            AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;

            if (e == null)
                throw new ArgumentNullException();

            OnTestConnectionCompleted(e);
        }

        protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
        {
            if (TestConnectionCompleted != null)
                TestConnectionCompleted(this, e);
        }

        /// <summary>
        /// Protects the UTF-8 bytes with DPAPI for the current Windows user, using a fixed entropy
        /// string, and returns the result as Base64. Only the same user can decrypt it, so a file
        /// saved by one account cannot supply the password to another.
        /// </summary>
        private string Encrypt(string data)
        {
            byte[] ba = Encoding.UTF8.GetBytes(data);
            byte[] toEncrypt = ProtectedData.Protect(
                ba, 
                Encoding.UTF8.GetBytes("<DPAPI-ENTROPY-PLACEHOLDER>".ToUpper()),
                DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(toEncrypt);
        }

        /// <summary>
        /// Inverse of Encrypt. Invalid Base64 throws FormatException and data protected for another
        /// user throws CryptographicException; LoadXML catches and logs both.
        /// </summary>
        private string Decrypt(string data)
        {
            byte[] ba = Convert.FromBase64String(data);
            byte[] decrypted = ProtectedData.Unprotect(
                ba,
                Encoding.UTF8.GetBytes("<DPAPI-ENTROPY-PLACEHOLDER>".ToUpper()),
                DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(decrypted);
        }

        /// <summary>
        /// Reads settings from child elements by name, so element order does not matter. Host,
        /// user, password, database and timeout keep their old values when absent, while authType,
        /// networkProtocol, schemaName and encryptPassword are reset, and trustedConnection is only
        /// ever switched on. Any failure is logged as info, and fields read before it keep their
        /// new values.
        /// </summary>
        public override void LoadXML(XmlElement element)
        {
            if (element == null)
                return;

            try
            {
                lock (this.lockObject)
                {
                    XmlNode node = element.SelectSingleNode("host[text()!='']");

                    if (node != null)
                        this.host = node.InnerText.Trim();

                    node = element.SelectSingleNode("user[text()!='']");

                    if (node != null)
                        this.username = node.InnerText.Trim();

                    try
                    {
                        // encryptPassword must be known before the password element is read, since
                        // it decides whether to decrypt. An unparsable value keeps the default
                        // true.
                        this.encryptPassword = true;
                        node = element.SelectSingleNode("encryptPassword[text()!='']");

                        if (node != null)
                            this.encryptPassword = Convert.ToBoolean(node.InnerText.Trim());
                    }
                    catch { }

                    if (!this.encryptPassword)
                    {
                        node = element.SelectSingleNode("password[text()!='']");

                        if (node != null)
                            this.password = node.InnerText.Trim();
                    }
                    else
                    {
                        node = element.SelectSingleNode("password[text()!='']");

                        if (node != null)
                            this.password = this.Decrypt(node.InnerText.Trim());
                    }

                    node = element.SelectSingleNode("schemaName");

                    if (node != null)
                        this.schemaName = node.InnerText.Trim();
                    else
                        this.schemaName = null;

                    // The mere presence of useWindowsAuth, whatever its content, selects Windows
                    // authentication; its absence means SQL Server authentication.
                    node = element.SelectSingleNode("useWindowsAuth");

                    if (node != null)
                        this.authType = AuthTypeEnum.Windows;
                    else
                        this.authType = AuthTypeEnum.SqlServer;

                    node = element.SelectSingleNode("database[text()!='']");

                    if (node != null)
                        this.selectedDatabase = node.InnerText.Trim();

                    node = element.SelectSingleNode("networkProtocol[text()!='']");

                    this.networkProtocol = NetworkProtocolEnum.Standard;

                    if (node != null)
                    {
                        string networkProtocol = node.InnerText.Trim();

                        // Matching is exact and case-sensitive, so "TCP" falls back to Standard.
                        // These are the strings SaveXML writes.
                        if (networkProtocol == "tcp")
                            this.networkProtocol = NetworkProtocolEnum.Tcp;
                        else if (networkProtocol == "memory")
                            this.networkProtocol = NetworkProtocolEnum.Memory;
                        else if (networkProtocol == "namedpipes")
                            this.networkProtocol = NetworkProtocolEnum.NamedPipes;
                        else
                            this.networkProtocol = NetworkProtocolEnum.Standard;
                    }

                    node = element.SelectSingleNode("timeout[text()!='']");

                    if (node != null)
                    {
                        // A timeout that fails to parse, such as "-5" or "abc", becomes 0 rather
                        // than keeping the earlier value.
                        this.timeout = 0;

                        try { this.timeout = Convert.ToUInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture); }
                        catch { }
                    }

                    // Presence alone switches this on; a missing element leaves the current value
                    // unchanged.
                    node = element.SelectSingleNode("trustedConnection");

                    if (node != null)
                        this.trustedConnection = true;
                }
            }
            catch (Exception ex)
            {
                this.Module.Logger.LogInfo(Resources.UnableToLoadConnectionProperties, ex);
            }
        }

        /// <summary>
        /// Appends one child element per setting to element. The optional ones (schemaName,
        /// database, useWindowsAuth, networkProtocol, timeout, trustedConnection) are written only
        /// when set, matching what LoadXML treats as defaults. Failures are logged as info and can
        /// leave a partly written element.
        /// </summary>
        public override void SaveXML(XmlElement element)
        {
            if (element == null)
                return;

            try
            {
                lock (this.lockObject)
                {
                    XmlElement server = element.OwnerDocument.CreateElement("host");
                    server.InnerText = this.host;
                    element.AppendChild(server);

                    XmlElement user = element.OwnerDocument.CreateElement("user");
                    user.InnerText = this.username;
                    element.AppendChild(user);

                    XmlElement pass = element.OwnerDocument.CreateElement("password");
                    // The encryptPassword element written below tells LoadXML whether to decrypt,
                    // so the two must be saved together.
                    if (encryptPassword)
                    {
                        pass.InnerText = this.Encrypt(this.password);
                    }
                    else
                    {
                        pass.InnerText = this.password;
                    }
                    element.AppendChild(pass);

                    XmlElement encrypt = element.OwnerDocument.CreateElement("encryptPassword");
                    // Written as True or False, which Convert.ToBoolean in LoadXML reads back.
                    encrypt.InnerText = Convert.ToString(this.encryptPassword);
                    element.AppendChild(encrypt);

                    if (this.schemaName != null)
                    {
                        XmlElement schema = element.OwnerDocument.CreateElement("schemaName");
                        schema.InnerText = this.schemaName;
                        element.AppendChild(schema);
                    }

                    if (this.selectedDatabase != "")
                    {
                        XmlElement database = element.OwnerDocument.CreateElement("database");
                        database.InnerText = this.selectedDatabase;
                        element.AppendChild(database);
                    }

                    if (this.authType == AuthTypeEnum.Windows)
                    {
                        XmlElement windowsAuth = element.OwnerDocument.CreateElement("useWindowsAuth");
                        element.AppendChild(windowsAuth);
                    }

                    if (this.networkProtocol != NetworkProtocolEnum.Standard)
                    {
                        XmlElement network = element.OwnerDocument.CreateElement("networkProtocol");

                        if (this.networkProtocol == NetworkProtocolEnum.Tcp)
                            network.InnerText = "tcp";
                        else if (this.networkProtocol == NetworkProtocolEnum.Memory)
                            network.InnerText = "memory";
                        else if (this.networkProtocol == NetworkProtocolEnum.NamedPipes)
                            network.InnerText = "namedpipes";

                        element.AppendChild(network);
                    }

                    if (this.timeout > 0)
                    {
                        XmlElement timeout = element.OwnerDocument.CreateElement("timeout");
                        timeout.InnerText = this.timeout.ToString(CultureInfo.InvariantCulture);
                        element.AppendChild(timeout);
                    }

                    if (this.trustedConnection)
                    {
                        XmlElement trust = element.OwnerDocument.CreateElement("trustedConnection");
                        element.AppendChild(trust);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Module.Logger.LogInfo(Resources.UnableTSaveConnectionProperties, ex);
            }
        }

        /// <summary>
        /// Copies the ten settings but not the caches, so the clone reads its databases and types
        /// from the server on first use.
        /// </summary>
        public override object Clone()
        {
            return new Server(this.module) { authType = this.authType, selectedDatabase = this.selectedDatabase, host = this.host, networkProtocol = this.networkProtocol, username = this.username, password = this.password, encryptPassword = this.encryptPassword, timeout = this.timeout, trustedConnection = this.trustedConnection, schemaName = this.schemaName };
        }

        /// <summary>
        /// Two servers are equal when all ten settings match; cached children and types are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            Server copy = obj as Server;

            if (copy == null)
                return false;

            if (copy.host != this.host || copy.username != this.username || copy.password != this.password || copy.authType != this.authType || copy.encryptPassword != this.encryptPassword || copy.selectedDatabase != this.selectedDatabase || copy.networkProtocol != this.networkProtocol || copy.timeout != this.timeout || copy.trustedConnection != this.trustedConnection || copy.schemaName != this.schemaName)
                return false;

            return true;
        }

        /// <summary>
        /// Hashes the host only. Servers that are Equal share a host, so they hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override void Dispose()
        {
        }

        public string Host
        {
            get { return this.host; }
            set { this.host = value; }
        }

        public AuthTypeEnum AuthType
        {
            get { return this.authType; }
            set { this.authType = value; }
        }

        public bool TrustedConnection
        {
            get { return this.trustedConnection; }
            set { this.trustedConnection = value; }
        }

        public uint Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }

        public string SelectedDatabase
        {
            get { return this.selectedDatabase; }
            set { this.selectedDatabase = value; }
        }

        public NetworkProtocolEnum NetworkProtocol
        {
            get { return this.networkProtocol; }
            set { this.networkProtocol = value; }
        }

        public string Username
        {
            get { return this.username; }
            set { this.username = value; }
        }

        public bool EncryptPassword
        {
            get { return this.encryptPassword; }
            set { this.encryptPassword = value; }
        }

        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        public string SchemaName
        {
            get { return this.schemaName; }
            set { this.schemaName = value; }
        }
        
        /// <summary>
        /// Builds a column definition such as "[Price] decimal(18,2) NOT NULL". The name is
        /// bracketed with any ] doubled, so a]b becomes [a]]b]. The type comes from GetOriginalType
        /// unless ::sqlRealType names one, and the length follows the rules below. IDENTITY is
        /// added only for auto-increment columns that are also in primaries.
        /// </summary>
        internal string GetFieldSyntax(DataColumn column, SqlCommand command, DataColumn[] primaries)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[" + column.ColumnName.Replace("]", "]]") + "] ");

            int length = column.MaxLength;
            // A ::fieldLength in the extended properties (an int, or its text once an LDS file is read
            // back) takes precedence over MaxLength. A length of 0 or less counts as no length.
            int stored;
            if (column.ExtendedProperties.Contains("::fieldLength") && int.TryParse(Convert.ToString(column.ExtendedProperties["::fieldLength"], CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out stored))
                length = stored;

            Type theType = column.DataType;
            // A length of 0 or below is passed as no length, which makes GetOriginalType pick the
            // smallest matching type.
            TypeDetail td = this.GetOriginalType(theType, length <= 0 ? null : new int?(length));

            // ::sqlRealType replaces the type chosen above. Its name is passed without lowering,
            // so it matches a catalogue entry only when written in lower case. An unknown name is
            // used as written, with no length or scale.
            if (column.ExtendedProperties.Contains("::sqlRealType") && column.ExtendedProperties["::sqlRealType"] is string)
            {
                td = this.GetOriginalTypeFromFieldType(column.ExtendedProperties["::sqlRealType"].ToString());

                if (td == null)
                    td = new TypeDetail(column.ExtendedProperties["::sqlRealType"].ToString(), Server.defaultStandardType, 0, false, false, SqlDbType.VarChar);
            }

            sb.Append(td.Name + " ");

            // Example: nvarchar with length 300 gives nvarchar(max) and with length 50 gives
            // nvarchar(50), while nchar with length 5000 gives nchar(4000). Types without
            // HasLength, such as int, get no parentheses.
            if (length > 0 && (td.HasLength || td.HasPrecisionAndScale))
            {
                if (td.Name.ToLower() == "nvarchar" || td.Name.ToLower() == "varchar")
                {
                    if (length > 255)
                        sb.Append("(max");
                    else
                        sb.Append("(" + length.ToString(CultureInfo.InvariantCulture));
                }
                else if (td.Name.ToLower() == "nchar" || td.Name.ToLower() == "char")
                {
                    if (length > 4000)
                        sb.Append("(4000");
                    else
                        sb.Append("(" + length.ToString(CultureInfo.InvariantCulture));
                }
                else
                    sb.Append("(" + length.ToString(CultureInfo.InvariantCulture));

                // The scale is added only for types marked as scalable, which the type list gives
                // only to dec, decimal and numeric.
                if (column.ExtendedProperties.Contains("::fieldScale") && column.ExtendedProperties["::fieldScale"] is int && td.HasPrecisionAndScale)
                    sb.Append("," + ((int)column.ExtendedProperties["::fieldScale"]).ToString(CultureInfo.InvariantCulture));

                sb.Append(") ");
            }
            else
            {
                // Without a usable length, varchar and nvarchar become (max) and char and nchar
                // become (4000). For example, a string column with MaxLength -1 that maps to
                // nvarchar gives nvarchar(max).
                if (td.Name.ToLower() == "varchar" || td.Name.ToLower() == "nvarchar")
                    sb.Append("(max) ");
                else if (td.Name.ToLower() == "char" || td.Name.ToLower() == "nchar")
                    sb.Append("(4000) ");
            }

            if (!column.AllowDBNull)
            {
                sb.Append("NOT NULL ");
            }

            if (column.AutoIncrement && this.IsPrimary(primaries, column.ColumnName))
            {
                sb.Append("IDENTITY(");
                sb.Append(column.AutoIncrementSeed.ToString());
                sb.Append(",");
                sb.Append(column.AutoIncrementStep.ToString());
                sb.Append(")");
            }

            // Drops the single trailing space left by the last appended part.
            if (sb[sb.Length - 1] == ' ')
                sb = sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// Like GetSqlTypeFromFieldType but returns the whole entry, or null when no lower-cased
        /// catalogue name equals the argument.
        /// </summary>
        internal TypeDetail GetOriginalTypeFromFieldType(string type)
        {
            CreateTypeDetailListIfNecessary();

            foreach (TypeDetail td in this.types)
            {
                if (td.Name.ToLower().Equals(type))
                {
                    return td;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares names case-insensitively. primaries must not be null, since foreach over null
        /// throws.
        /// </summary>
        private bool IsPrimary(DataColumn[] primaries, string name)
        {
            foreach (DataColumn pr in primaries)
            {
                if (pr.ColumnName.ToLower() == name.ToLower()) return true;
            }

            return false;
        }

        /// <summary>
        /// Decides HasLength for catalogue entries: true for the decimal family, float, real and
        /// the four character types.
        /// </summary>
        private bool HasPrecision(string fieldType)
        {
            fieldType = fieldType.ToLower();

            if (fieldType == "dec" || fieldType == "decimal" || fieldType == "numeric" || fieldType == "float" ||
                fieldType == "real" || fieldType == "varchar" || fieldType == "nvarchar" || fieldType == "char" || fieldType == "nchar")
            {
                return true;
            }

            return false;
        }

        private bool IsScalable(string fieldType)
        {
            fieldType = fieldType.ToLower();

            if (fieldType == "dec" || fieldType == "decimal" || fieldType == "numeric")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Immutable description of one server data type: its name, its mapped .NET type, its
        /// maximum column size, whether a length and a scale may be given, and its SqlDbType.
        /// </summary>
        internal class TypeDetail
        {
            private string name = "";
            private Type type;
            private int columnSize;
            private bool hasLength;
            private bool hasPrecisionAndScale;
            private SqlDbType sqlType;

            public TypeDetail(string name, Type type, int columnSize, bool hasLength, bool hasPrecisionAndScale, SqlDbType sqlType)
            {
                this.name = name;
                this.type = type;
                this.columnSize = columnSize;
                this.hasLength = hasLength;
                this.hasPrecisionAndScale = hasPrecisionAndScale;
                this.sqlType = sqlType;
            }

            public string Name
            {
                get { return this.name; }
            }

            public Type Type
            {
                get { return this.type; }
            }

            public int ColumnSize
            {
                get { return this.columnSize; }
            }

            public bool HasLength
            {
                get { return this.hasLength; }
            }

            public bool HasPrecisionAndScale
            {
                get { return this.hasPrecisionAndScale; }
            }

            public SqlDbType SqlType
            {
                get { return this.sqlType; }
            }
        }
    }
}
