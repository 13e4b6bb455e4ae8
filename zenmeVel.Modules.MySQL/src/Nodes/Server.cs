/*
 * Represents one MySQL server as the root node of a tree. It holds connection settings (host,
 * user, password, port, compression, SSL, timeout and an optional default database), builds MySQL
 * connection strings from them and lists the server's databases as child nodes. The settings are
 * written to and read from XML, with the password optionally protected by Windows DPAPI for the
 * current user. A table that maps .NET types to MySQL type names drives GetOriginalType, which
 * GetFieldSyntax uses to build column definitions. Connection testing and child listing each have
 * a synchronous form guarded by lockObject and an asynchronous form that runs on a new thread,
 * tracks each task ID until completion and raises an event through AsyncOperation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Globalization;
using System.Threading;
using MySql.Data.MySqlClient;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.Modules.MySQL.Properties;
using System.Collections.ObjectModel;

namespace zenmeVel.Modules.MySQL.Nodes
{
    public class Server : BaseServer
    {
        /// <summary>
        /// Fallback MySQL type name that GetOriginalType returns when no entry in types matches the
        /// .NET type.
        /// </summary>
        private static readonly string defaultType = "VARCHAR";
        private static readonly Type defaultStandardType = typeof(string);

        /// <summary>
        /// Pairs a .NET type with a MySQL type name. StandardType marks the entry GetOriginalType
        /// prefers when several entries share a .NET type; in the table below each .NET type has at
        /// most one standard entry.
        /// </summary>
        private class TypeDetail
        {
            private Type type;

            public Type Type
            {
                get
                {
                    return this.type;
                }
            }

            private bool standardType;

            public bool StandardType
            {
                get
                {
                    return this.standardType;
                }
            }

            private string mysqlName;

            public string MySQLName
            {
                get
                {
                    return this.mysqlName;
                }
            }

            public TypeDetail(Type type, bool standardType, string mysqlName)
            {
                this.type = type;
                this.standardType = standardType;
                this.mysqlName = mysqlName;
            }
        }

        /// <summary>
        /// When true, connection strings that do not ask for MySqlDateTime values use "Convert Zero
        /// Datetime" instead of "Allow Zero Datetime".
        /// </summary>
        private bool convertInvalidDateTimeToMin;
        private AsyncCompletedEventHandler m;
        /// <summary>
        /// Cache of database nodes filled by GetChilds; null means not loaded yet or invalidated.
        /// LoadDataTable also searches it to reuse existing nodes.
        /// </summary>
        private List<INode> databaseChilds;
        private GetChildsCompletedEventHandler n;
        protected string password;
        protected Module module;
        protected string host, user;
        protected int port;
        protected uint timeout;
        protected bool useCompression;
        protected bool encrypted;
        /// <summary>
        /// Maps each pending TestConnectionAsync task ID to its AsyncOperation. An ID stays here
        /// until its completion is posted, so reusing an ID while it is pending throws.
        /// </summary>
        private HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();
        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();
        protected bool encryptPassword = true;
        protected string database = "";
        /// <summary>
        /// Serializes TestConnection, GetChilds, LoadXML and SaveXML, so settings and
        /// databaseChilds are not read and changed at the same time by these methods.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Order matters: GetOriginalType stops at a standard match, but a later non-standard match
        /// overwrites an earlier one.
        /// </summary>
        private List<TypeDetail> types = new List<TypeDetail>();

        #region Construtor
        /// <summary>
        /// Defaults: port 3306, null password, stored password encrypted, no compression, SSL or
        /// timeout, no default database, zero dates converted.
        /// </summary>
        public Server(Module module)
            : base()
        {
            host = user = "";
            this.password = null;
            port = 3306;
            this.encryptPassword = true;
            useCompression = false;
            database = "";
            encrypted = false;
            timeout = 0;
            convertInvalidDateTimeToMin = true;
            this.module = module;

            // Example: typeof(int) matches MEDIUMINT, INT, ENUM and SET, but INT is standard, so
            // GetOriginalType returns "INT" when it reaches it. byte and uint have no standard
            // entry, so they resolve to their last match, "TINYINT" and "MEDIUMINT".
            types.Add(new TypeDetail(typeof(byte), false, "TINYINT"));
            types.Add(new TypeDetail(typeof(short), true, "SMALLINT"));
            types.Add(new TypeDetail(typeof(ushort), true, "SMALLINT"));
            types.Add(new TypeDetail(typeof(int), false, "MEDIUMINT"));
            types.Add(new TypeDetail(typeof(uint), false, "MEDIUMINT"));
            types.Add(new TypeDetail(typeof(int), true, "INT"));
            types.Add(new TypeDetail(typeof(long), true, "BIGINT"));
            types.Add(new TypeDetail(typeof(ulong), true, "BIGINT"));
            types.Add(new TypeDetail(typeof(float), true, "FLOAT"));
            types.Add(new TypeDetail(typeof(double), true, "DOUBLE"));
            types.Add(new TypeDetail(typeof(decimal), true, "DECIMAL"));
            types.Add(new TypeDetail(typeof(DateTime), false, "DATE"));
            types.Add(new TypeDetail(typeof(TimeSpan), true, "TIME"));
            types.Add(new TypeDetail(typeof(short), false, "YEAR"));
            types.Add(new TypeDetail(typeof(DateTime), true, "DATETIME"));
            types.Add(new TypeDetail(typeof(DateTime), false, "TIMESTAMP"));
            types.Add(new TypeDetail(typeof(string), false, "CHAR"));
            types.Add(new TypeDetail(typeof(string), true, "VARCHAR"));
            types.Add(new TypeDetail(typeof(byte[]), false, "TINYBLOB"));
            types.Add(new TypeDetail(typeof(string), false, "TINYTEXT"));
            types.Add(new TypeDetail(typeof(byte[]), true, "BLOB"));
            types.Add(new TypeDetail(typeof(string), false, "TEXT"));
            types.Add(new TypeDetail(typeof(byte[]), false, "MEDIUMBLOB"));
            types.Add(new TypeDetail(typeof(string), false, "MEDIUMTEXT"));
            types.Add(new TypeDetail(typeof(byte[]), false, "LONGBLOB"));
            types.Add(new TypeDetail(typeof(string), false, "LONGTEXT"));
            types.Add(new TypeDetail(typeof(byte[]), false, "BINARY"));
            types.Add(new TypeDetail(typeof(byte[]), false, "VARBINARY"));
            types.Add(new TypeDetail(typeof(bool), true, "BIT"));
            types.Add(new TypeDetail(typeof(int), false, "ENUM"));
            types.Add(new TypeDetail(typeof(int), false, "SET"));
        }
        #endregion

        public override IModule Module
        {
            get { return this.module; }
        }

        #region Destructor
        ~Server()
        {
        }
        #endregion

        #region Methods
        internal MySqlConnection GetConnnection(Database database)
        {
            return this.GetConnnection(database, false);
        }

        /// <summary>
        /// Returns a new, unopened connection; the caller opens and disposes it.
        /// </summary>
        internal MySqlConnection GetConnnection(Database database, bool useMySqlDateTime)
        {
            return new MySqlConnection(GetConnectionString(database, useMySqlDateTime));
        }

        /// <summary>
        /// Example: host "db", user "u", password "p", port 3306, no database, no compression, SSL
        /// off, timeout 0, conversion on gives "Host=db;User
        /// Id=u;Password=p;Port=3306;Compress=False;Convert Zero Datetime=true".
        /// </summary>
        private string GetConnectionString(Database database, bool useMySqlDateTime)
        {
            // Allow Zero Datetime lets zero dates come back as MySqlDateTime; Convert Zero
            // Datetime turns them into DateTime.MinValue. Passing useMySqlDateTime=true always
            // selects the former.
            string zerodatetime = ";Allow Zero Datetime=true";
            if (convertInvalidDateTimeToMin && !useMySqlDateTime)
                zerodatetime = ";Convert Zero Datetime=true";
            // The Initial Catalog, SslMode and Connect Timeout segments appear only when a
            // database is given, encrypted is true or timeout is above zero.
            return string.Format("Host={0};User Id={1};Password={2};Port={3}{4};Compress={5}{6}{7}{8}", this.host, this.user, this.password,
               this.port, (database != null) ? ";Initial Catalog=" + database.ToString() : "", (useCompression ? "True" : "False"),
               (encrypted ? ";SslMode=Required" : ""), (timeout > 0 ? ";Connect Timeout=" +
              timeout.ToString() : ""), zerodatetime);
        }

        /// <summary>
        /// The host alone serves as display text and as the basis for GetHashCode.
        /// </summary>
        public override string ToString()
        {
            return this.host;
        }

        /// <summary>
        /// Scans the whole table: it returns the first standard match at once, otherwise the last
        /// non-standard match, otherwise VARCHAR. Examples: uint gives "MEDIUMINT" and Guid gives
        /// "VARCHAR". A null type throws ArgumentNullException.
        /// </summary>
        internal string GetOriginalType(Type adoType)
        {
            if (adoType == null)
            {
                throw new ArgumentNullException();
            }
            string rt = defaultType;
            foreach (TypeDetail d in types)
            {
                if (adoType.Equals(d.Type))
                {
                    if (d.StandardType)
                    {
                        return d.MySQLName;
                    }
                    rt = d.MySQLName;
                }
            }
            return rt;
        }

        /// <summary>
        /// Builds one column definition such as "`id` INT UNSIGNED NOT NULL AUTO_INCREMENT".
        /// Default values are added as parameters to the given command, so the returned text must
        /// be executed with that same command.
        /// </summary>
        internal string GetFieldSyntax(System.Data.DataColumn column, MySqlCommand command, System.Data.DataColumn[] primaries)
        {
            StringBuilder usage = new StringBuilder();
            usage.Append("`" + column.ColumnName + "` ");
            string type = GetOriginalType(column.DataType);
            // When the column carries its complete original MySQL type and ::originalDatabase
            // equals this.Module.ToString(), that type text is reused as it stands, and the
            // length, scale and UNSIGNED steps are skipped.
            if (column.ExtendedProperties.Contains("::mysqlOriginalCompleteFieldType") && column.ExtendedProperties.Contains("::originalDatabase") && column.ExtendedProperties["::originalDatabase"].ToString() == this.Module.ToString())
            {
                usage.Append(column.ExtendedProperties["::mysqlOriginalCompleteFieldType"].ToString() + " ");
            }
            else
            {
                usage.Append(GetOriginalType(column.DataType) + " ");
                // The length comes from DataColumn.MaxLength, else from a non-negative int
                // ::fieldLength. Example: MaxLength -1, ::fieldLength 10, ::fieldScale 2 and
                // DataType decimal give "DECIMAL(10,2) ".
                if (column.MaxLength != -1 || (column.ExtendedProperties["::fieldLength"] is int && (int)column.ExtendedProperties["::fieldLength"] > -1))
                {
                    int length = column.MaxLength;
                    if (length == -1)
                    {
                        length = (int)column.ExtendedProperties["::fieldLength"];
                    }
                    usage.Append("(" + length.ToString(CultureInfo.InvariantCulture));
                    // Scale is added only for floating or fixed point names; IsScalable lowercases
                    // its input, so the uppercase names from GetOriginalType still match.
                    if (column.ExtendedProperties.Contains("::fieldScale") && column.ExtendedProperties["::fieldScale"] is int &&
                                 this.IsScalable(type))
                    {
                        usage.Append("," + ((int)column.ExtendedProperties["::fieldScale"]).ToString
                                    (CultureInfo.InvariantCulture));
                    }
                    usage.Append(") ");
                }
                else if (type.ToLower() == "varchar" || type.ToLower() == "char" || type.ToLower() == "binary" || type.ToLower() == "varbinary")
                {
                    usage.Append("(255) ");
                }
                // UNSIGNED is added when ::fieldUnsigned is true or the .NET type is ushort, uint
                // or ulong.
                if ((column.ExtendedProperties.Contains("::fieldUnsigned") && column.ExtendedProperties["::fieldUnsigned"] is bool && (bool)column.ExtendedProperties["::fieldUnsigned"]) ||
                     (column.DataType.Equals(typeof(ushort)) || column.DataType.Equals(typeof(uint)) || column.DataType.Equals(typeof(ulong))))
                {
                    usage.Append("UNSIGNED ");
                }
                if (type == "varchar" || type == "char")
                {
                    usage.Append("BINARY ");
                }
            }
            if (!column.AllowDBNull)
            {
                usage.Append("NOT NULL ");
            }
            object defaultValue;
            // Auto-increment columns never get a DEFAULT clause.
            if (column.DefaultValue != null && !column.AutoIncrement)
            {
                defaultValue = DBNull.Value;
                if (!(column.DefaultValue is DBNull))
                {
                    // The default is converted to the column's DataType using the invariant
                    // culture; a value that cannot be converted makes Convert.ChangeType throw out
                    // of this method.
                    defaultValue = Convert.ChangeType(column.DefaultValue, column.DataType, CultureInfo.InvariantCulture);
                    // Both the SQL text and the added parameter take their name from
                    // Parameters.Count before the add. Example: with two parameters already
                    // present, the text gets "?default2" and "?default2" is added, so repeated
                    // calls on one command stay unique.
                    usage.Append("DEFAULT ?default" + command.Parameters.Count.ToString(CultureInfo.InvariantCulture) + " ");
                    command.Parameters.AddWithValue("?default" + command.Parameters.Count.ToString(CultureInfo.InvariantCulture), defaultValue);
                }
                else if (column.AllowDBNull)
                {
                    usage.Append("DEFAULT NULL ");
                }
            }
            // AUTO_INCREMENT is written only when the column is also listed in primaries, matched
            // without regard to case.
            if (column.AutoIncrement && IsPrimary(primaries, column.ColumnName))
            {
                usage.Append("AUTO_INCREMENT ");
            }
            // Drops the trailing space left by the last appended piece; usage is never empty
            // because the column name is always written.
            if (usage[usage.Length - 1] == ' ')
            {
                usage = usage.Remove(usage.Length - 1, 1);
            }
            return usage.ToString();
        }

        private bool IsScalable(string fieldType)
        {
            fieldType = fieldType.ToLower();
            return fieldType == "real" || fieldType == "double" || fieldType == "float" || fieldType == "decimal" || fieldType == "numeric";
        }

        /// <summary>
        /// Case-insensitive name match through ToLower; primaries must not be null.
        /// </summary>
        private bool IsPrimary(System.Data.DataColumn[] primaries, string name)
        {
            foreach (System.Data.DataColumn column in primaries)
            {
                if (column.ColumnName.ToLower() == name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
        }
        #endregion

        #region Properties
        #region Host
        public string Host
        {
            get { return this.host; }
            set
            {
                this.host = value;
            }
        }
        #endregion

        #region User
        public string User
        {
            get { return this.user; }
            set
            {
                this.user = value;
            }
        }
        #endregion

        #region Password
        public string Password
        {
            get { return this.password; }
            set
            {
                this.password = value;
            }
        }
        #endregion

        #region Port
        public int Port
        {
            get { return this.port; }
            set
            {
                this.port = value;
            }
        }
        #endregion

        #region EncryptPassword
        /// <summary>
        /// Affects only how SaveXML and LoadXML store the password, not the connection itself.
        /// </summary>
        public bool EncryptPassword
        {
            get { return encryptPassword; }
            set
            {
                encryptPassword = value;
            }
        }
        #endregion

        #region UseCompression
        public bool UseCompression
        {
            get { return useCompression; }
            set
            {
                useCompression = value;
            }
        }
        #endregion

        #region Timeout
        /// <summary>
        /// Connect timeout value; 0 leaves it out of the connection string, so the connector's
        /// default applies.
        /// </summary>
        public uint Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
            }
        }
        #endregion

        #region Database
        /// <summary>
        /// An empty string means no default database: TestConnection connects without a catalog and
        /// GetChilds lists every database.
        /// </summary>
        public string Database
        {
            get { return database; }
            set
            {
                database = value;
            }
        }
        #endregion

        #region Encrypted
        public bool Encrypted
        {
            get { return encrypted; }
            set
            {
                encrypted = value;
            }
        }
        #endregion

        #region ConvertInvalidDateTimeToMin
        public bool ConvertInvalidDateTimeToMin
        {
            get { return convertInvalidDateTimeToMin; }
            set
            {
                convertInvalidDateTimeToMin = value;
            }
        }
        #endregion
        #endregion

        #region TestConnection
        /// <summary>
        /// Opens and closes one connection with the current settings while holding lockObject. It
        /// returns true or lets the exception from Open propagate, so failure is never reported as
        /// false.
        /// </summary>
        public override bool TestConnection()
        {
            lock (lockObject)
            {
                MySqlConnection connection = null;
                if (database != "")
                {
                    connection = GetConnnection(new Database(this, database));
                }
                else
                {
                    connection = GetConnnection(null);
                }
                try
                {
                    connection.Open();
                    return true;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        #region Event TestConnectionCompleted
        /// <summary>
        /// The Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
        /// calls do not lose handlers.
        /// </summary>
        public override event AsyncCompletedEventHandler TestConnectionCompleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m -= value;
            }
        }
        #endregion

        #region TestConnectionAsync
        /// <summary>
        /// Starts TestConnection on a new thread and reports through TestConnectionCompleted, with
        /// Error set on failure. taskId must not match a pending test, or ArgumentException is
        /// thrown.
        /// </summary>
        public override void TestConnectionAsync(object taskId)
        {
            // AsyncOperationManager captures the caller's SynchronizationContext, so the
            // completion event is raised on that context (for example the UI thread in Windows
            // Forms).
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            //  Multiple threads will access the task dictionary,
            //  so it must be locked to serialize access.
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                if (userStateToLifetimeTestConnection.Contains(taskId))
                {
                    throw new ArgumentException(
                        "Task ID parameter must be unique",
                        "taskId");
                }
                userStateToLifetimeTestConnection[taskId] = asyncOp;
            }
            ThreadStart threadStart = new System.Threading.ThreadStart(delegate
            {
               TestConnectionCaller(asyncOp);
            });
            Thread t = new Thread(threadStart);
            t.Name = this.GetType().AssemblyQualifiedName + ": TestConnectionAsync";
            t.Start();
            // Hands the started thread and the task ID to ThreadManager.
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Catching every exception ensures completion is always posted; Cancelled is always false.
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

            CompletionTestConnection(new AsyncCompletedEventArgs(e, false, asyncOp));
        }

        /// <summary>
        /// Removing the task ID before posting frees the ID for reuse as soon as the completion is
        /// queued.
        /// </summary>
        private void CompletionTestConnection(object state)
        {
            AsyncCompletedEventArgs e = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = e.UserState as AsyncOperation;
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
            }
            // End the task. The asyncOp object is responsible
            // for marshaling the call.
            asyncOp.PostOperationCompleted(new System.Threading.SendOrPostCallback(TestConnectionCompletedCaller), e);
        }

        private void TestConnectionCompletedCaller(object state)
        {
            if (!(state is AsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }
            OnTestConnectionCompleted((AsyncCompletedEventArgs)state);
        }

        protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
        {
            if (m != null)
                m(this, e);
        }
        #endregion
        #endregion

        #region Import/Export
        /// <summary>
        /// Expects a child &lt;database name="..."&gt; as written by SaveDataTable. It reuses a
        /// cached Database node with that name, otherwise it creates one, and then hands the
        /// element to that node.
        /// </summary>
        public override IDataTable LoadDataTable(XmlElement element)
        {
            if (element == null)
            {
              return null;
            }
            // get the currently selected database.
            XmlNode n = element.SelectSingleNode("database[@name!='']");
            if (n is XmlElement)
            {
                string dbName = (n as XmlElement).GetAttribute("name");
                Database database = null;
                if(databaseChilds != null)
                {
                  // There is no break, so if more than one cached node has the name, the last one
                  // wins.
                  foreach(Database d in databaseChilds)
                  {
                    if(d.ToString() == dbName)
                      database = d;
                  }
                }
                if (database == null) {
                  database = new Database(this, dbName);
                }
                return database.LoadDataTable(n as XmlElement);
            }
            return null;
        }

        /// <summary>
        /// Wraps the table's serialization in a &lt;database name="..."&gt; element; tables whose
        /// parent is not a Database are skipped without notice.
        /// </summary>
        public override void SaveDataTable(XmlElement element, IDataTable table)
        {
            if (element == null || table == null)
            {
                return;
            }
            if (table.ParentNode is Database)
            {
                XmlElement database = element.OwnerDocument.CreateElement("database");
                database.SetAttribute("name", table.ParentNode.ToString());
                (table.ParentNode as Database).SaveDataTable(database,table);
                element.AppendChild(database);
            }
        }
        #endregion

        #region ICloneable Member
        /// <summary>
        /// Copies the settings but not databaseChilds or event handlers, so the clone queries the
        /// server on its first GetChilds call; its type table comes from the constructor.
        /// </summary>
        public override object Clone()
        {
            Server s = new Server(this.module);
            s.host = host;
            s.user = user;
            s.password = password;
            s.port = port;
            s.encryptPassword = encryptPassword;
            s.useCompression = useCompression;
            s.database = database;
            s.encrypted = encrypted;
            s.timeout = timeout;
            s.convertInvalidDateTimeToMin = convertInvalidDateTimeToMin;
            return s;
        }
        #endregion

        #region INode
        public override Type[] PossibleStructureTypes
        {
            get { return new Type[] { typeof(IDatabase) }; }
        }

        public override ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return this.GetChilds(cached, null, true);
        }

        public override ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            return this.GetChilds(cached, null, true);
        }

        /// <summary>
        /// Returns database nodes from the cache or from "SHOW DATABASES". With onlyInitialDatabase
        /// and a default database set, only that database is kept.
        /// </summary>
        protected ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType, bool onlyInitialDatabase)
        {
            lock (lockObject)
            {
                List<INode> nodes = new List<INode>();
                //get all databases.
                #region IDatabase
                if (structureType == null || structureType.Equals(typeof(IDatabase)))
                {
                    if (this.databaseChilds != null)
                    {
                        if (cached)
                        {
                            // Example: default database "shop" and a cache holding "shop" and
                            // "test" from an earlier load with no default; finding "test" drops
                            // the cache, and the reload returns only "shop".
                            if (onlyInitialDatabase && database != "")
                            {
                                foreach (zenmeVel.ModuleInterface.Interfaces.Nodes.INode node in this.databaseChilds)
                                {
                                    if (node is IDatabase && node.ToString() != database)
                                    {
                                        databaseChilds = null;
                                        break;
                                    }
                                }
                            }
                            if (this.databaseChilds != null)
                            {
                                nodes.AddRange(this.databaseChilds);
                            }
                        }
                    }
                    // load databases from server.
                    if ((this.databaseChilds == null || !cached))
                    {
                        if (databaseChilds != null)
                        {
                            this.databaseChilds.Clear();
                        }
                        else
                        {
                            this.databaseChilds = new List<INode>();
                        }
                        using (MySqlConnection connection = this.GetConnnection(null))
                        {
                            connection.Open();
                            using (MySqlCommand command = new MySqlCommand("SHOW DATABASES", connection))
                            {
                                using (MySqlDataReader reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        string name = reader.GetString(0);
                                        // If the default database is not among the server's
                                        // databases, the result is empty.
                                        if (!onlyInitialDatabase || (onlyInitialDatabase && (database == "" || name == database)))
                                        {
                                            Database database = new Database(this, name);
                                            if (!this.databaseChilds.Contains(database))
                                            {
                                                this.databaseChilds.Add(database);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // nodes is a separate list, so a later reload does not change a collection
                        // already returned.
                        nodes.AddRange(this.databaseChilds);
                    }
                }
                #endregion
                return nodes.AsReadOnly();
            }
        }

        /// <summary>
        /// Null because the server is the root of the node tree.
        /// </summary>
        public override INode ParentNode
        {
            get { return null; }
        }

        #region Event GetChildsCompleted
        public override event GetChildsCompletedEventHandler GetChildsCompleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                n += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                n -= value;
            }
        }
        #endregion

        #region GetChildsAsync
        public override void GetChildsAsync(bool cached, object taskId)
        {
            this.GetChildsAsync(cached, null, taskId);
        }

        /// <summary>
        /// Mirrors TestConnectionAsync but uses its own task-ID dictionary, so the same ID may be
        /// pending in both at once.
        /// </summary>
        public override void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            //  Multiple threads will access the task dictionary,
            //  so it must be locked to serialize access.
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                if (userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException(
                        "Task ID parameter must be unique",
                        "taskId");
                }
                userStateToLifetimeGetChilds[taskId] = asyncOp;
            }
            ThreadStart threadStart = new System.Threading.ThreadStart(delegate
            {
                this.GetChildsCaller(asyncOp, cached, structureType);
            });
            Thread t = new Thread(threadStart);
            t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// nodes stays null when GetChilds throws; the exception goes into the event args instead.
        /// </summary>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception e = null;
            ReadOnlyCollection<INode> nodes = null;
            try
            {
               nodes = this.GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                e = ex;
            }
            CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, nodes));
        }

        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs e = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = e.UserState as AsyncOperation;
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }
            // End the task. The asyncOp object is responsible
            // for marshaling the call.
            asyncOp.PostOperationCompleted(new System.Threading.SendOrPostCallback(GetChildsCompletedCaller), e);
        }

        private void GetChildsCompletedCaller(object state)
        {
            if (!(state is GetChildsAsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }
            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (n != null)
                n(this, e);
        }
        #endregion
        #endregion

        #region Load & Save XML
        /// <summary>
        /// Protects the text with DPAPI in CurrentUser scope plus fixed entropy bytes, then encodes
        /// it as Base64 so it fits in XML text. Only Decrypt with the same entropy under the same
        /// Windows user can reverse it.
        /// </summary>
        private string Encrypt(string data)
        {
            byte[] clearBytes = Encoding.UTF8.GetBytes(data);
            byte[] salt =
                Encoding.UTF8.GetBytes(
                  "PASSWORD-ENTROPY-PLACEHOLDER".ToUpper()
                                 );
            byte[] encrypted = ProtectedData.Protect(clearBytes,
                  salt, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Reverses Encrypt; it throws on invalid Base64 or on data protected under another user or
        /// other entropy.
        /// </summary>
        private string Decrypt(string data)
        {
            byte[] encrypted = Convert.FromBase64String(data);
            byte[] salt =
                Encoding.UTF8.GetBytes(
                  "PASSWORD-ENTROPY-PLACEHOLDER".ToUpper()
                                 );
            byte[] clearBytes = ProtectedData.Unprotect(
                  encrypted, salt, DataProtectionScope.CurrentUser
                                );
            return Encoding.UTF8.GetString(clearBytes);
        }

        /// <summary>
        /// Overwrites only fields whose element exists with non-empty text; missing elements leave
        /// current values. encryptPassword is read before password because it decides whether to
        /// decrypt.
        /// </summary>
        public override void LoadXML(XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            try {
                lock (lockObject)
                {
                    XmlNode x;
                    x = element.SelectSingleNode("host[text()!='']");
                    if (x != null)
                    {
                        this.host = x.InnerText.Trim();
                    }
                    x = element.SelectSingleNode("user[text()!='']");
                    if (x != null)
                    {
                        this.user = x.InnerText.Trim();
                    }
                    // Reset to true first, so a missing or unparsable flag means the stored
                    // password is treated as encrypted.
                    try {
                        encryptPassword = true;
                        x = element.SelectSingleNode("encryptPassword[text()!='']");
                        if (x != null)
                        {
                            encryptPassword = Convert.ToBoolean(x.InnerText.Trim());
                        }
                    } catch {}
                    if (!encryptPassword)
                    {
                        x = element.SelectSingleNode("password[text()!='']");
                        if (x != null)
                        {
                            this.password = x.InnerText.Trim();
                        }
                    }
                    else
                    {
                        // A decryption failure is not caught here, so the outer catch logs it and
                        // port through database keep their old values.
                        x = element.SelectSingleNode("password[text()!='']");
                        if (x != null)
                        {
                            this.password = this.Decrypt(x.InnerText.Trim());
                        }
                    }
                    // Each numeric or boolean field is parsed in its own try, so one bad value
                    // leaves only that field unchanged.
                    try {
                        x = element.SelectSingleNode("port[text()!='']");
                        if (x != null)
                        {
                            this.port = Convert.ToInt32(x.InnerText.Trim());
                        }
                    } catch {}
                    try {
                        x = element.SelectSingleNode("useCompression[text()!='']");
                        if (x != null)
                        {
                            this.useCompression = Convert.ToBoolean(x.InnerText.Trim());
                        }
                    } catch {}
                    try {
                        x = element.SelectSingleNode("convertInvalidDateTimeToMin[text()!='']");
                        if (x != null)
                        {
                            this.convertInvalidDateTimeToMin = Convert.ToBoolean(x.InnerText.Trim());
                        }
                    } catch { }
                    try {
                        x = element.SelectSingleNode("encrypted[text()!='']");
                        if (x != null)
                        {
                            this.encrypted = Convert.ToBoolean(x.InnerText.Trim());
                        }
                    } catch {}
                    try {
                        x = element.SelectSingleNode("timeout[text()!='']");
                        if (x != null)
                        {
                            this.timeout = Convert.ToUInt32(x.InnerText.Trim());
                        }
                    } catch { }
                    x = element.SelectSingleNode("database[text()!='']");
                    if (x != null)
                    {
                        this.database = x.InnerText.Trim();
                    }
                }
            }
            catch (Exception e)
            {
                Module.Logger.LogInfo(Resource.UnableToLoadConnectionProperties, e);
            }
        }

        /// <summary>
        /// Appends one element per setting without removing existing children, so it expects an
        /// empty element. With encryption on and a null password the password element stays empty,
        /// and LoadXML skips it through text()!=''.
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
                    XmlElement n = element.OwnerDocument.CreateElement("host");
                    n.InnerText = this.host;
                    element.AppendChild(n);
                    XmlElement n1 = element.OwnerDocument.CreateElement("user");
                    n1.InnerText = this.user;
                    element.AppendChild(n1);
                    XmlElement n22 = element.OwnerDocument.CreateElement("encryptPassword");
                    // Convert.ToString(bool) writes "True" or "False", which Convert.ToBoolean in
                    // LoadXML parses back.
                    n22.InnerText = Convert.ToString(encryptPassword);
                    element.AppendChild(n22);
                    XmlElement n2 = element.OwnerDocument.CreateElement("password");
                    if (!encryptPassword)
                    {
                        n2.InnerText = this.password;
                    }
                    else if (this.password != null)
                    {
                        n2.InnerText = Encrypt(this.password);
                    }
                    element.AppendChild(n2);
                    XmlElement n3 = element.OwnerDocument.CreateElement("port");
                    n3.InnerText = this.port.ToString();
                    element.AppendChild(n3);
                    XmlElement n4 = element.OwnerDocument.CreateElement("useCompression");
                    n4.InnerText = Convert.ToString(this.useCompression);
                    element.AppendChild(n4);
                    XmlElement n5 = element.OwnerDocument.CreateElement("convertInvalidDateTimeToMin");
                    n5.InnerText = Convert.ToString(convertInvalidDateTimeToMin);
                    element.AppendChild(n5);
                    XmlElement n6 = element.OwnerDocument.CreateElement("encrypted");
                    n6.InnerText = Convert.ToString(this.encrypted);
                    element.AppendChild(n6);
                    XmlElement n7 = element.OwnerDocument.CreateElement("timeout");
                    n7.InnerText = this.timeout.ToString();
                    element.AppendChild(n7);
                    XmlElement n8 = element.OwnerDocument.CreateElement("database");
                    n8.InnerText = this.database;
                    element.AppendChild(n8);
                }
            }
            catch (Exception e)
            {
                Module.Logger.LogInfo(Resource.UnableTSaveConnectionProperties, e);
            }
        }
        #endregion

        /// <summary>
        /// Compares every connection setting except the password. GetHashCode uses only the host,
        /// which equal servers share, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            Server n = obj as Server;
            if (n == null)
            {
                return false;
            }
            if (n.host != this.host ||
                n.user != this.user ||
                n.port != this.port ||
                n.encryptPassword != this.encryptPassword ||
                n.useCompression != this.useCompression ||
                n.database != this.database ||
                n.encrypted != this.encrypted ||
                n.timeout != this.timeout ||
                n.convertInvalidDateTimeToMin != this.convertInvalidDateTimeToMin)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
