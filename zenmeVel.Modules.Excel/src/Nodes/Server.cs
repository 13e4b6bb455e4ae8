/*
 * Represents one Excel workbook as a server node. It holds the folder, file name, header-row,
 * mixed-data and format settings, turns them into an OLE DB connection string, and lists the
 * workbook's tables as child nodes. SaveXML and LoadXML store and restore those settings, and
 * SaveDataTable and LoadDataTable do the same for table references. Column types for new
 * worksheets come from the provider's DataTypes schema, which is loaded once per instance and used
 * by GetOriginalType and GetFieldSyntax. TestConnectionAsync and GetChildsAsync run their
 * synchronous counterparts on a new thread and raise the completed event through an
 * AsyncOperation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Xml;
using System.Collections.ObjectModel;
using System.Threading;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.Modules.Excel.Controls;

namespace zenmeVel.Modules.Excel.Nodes
{
    public class Server : FileServer, ITableParent
    {
        /// <summary>
        /// One row of the provider's DataTypes schema, reduced to what GetOriginalType and
        /// GetFieldSyntax need. It is immutable once constructed, so instances can be shared out of
        /// the cached list.
        /// </summary>
        internal class TypeDetail
        {
            private System.Type type;
            private int columnSize;
            /// <summary>
            /// True when the provider type name starts with "var", as set in
            /// CreateTypeDetailListIfNecessary.
            /// </summary>
            private bool hasLength;
            /// <summary>
            /// GetFieldSyntax only appends a scale to the length when this is true.
            /// </summary>
            private bool hasPrecisionAndScale;
            private string name = "";

            public TypeDetail(string name, System.Type type, int columnSize, bool hasLength, bool hasPrecisionAndScale)
            {
                this.name = name;
                this.type = type;
                this.columnSize = columnSize;
                this.hasLength = hasLength;
                this.hasPrecisionAndScale = hasPrecisionAndScale;
            }

            public string Name
            {
                get { return name; }
            }

            public System.Type Type
            {
                get { return type; }
            }

            public int ColumnSize
            {
                get {return columnSize;}
            }

            public bool HasLength
            {
                get { return hasLength; }
            }

            public bool HasPrecisionAndScale
            {
                get { return hasPrecisionAndScale; }
            }
        }

        /// <summary>
        /// Chooses both the OLE DB provider and the Excel version in GetConnectionString, plus
        /// DefaultFileExtension. InitServerFromFilePath sets it from the file extension.
        /// </summary>
        public enum ExcelFormat
        {
            Excel97XP,
            Excel2007
        }

        /// <summary>
        /// Fallback type used by GetOriginalType when no provider type maps to the column's .NET
        /// type.
        /// </summary>
        private static readonly string defaultType = "VARCHAR";
        private static readonly Type defaultStandardType = typeof(string);

        /// <summary>
        /// Lazily filled provider type list; null means not loaded yet or the last load failed.
        /// </summary>
        private List<TypeDetail> types = null;
        /// <summary>
        /// Maps one integer schema column to another for each DataTypes row. It is filled together
        /// with types and read by GetOleTypeFromAdo.
        /// </summary>
        private Dictionary<int, int> adoTypeToDbType = null;
        /// <summary>
        /// When true, the connection string says HDR=YES, so the first sheet row is read as column
        /// names.
        /// </summary>
        private bool firstLineHeader = true;
        /// <summary>
        /// In-flight TestConnectionAsync operations keyed by task ID, used to reject duplicate IDs
        /// while a task is still running.
        /// </summary>
        private HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();
        /// <summary>
        /// In-flight GetChildsAsync operations keyed by task ID, with the same uniqueness rule as
        /// the test-connection map.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

        protected string filePath = "";
        protected string fileName = "";
        protected Module module = null;
        /// <summary>
        /// Cached Table nodes from the last uncached GetChilds call. It stays null until the first
        /// listing.
        /// </summary>
        protected List<INode> tableChilds;
        /// <summary>
        /// Adds IMEX=1 to connection strings for reading, but never for the connection used to
        /// create a table.
        /// </summary>
        private bool intermixedAsText = false;
        private ExcelFormat excelFormat = ExcelFormat.Excel97XP;

        /// <summary>
        /// Shared by TestConnection, GetChilds, LoadXML and SaveXML so that settings do not change
        /// during a listing or a save.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="module">Module responsible for this node type.</param>
        public Server(Module module)
        {
            filePath = "";
            fileName = "";
            firstLineHeader = true;
            intermixedAsText = false;
            excelFormat = ExcelFormat.Excel97XP;
            this.module = module;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~Server()
        {
            // Dispose has an empty body in this class, so finalization does no extra cleanup here.
            Dispose();
        }


        protected void CreateTypeDetailListIfNecessary()
        {
            // The list and map are built once per instance from the provider's DataTypes schema,
            // which needs an open connection to the file. A failed load clears both again, so a
            // later call retries.
            if (types == null)
            {
                types = new List<TypeDetail>();
                adoTypeToDbType = new Dictionary<int, int>();
                try
                {
                    using (OleDbConnection con = GetConnnection())
                    {
                        con.Open();
                        DataTable dt = con.GetSchema("DataTypes");
                        TypeDetail td;
                        string name;
                        System.Type fieldType;
                        int fieldLength;
                        bool hasLength, hasPrecAndScale;
                        foreach (DataRow row in dt.Rows)
                        {
                            // On a duplicate key, the first DataTypes row with that value wins;
                            // later rows do not overwrite it.
                            if (!adoTypeToDbType.ContainsKey(Convert.ToInt32(row.ItemArray[22].ToString())))
                            {
                                adoTypeToDbType.Add(Convert.ToInt32(row.ItemArray[22].ToString()), Convert.ToInt32(row.ItemArray[1].ToString()));
                            }

                            name = row.ItemArray[0].ToString();
                            // Rows named "bigbinary" in any letter case still feed the map above,
                            // but are left out of the type list. This means GetOriginalType never
                            // picks them.
                            if (name.ToLower() != "bigbinary")
                            {
                                // Type.GetType returns null for a name it cannot resolve, and such
                                // an entry then never matches in GetOriginalType.
                                fieldType = System.Type.GetType(row.ItemArray[5].ToString());
                                fieldLength = Convert.ToInt32(row.ItemArray[2]);
                                hasLength = name.ToLower().StartsWith("var");
                                // Precision and scale are allowed exactly when this schema flag is
                                // false.
                                hasPrecAndScale = !Convert.ToBoolean(row.ItemArray[10]);
                                td = new TypeDetail(name, fieldType, fieldLength, hasLength, hasPrecAndScale);
                                types.Add(td);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    module.Logger.LogError("CreateTypeDetailListIfNecessary", ex);
                    // Resetting both to null lets the next call retry the load instead of using a
                    // half-filled list.
                    types = null;
                    adoTypeToDbType = null;
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Loads the type cache first, so this can open the workbook and rethrow a provider error.
        /// Unknown keys fall back to VarChar instead of failing.
        /// </summary>
        public OleDbType GetOleTypeFromAdo(int type)
        {
            CreateTypeDetailListIfNecessary();
            if (adoTypeToDbType.ContainsKey(type))
            {
                return (OleDbType)adoTypeToDbType[type];
            }
            return OleDbType.VarChar;
        }

        /// <summary>
        /// Gets the module that created this node.
        /// </summary>
        public override zenmeVel.ModuleInterface.Interfaces.Module.IModule Module
        {
            get { return module; }
        }

        /// <summary>
        /// Gets the unique identifier of this node.
        /// </summary>
        public override string ToString()
        {
            // Shows the file name when one is set; otherwise it takes the last segment of the
            // folder path.
            return (fileName == "") ? Path.GetFileName(filePath) : fileName;
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Gets or Sets the path where the Excel file is located.
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                if (filePath != value)
                {
                    filePath = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the name of the Excel file.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                if (fileName != value)
                {
                    fileName = value;
                }
            }
        }

        public bool FirstLineHeader
        {
            get
            {
                return firstLineHeader;
            }
            set 
            {
                firstLineHeader = value;
            }
        }

        public bool IntermixedAsText
        {
            get
            {
                return intermixedAsText;
            }
            set 
            {
                intermixedAsText = value;
            }
        }

        public ExcelFormat CurrentExcelFormat
        {
            get
            {
                return excelFormat;
            }
            set 
            {
                excelFormat = value;
            }
        }

        /// <summary>
        /// Start the TestConnection process.
        /// </summary>
        /// <returns>True, if successfull.</returns>
        public override bool TestConnection()
        {
            lock (lockObject)
            {
                // This only checks that the combined folder and file exist on disk. It does not
                // open the workbook or contact the provider.
                return File.Exists(Path.Combine(filePath, fileName));
            }
        }

        /// <summary>
        /// When a test connection process finished this event will be called.
        /// </summary>
        public override event AsyncCompletedEventHandler TestConnectionCompleted;

        /// <summary>
        /// Start an asynchronous TestConnection call.
        /// </summary>
        /// <param name="taskId">Unique identifier.</param>
        public override void TestConnectionAsync(object taskId)
        {
            // CreateOperation captures the caller's synchronization context, so the completed
            // event is later raised on the calling thread where a context exists.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                // A task ID may be reused only after its previous operation has finished and been
                // removed in CompletionTestConnection.
                if (userStateToLifetimeTestConnection.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                userStateToLifetimeTestConnection[taskId] = asyncOp;
            }
            // The test runs on a dedicated new thread, not on the thread pool. Any exception is
            // caught in TestConnectionCaller, not on this thread.
            ThreadStart starter = new ThreadStart(() => TestConnectionCaller(asyncOp));
            Thread t = new Thread(starter);
            t.Name = this.GetType().AssemblyQualifiedName + ": TestConnectionAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Caller for the test connection async operation.
        /// </summary>
        /// <param name="asyncOp">Unique id.</param>
        private void TestConnectionCaller(AsyncOperation asyncOp)
        {
            Exception exception = null;
            try
            {
                if (!TestConnection())
                {
                    // A missing file is reported as a FileNotFoundException carrying the full
                    // path, not as a false result. This way subscribers see it in the Error
                    // property.
                    exception = new FileNotFoundException("File not found.", Path.Combine(filePath, fileName));
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            // A failed file check or a thrown exception reaches the event arguments as the error.
            CompletionTestConnection(new AsyncCompletedEventArgs(exception, false, asyncOp));
        }

        /// <summary>
        /// Prepare the completion method.
        /// </summary>
        /// <param name="state">State.</param>
        private void CompletionTestConnection(object state)
        {
            AsyncCompletedEventArgs eventArgs = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)eventArgs.UserState;
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                // The ID is freed before the completion is posted, so a handler may start a new
                // operation with the same task ID.
                userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
            }
            // PostOperationCompleted marshals the call to the captured context and ends the
            // operation; it must not be used again afterwards.
            asyncOp.PostOperationCompleted(TestConnectionCompletedCaller, eventArgs);
        }

        /// <summary>
        /// Convert object to correct args type.
        /// </summary>
        /// <param name="state">Objet.</param>
        private void TestConnectionCompletedCaller(object state)
        {
            // This guard throws ArgumentNullException for any state that is not
            // AsyncCompletedEventArgs, including a non-null object of another type.
            if (!(state is AsyncCompletedEventArgs)) throw new ArgumentNullException();

            OnTestConnectionCompleted((AsyncCompletedEventArgs)state);
        }

        /// <summary>
        /// Raise the event
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
        {
            if (TestConnectionCompleted != null)
            {
                TestConnectionCompleted(this, e);
            }
        }


        /// <summary>
        /// The method loads the reference to an underlying table.
        /// </summary>
        public override IDataTable LoadDataTable(XmlElement element)
        {
            if (element == null) return null;

            // This matches only a child table element whose type and name attributes are both
            // non-empty, the shape that SaveDataTable writes.
            XmlNode node = element.SelectSingleNode("table[@type!=''][@name!='']");
            if (node is XmlElement)
            {
                string value = ((XmlElement)node).GetAttribute("name");
                string type = ((XmlElement)node).GetAttribute("type");
                // Any type value other than "table" or "virtual" falls through and returns null.
                if (type == "table")
                {
                    return new Table(this, value);
                }
                else if (type == "virtual")
                {
                    return new VirtualTable(this, value);
                }
            }

            return null;
        }

        /// <summary>
        /// The method saves the reference to an underlying table.
        /// </summary>
        public override void SaveDataTable(XmlElement element, IDataTable table)
        {
            if (element == null || table == null) return;

            // Other IDataTable implementations are skipped silently, so nothing is appended for
            // them.
            if (!(table is VirtualTable) && !(table is Table))
                return;

            XmlElement node = element.OwnerDocument.CreateElement("table");

            // The name comes from table.ToString(), and LoadDataTable passes it back to the Table
            // or VirtualTable constructor.
            node.SetAttribute("name", table.ToString());
            if (table is Table)
            {
                node.SetAttribute("type", "table");
            }
            else if (table is VirtualTable)
            {
                node.SetAttribute("type", "virtual");
            }
            element.AppendChild(node);
        }

        internal OleDbConnection GetConnnection()
        {
            return GetConnnection(false);
        }

        internal OleDbConnection GetConnnection(bool createTable)
        {
            return new OleDbConnection(GetConnectionString(createTable));
        }

        private string GetConnectionString(bool createTable)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            // Excel97XP uses the Jet 4.0 provider and Excel2007 uses ACE 12.0, matching the Excel
            // 8.0 and 12.0 values below.
            if (excelFormat == ExcelFormat.Excel97XP)
            {
                builder["Provider"] = "Microsoft.Jet.OLEDB.4.0";
            }
            else
            {
                builder["Provider"] = "Microsoft.ACE.OLEDB.12.0";
            }
            // Uses the public properties, so an empty FileName makes the data source the folder
            // itself.
            builder["Data Source"] = Path.Combine(FilePath, FileName);
            string extended = "Excel ";
            if (excelFormat == ExcelFormat.Excel97XP)
            {
                extended += "8.0;";
            }
            else
            {
                extended += "12.0;";
            }
            // Example: Excel2007 with the header row on and mixed data as text for reading gives
            // "Excel 12.0;HDR=YES;IMEX=1". With createTable true, the same settings give "Excel
            // 12.0;HDR=YES".
            extended += firstLineHeader ? "HDR=YES" : "HDR=NO";
            if (intermixedAsText && !createTable)
            {
                extended += ";IMEX=1";
            }
            builder["Extended Properties"] = extended;
            return builder.ConnectionString;
        }

        public string[] FindDatabases()
        {
            return null;
        }

        /// <summary>
        /// Get a clone of thos instance. Changes to the clone will not affect the original instance.
        /// </summary>
        /// <returns>New instance.</returns>
        public override object Clone()
        {
            // Copies only the five connection settings. The clone starts with no cached types, map
            // or child tables, so it reloads them from its own connection.
            return new Server(module)
            {
                fileName = this.fileName,
                filePath = this.filePath,
                firstLineHeader = this.firstLineHeader,
                intermixedAsText = this.intermixedAsText,
                excelFormat = this.excelFormat
            };
        }

        /// <summary>
        /// This property returns the structures that this node is able to handle.
        /// </summary>
        public override Type[] PossibleStructureTypes
        {
            get
            {
                return new Type[] { typeof(ITable) };
            }
        }

        /// <summary>
        /// Get all childnodes.
        /// </summary>
        /// <param name="cached">False, if you want to reload all childs from the disk.</param>
        /// <returns>List of childnodes</returns>
        public override ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return GetChilds(cached, null);
        }

        /// <summary>
        /// Get all childnodes.
        /// </summary>
        /// <param name="cached">False, if you want to reload all childs from the disk.</param>
        /// <param name="structureType">Only childs are returned, that are of the specified type.</param>
        /// <returns>List of childnodes</returns>
        public override ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            lock (lockObject)
            {
                List<INode> nodes = new List<INode>();
                // With no file name set, no connection is opened and an empty collection is
                // returned.
                if (fileName != "")
                {
                    using (OleDbConnection connection = GetConnnection())
                    {
                        // The connection is opened even when structureType is not ITable, so the
                        // workbook must be readable in that case too.
                        connection.Open();

                        if (structureType == null || structureType.Equals(typeof(ITable)))
                        {
                            // A cached call reuses the list from a previous call; a null list or
                            // cached false forces a fresh schema read.
                            if (tableChilds == null || !cached)
                            {
                                if (tableChilds != null)
                                {
                                    // The cached list is cleared in place. Collections returned
                                    // earlier are not affected, because each call copies the nodes
                                    // into a new list.
                                    tableChilds.Clear();
                                }
                                else
                                {
                                    tableChilds = new List<INode>();
                                }
                                // The fourth restriction limits the schema rows to those whose
                                // type is TABLE; each remaining row becomes a Table node named by
                                // its Table_Name.
                                DataTable tables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                                foreach (DataRow row in tables.Rows)
                                {
                                     Table table = new Table(this, row["Table_Name"].ToString());
                                     tableChilds.Add(table);
                                }
                            }
                            // Asking for a structure type other than ITable yields an empty
                            // collection.
                            nodes.AddRange(tableChilds);
                        }
                    }
                }
                return nodes.AsReadOnly();
            }
        }

        /// <summary>
        /// Get the parentnode of this node.
        /// </summary>
        public override INode ParentNode
        {
            get { return null; }
        }

        /// <summary>
        /// After performing an asynchronous getChilds the method raises this event to indicated that the operation has finished.
        /// </summary>
        public override event GetChildsCompletedEventHandler GetChildsCompleted;

        /// <summary>
        /// Get all childnodes asynchronously.
        /// </summary>
        /// <param name="cached">False, if you want to reload all childs from the disk.</param>
        /// <param name="taskId">Unique identifier.</param>
        public override void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        /// <summary>
        /// Get all childnodes asynchronously.
        /// </summary>
        /// <param name="cached">False, if you want to reload all childs from the disk.</param>
        /// <param name="taskId">Unique identifier.</param>
        /// <param name="structureType">Only childs are returned, that are of the specified type.</param>
        public override void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                if (userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                // The operation is registered before the thread starts, so CompletionGetChilds can
                // always find and remove it.
                userStateToLifetimeGetChilds[taskId] = asyncOp;
            }
            ThreadStart starter = new ThreadStart(() => GetChildsCaller(asyncOp, cached, structureType));
            Thread t = new Thread(starter);
            t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Caller for the GetChildsAsync operation.
        /// </summary>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception exception = null;
            ReadOnlyCollection<INode> childs = null;
            try
            {
                // Runs the synchronous method, so it waits on the same lock as the other
                // synchronous calls. A provider error becomes the Error of the event arguments,
                // and Result stays null.
                childs = GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(exception, false, asyncOp, childs));
        }

        /// <summary>
        /// Enables the GetChildsCaller to post a boxed request for the GetChildsCompleted delegate and event data on the thread that the request was made from.
        /// </summary>
        /// <param name="state">GetChildsAsyncCompletedEventArgs</param>
        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs eventArgs = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)eventArgs.UserState;
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                // Removes by UserSuppliedState, which is the taskId passed to CreateOperation, so
                // it removes the entry added in GetChildsAsync.
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }

            // Marshals GetChildsCompletedCaller to the captured context and ends the operation.
            asyncOp.PostOperationCompleted(GetChildsCompletedCaller, eventArgs);
        }

        /// <summary>
        /// Enables the CompletionGetChilds to post a boxed request to raise the GetChildsCompleted event.
        /// </summary>
        /// <param name="state">GetChildsAsyncCompletedEventArgs</param>
        private void GetChildsCompletedCaller(object state)
        {
            if (!(state is GetChildsAsyncCompletedEventArgs)) throw new ArgumentNullException();

            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        /// <summary>
        /// This method raises the GetChildsCompleted event.
        /// </summary>
        /// <param name="e">GetChildsAsyncCompletedEventArgs</param>
        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (GetChildsCompleted != null)
            {
                GetChildsCompleted(this, e);
            }
        }

        /// <summary>
        /// Load a node from xml.
        /// </summary>
        public override void LoadXML(XmlElement element)
        {
            if (element == null) return;

            try
            {
                lock (lockObject)
                {
                    // Only elements with non-empty text change a setting; an absent or empty
                    // element keeps the current value.
                    XmlNode node = element.SelectSingleNode("path[text()!='']");
                    if (node != null)
                    {
                        filePath = node.InnerText.Trim();
                    }
                    node = element.SelectSingleNode("file[text()!='']");
                    if (node != null)
                    {
                        fileName = node.InnerText.Trim();
                    }
                    // Each optional setting is parsed in its own try block. A value that cannot be
                    // parsed keeps that field unchanged and does not stop the following settings
                    // from loading.
                    try
                    {
                        node = element.SelectSingleNode("firstLineHeader[text()!='']");
                        if (node != null)
                        {
                            firstLineHeader = Convert.ToBoolean(node.InnerText.Trim());
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        node = element.SelectSingleNode("intermixedAsText[text()!='']");
                        if (node != null)
                        {
                            intermixedAsText = Convert.ToBoolean(node.InnerText.Trim());
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        node = element.SelectSingleNode("excelFormat[text()!='']");
                        if (node != null)
                        {
                            // Parses the enum member name that SaveXML writes. For example,
                            // "Excel2007" gives ExcelFormat.Excel2007, and an unknown name is
                            // ignored by the empty catch.
                            excelFormat = (ExcelFormat)Enum.Parse(typeof(ExcelFormat), node.InnerText.Trim());
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                module.Logger.LogInfo(Properties.Resources.UnableToLoadConnectionProperties, ex);
            }
        }

        /// <summary>
        /// Save a node to xml.
        /// </summary>
        public override void SaveXML(XmlElement element)
        {
            if (element == null) return;

            try
            {
                lock (lockObject)
                {
                    //Save path
                    XmlElement pathElement = element.OwnerDocument.CreateElement("path");
                    // Elements are appended to the given element, so saving twice into the same
                    // element produces duplicates. LoadXML then reads the first match of each.
                    pathElement.InnerText = filePath;
                    element.AppendChild(pathElement);

                    //Save filename
                    XmlElement Filelement = element.OwnerDocument.CreateElement("file");
                    Filelement.InnerText = fileName;
                    element.AppendChild(Filelement);

                    XmlElement firstLineHeaderElement = element.OwnerDocument.CreateElement("firstLineHeader");
                    // Convert.ToString writes "True" or "False", which Convert.ToBoolean in
                    // LoadXML reads back.
                    firstLineHeaderElement.InnerText = System.Convert.ToString(firstLineHeader);
                    element.AppendChild(firstLineHeaderElement);

                    XmlElement intermixedAsTextElement = element.OwnerDocument.CreateElement("intermixedAsText");
                    intermixedAsTextElement.InnerText = System.Convert.ToString(intermixedAsText);
                    element.AppendChild(intermixedAsTextElement);

                    XmlElement excelFormatElement = element.OwnerDocument.CreateElement("excelFormat");
                    excelFormatElement.InnerText = System.Convert.ToString(excelFormat);
                    element.AppendChild(excelFormatElement);
                }
            }
            catch (Exception ex)
            {
                module.Logger.LogInfo(Properties.Resources.UnableTSaveConnectionProperties, ex);
            }
        }


        /// <summary>
        /// Compare this object to another node.
        /// </summary>
        /// <param name="obj">Object to compare this node to.</param>
        /// <returns>True if the nodes are equal.</returns>
        public override bool Equals(object obj)
        {
            Server other = obj as Server;

            if (other == null)
                return false;

            // Two servers are equal only when all five connection settings match. Cached types and
            // child tables are not compared.
            if (other.filePath != this.filePath ||
                other.firstLineHeader != this.firstLineHeader ||
                other.intermixedAsText != this.intermixedAsText ||
                other.excelFormat != this.excelFormat ||
                other.fileName != fileName)
                return false;

            return true;
        }

        /// <summary>
        /// Get the hashcode of this object.
        /// </summary>
        /// <returns>Current hashcode.</returns>
        public override int GetHashCode()
        {
            // Uses only two of the five fields compared in Equals. Equal servers therefore still
            // get equal hash codes.
            return this.fileName.GetHashCode() ^ this.filePath.GetHashCode();
        }

        internal TypeDetail GetOriginalType(System.Type adoType, int? length)
        {
            #region Argument checks
            if (adoType == null) throw new ArgumentNullException();
            #endregion

            // Can throw if the schema cannot be loaded, because CreateTypeDetailListIfNecessary
            // rethrows after logging.
            CreateTypeDetailListIfNecessary();

            List<TypeDetail> matching = new List<TypeDetail>();
            foreach (TypeDetail td in types)
            {
                if (adoType.Equals(td.Type))
                {
                    matching.Add(td);
                }
            }

            // A single matching provider type is returned whatever the requested length.
            if (matching.Count == 1)
            {
                return matching[0];
            }
            else if (matching.Count > 1)
            {
                // Sorting by ascending ColumnSize lets the loop below return the smallest type
                // that fits.
                matching.Sort(delegate(TypeDetail t1, TypeDetail t2)
                {
                    return Comparer<int>.Default.Compare(t1.ColumnSize, t2.ColumnSize);
                });

                // With no length, the smallest matching type is chosen.
                if (length == null)
                {
                    return matching[0];
                }
                else
                {
                    // Example: matching types with sizes 255 and 1000 and a length of 300 return
                    // the 1000 entry. A length of 2000 fits neither, so the last and largest entry
                    // is returned.
                    foreach (TypeDetail td in matching)
                    {
                        if (td.ColumnSize >= length.Value)
                        {
                            return td;
                        }
                    }
                    return matching[matching.Count - 1];
                }
            }
            else
            {
                // When no provider type has the same .NET type, the result is a VARCHAR of size
                // 255 with a length but no scale.
                return new TypeDetail(defaultType, defaultStandardType, 255, true, false);
            }
        }

        internal string GetFieldSyntax(DataColumn column)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[" + column.ColumnName + "] ");
            // MaxLength is -1 for columns without a set length. A positive "::fieldLength"
            // extended property overrides it.
            int length = column.MaxLength;
            if (column.ExtendedProperties.Contains("::fieldLength") && column.ExtendedProperties["::fieldLength"] is int)
            {
                length = (int)column.ExtendedProperties["::fieldLength"];
            }
            Type type = column.DataType;
            // A length of zero or less is passed as null, so GetOriginalType picks the smallest
            // matching type.
            TypeDetail detail = GetOriginalType(type, (length <= 0) ? null : (int?)length);
            builder.Append(detail.Name + " ");
            // The type name is compared in lower case, so "VARCHAR" from the fallback also
            // matches. For example, column Name with length 50 mapped to VARCHAR gives "[Name]
            // VARCHAR (50)".
            if ((detail.Name.ToLower() == "decimal" || detail.Name.ToLower() == "varchar") && length > 0)
            {
                builder.Append("(" + length.ToString(CultureInfo.InvariantCulture));

                // The scale is added only when the column has an int "::fieldScale" property and
                // the chosen type allows precision and scale. For example, length 10 and scale 2
                // on decimal give "(10,2)".
                if (column.ExtendedProperties.Contains("::fieldScale") && column.ExtendedProperties["::fieldScale"] is int && detail.HasPrecisionAndScale)
                {
                    builder.Append("," + ((int)column.ExtendedProperties["::fieldScale"]).ToString(CultureInfo.InvariantCulture));
                }
                builder.Append(") ");
            }
            else if (detail.Name.ToLower() == "varchar")
            {
                // A varchar without a known length gets 255, so a column of length -1 becomes
                // "[Col] VARCHAR (255)".
                builder.Append("(255) ");
            }

            // Strips the single trailing space left by the last append, so the result never ends
            // in a space.
            if (builder[builder.Length - 1] == ' ')
            {
                builder = builder.Remove(builder.Length - 1, 1);
            }
            return builder.ToString();
        }

        public ITable CreateTable(DataTable schema)
        {
            #region Argument checks
            if (schema == null) throw new ArgumentNullException();
            #endregion

            string tableFileName = System.IO.Path.Combine(FilePath, schema.TableName);
            // The sheet name drops the extension and replaces the remaining dots. For example,
            // "sales.2020.xls" becomes "sales_2020".
            string tableName = System.IO.Path.GetFileNameWithoutExtension(schema.TableName).Replace(".", "_");
            // Refuses to overwrite an existing file at the folder-plus-table-name path.
            if (System.IO.File.Exists(tableFileName))
            {
                throw new Exception("Excel file already exist.");
            }

            // Works on a clone, so the new file name does not change this server's own settings or
            // cached children.
            Server srv = (Server)this.Clone();
            // Sets FileName to the combined path, not just the name; the clone's connection string
            // combines it with FilePath again.
            srv.FileName = tableFileName;
            Table table = new Table(srv, tableName);
            if (table.HasWorksheet(tableName))
            {
                throw new Exception("Excel file already exist.");
            }

            // Worksheet creation is done by Table.CreateWorksheet on the cloned server's
            // connection.
            table.CreateWorksheet(schema, tableName);
            return table;
        }

        public bool RenameTable(string oldTable, string newTable)
        {
            return false;
        }

        public override string DefaultFileExtension
        {
            // Excel2007 defaults to the binary "xlsb" extension, not "xlsx".
            get { return (this.CurrentExcelFormat == ExcelFormat.Excel97XP) ? "xls" : "xlsb"; }
        }

        public override List<string> FileExtensions
        {
            // A new list is returned on each call, so changes made by callers are not kept.
            get { return new List<string>{"xls", "xlsb", "xlsx", "xlsm"}; }
        }

        public override void InitServerFromFilePath(string path)
        {
            // Splits the path into folder and file name, the same pair that GetConnectionString
            // recombines.
            filePath = System.IO.Path.GetDirectoryName(path);
            fileName = System.IO.Path.GetFileName(path);
            // Lower-casing makes the check case-insensitive. ".xlsx", ".xlsb" and ".xlsm" select
            // Excel2007, and every other extension, including none, selects Excel97XP.
            var extension = System.IO.Path.GetExtension(path).ToLower();
            if (extension == ".xlsx" || extension == ".xlsb" || extension == ".xlsm")
                excelFormat = ExcelFormat.Excel2007;
            else
                excelFormat = ExcelFormat.Excel97XP;
        }
    }
}
