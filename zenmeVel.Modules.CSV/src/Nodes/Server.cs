/*
 * Describes a CSV source by a path plus format settings and lists its tables: one Table for a
 * single file, or one per .csv or .txt file in a folder, each bound to a cloned Server whose
 * DataFile is that file. TestConnection and GetChilds run under lockObject. Their Async versions
 * run them on a new thread registered with ThreadManager and post the completion event through the
 * AsyncOperation captured when the call began. SaveXML and LoadXML round-trip every format
 * setting, Clone copies them, and Equals compares them. CreateTable writes a new file into the
 * folder through the Writer and drops the cached table list so that the next listing rescans.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.Modules.CSV.Controls;
using zenmeVel.Modules.CSV.DataHandler;

namespace zenmeVel.Modules.CSV.Nodes
{
    /// <summary>
    /// A CSV connection: DataFile is either one file (the single table) or a folder, whose CSV files
    /// are its tables. The format settings apply to every table of the server.
    /// </summary>
    public class Server : FileServer, ITableParent
    {
        /// <summary>
        /// Line ends written by the Writer, in the order of the controls' line feed lists.
        /// </summary>
        public enum LineFeeds
        {
            /// <summary>
            /// GetLineFeed maps WinDos, the default, to CR LF, Unix to LF and Mac to CR.
            /// </summary>
            WinDos,
            Unix,
            Mac
        }

        /// <summary>
        /// Column names of a file without a header line are this prefix plus the 1-based position.
        /// </summary>
        internal static readonly string alternativeHeaderPrefix = "Column";

        /// <summary>
        /// Pending TestConnectionAsync operations keyed by task ID, so that an ID still in use is
        /// rejected. Each entry is removed when its operation completes.
        /// </summary>
        private HybridDictionary userStateToLifetimeTestConnection = new HybridDictionary();
        /// <summary>
        /// Pending GetChildsAsync operations keyed by task ID, kept separately from the
        /// test-connection ones, so the same ID may run in both at once.
        /// </summary>
        private HybridDictionary userStateToLifetimeGetChilds = new HybridDictionary();

        /// <summary>
        /// Shared with every clone. LoadXML and SaveXML log their failures through its Logger.
        /// </summary>
        protected Module module = null;
        /// <summary>
        /// Cached child tables. Null means not listed yet or invalidated by CreateTable, so the
        /// next GetChilds scans the path again.
        /// </summary>
        protected List<INode> tableChilds;

        /// <summary>
        /// Empty until set or loaded. An empty path exists neither as a file nor as a folder, so
        /// TestConnection fails and GetChilds lists no table.
        /// </summary>
        private string dataFile = "";
        /// <summary>
        /// CreateTable writes a header line into a new file only when this is true.
        /// </summary>
        private bool firstLineHeader = true;
        private char delimiter = ';';
        private char quoteCharacter = '"';
        private char quoteEscapeCharacter = '"';
        private char commentCharacter = '#';
        private bool trimSpaces = true;
        private uint maxLineLength = 4096;
        /// <summary>
        /// Defaults to the code page of Encoding.Default on the machine running the program.
        /// </summary>
        private int codePage = Encoding.Default.CodePage;
        private LineFeeds lineFeed = LineFeeds.WinDos;

        /// <summary>
        /// Guards dataFile and the table cache in TestConnection, GetChilds, the XML methods and
        /// CreateTable's cache reset. The property setters and Clone do not take it.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="module">Module responsible for this node type.</param>
        public Server(Module module)
        {
            this.module = module;
        }

        #region Settings

        /// <summary>
        /// Path of the CSV file, or of the folder holding the CSV files.
        /// </summary>
        public string DataFile
        {
            get { return dataFile; }
            set { dataFile = value; }
        }

        public bool FirstLineHeader
        {
            get { return firstLineHeader; }
            set { firstLineHeader = value; }
        }

        public char Delimiter
        {
            get { return delimiter; }
            set { delimiter = value; }
        }

        public char QuoteCharacter
        {
            get { return quoteCharacter; }
            set { quoteCharacter = value; }
        }

        public char QuoteEscapeCharacter
        {
            get { return quoteEscapeCharacter; }
            set { quoteEscapeCharacter = value; }
        }

        public char CommentCharacter
        {
            get { return commentCharacter; }
            set { commentCharacter = value; }
        }

        public bool TrimSpaces
        {
            get { return trimSpaces; }
            set { trimSpaces = value; }
        }

        public uint MaxLineLength
        {
            get { return maxLineLength; }
            set { maxLineLength = value; }
        }

        public int CodePage
        {
            get { return codePage; }
            set { codePage = value; }
        }

        public LineFeeds LineFeed
        {
            get { return lineFeed; }
            set { lineFeed = value; }
        }

        /// <summary>
        /// The encoding of the files, from CodePage.
        /// </summary>
        public Encoding GetEncoding()
        {
            // Encoding.GetEncoding throws for a code page the platform does not know, for example
            // one taken from edited settings XML.
            return Encoding.GetEncoding(codePage);
        }

        /// <summary>
        /// The line end the Writer puts after each record.
        /// </summary>
        public string GetLineFeed()
        {
            // Every value other than Unix and Mac, including WinDos and any number cast to the
            // enum, yields CR LF.
            switch (lineFeed)
            {
                case LineFeeds.Unix:
                    return "\n";
                case LineFeeds.Mac:
                    return "\r";
                default:
                    return "\r\n";
            }
        }
        #endregion

        /// <summary>
        /// Gets the module that created this node.
        /// </summary>
        public override zenmeVel.ModuleInterface.Interfaces.Module.IModule Module
        {
            get { return module; }
        }

        /// <summary>
        /// Gets the name of the file or folder.
        /// </summary>
        public override string ToString()
        {
            // Trailing separators are trimmed first because Path.GetFileName of a path ending in
            // one is empty. For example, C:\data\ gives data and C:\data\a.csv gives a.csv.
            return Path.GetFileName(dataFile.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public override void Dispose()
        {
        }

        #region Test connection

        /// <summary>
        /// The connection works when the file or the folder exists.
        /// </summary>
        public override bool TestConnection()
        {
            lock (lockObject)
            {
                // Either kind of path passes. Which one exists decides whether GetChilds lists one
                // table or a folder's files.
                return File.Exists(dataFile) || Directory.Exists(dataFile);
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
            // CreateOperation captures the caller's SynchronizationContext, or the default one
            // that posts to the thread pool, and the completion event is raised there. A duplicate
            // task ID throws on the calling thread before any worker starts.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                if (userStateToLifetimeTestConnection.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                userStateToLifetimeTestConnection[taskId] = asyncOp;
            }
            ThreadStart starter = new ThreadStart(() => TestConnectionCaller(asyncOp));
            Thread t = new Thread(starter);
            t.Name = this.GetType().AssemblyQualifiedName + ": TestConnectionAsync";
            t.Start();
            // Registered with no cancel method, so ThreadManager.CancelAll can only wait briefly
            // for this thread and then abort it.
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        private void TestConnectionCaller(AsyncOperation asyncOp)
        {
            Exception exception = null;
            try
            {
                // A missing path is reported through the event's Error property as a
                // FileNotFoundException rather than thrown to the caller.
                if (!TestConnection())
                    exception = new FileNotFoundException("The data file was not found.", dataFile);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            // Cancelled is always false. Everything up to the post runs on the worker thread.
            CompletionTestConnection(new AsyncCompletedEventArgs(exception, false, asyncOp));
        }

        private void CompletionTestConnection(object state)
        {
            AsyncCompletedEventArgs eventArgs = state as AsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)eventArgs.UserState;
            lock (userStateToLifetimeTestConnection.SyncRoot)
            {
                // The ID is removed before posting, so it can be reused even before the completed
                // handler has run.
                userStateToLifetimeTestConnection.Remove(asyncOp.UserSuppliedState);
            }
            // Ends the operation and hands the event args to the captured context, which then
            // calls TestConnectionCompletedCaller.
            asyncOp.PostOperationCompleted(TestConnectionCompletedCaller, eventArgs);
        }

        private void TestConnectionCompletedCaller(object state)
        {
            // Only AsyncCompletedEventArgs are accepted. Any other state, including null, throws.
            if (!(state is AsyncCompletedEventArgs)) throw new ArgumentNullException();

            OnTestConnectionCompleted((AsyncCompletedEventArgs)state);
        }

        protected void OnTestConnectionCompleted(AsyncCompletedEventArgs e)
        {
            // Raised with this server as sender. With no subscriber, the result is dropped.
            if (TestConnectionCompleted != null)
            {
                TestConnectionCompleted(this, e);
            }
        }
        #endregion

        #region Tables in XML

        /// <summary>
        /// The method loads the reference to an underlying table.
        /// </summary>
        public override IDataTable LoadDataTable(XmlElement element)
        {
            if (element == null) return null;

            // Takes the first child table element that has non-empty type and name attributes,
            // which is the form SaveDataTable writes.
            XmlNode node = element.SelectSingleNode("table[@type!=''][@name!='']");
            if (node is XmlElement)
            {
                string value = ((XmlElement)node).GetAttribute("name");
                string type = ((XmlElement)node).GetAttribute("type");
                if (type == "table")
                {
                    // The saved name is only the file name. GetTableServer turns it into a
                    // per-file clone for a folder server and returns this server for a single-file
                    // one.
                    return new Table(GetTableServer(value), value);
                }
                else if (type == "virtual")
                {
                    return new VirtualTable(this, value);
                }
            }

            // A missing element or an unknown type attribute gives null rather than an exception.
            return null;
        }

        /// <summary>
        /// The method saves the reference to an underlying table.
        /// </summary>
        public override void SaveDataTable(XmlElement element, IDataTable table)
        {
            if (element == null || table == null) return;

            // Other IDataTable kinds are skipped without error, so no element is written for them.
            if (!(table is VirtualTable) && !(table is Table))
                return;

            XmlElement node = element.OwnerDocument.CreateElement("table");

            // The table's ToString becomes the name attribute, which LoadDataTable later passes
            // back as the table name.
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
        #endregion

        /// <summary>
        /// Get a clone of this instance with every setting. Changes to the clone will not affect the
        /// original instance.
        /// </summary>
        public override object Clone()
        {
            // Neither the table cache nor the pending-operation maps are copied, so the clone
            // lists its own children. The module reference is shared.
            return new Server(module)
            {
                dataFile = this.dataFile,
                firstLineHeader = this.firstLineHeader,
                delimiter = this.delimiter,
                quoteCharacter = this.quoteCharacter,
                quoteEscapeCharacter = this.quoteEscapeCharacter,
                commentCharacter = this.commentCharacter,
                trimSpaces = this.trimSpaces,
                maxLineLength = this.maxLineLength,
                codePage = this.codePage,
                lineFeed = this.lineFeed
            };
        }

        /// <summary>
        /// The server that a table of this server reads and writes: this one for a single file, a
        /// clone pointing at the file for a folder.
        /// </summary>
        private Server GetTableServer(string fileName)
        {
            // Checked against the file system at call time. If the folder no longer exists, the
            // table reads through this server itself.
            if (!Directory.Exists(dataFile))
                return this;

            Server srv = (Server)this.Clone();
            srv.DataFile = Path.Combine(dataFile, fileName);
            return srv;
        }

        #region Childs

        public override Type[] PossibleStructureTypes
        {
            get
            {
                // Tables are the only child kind this server offers.
                return new Type[] { typeof(ITable) };
            }
        }

        public override ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            return GetChilds(cached, null);
        }

        /// <summary>
        /// A file server has the file as its one table; a folder server has one table per file with
        /// one of the FileExtensions.
        /// </summary>
        public override ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            lock (lockObject)
            {
                List<INode> nodes = new List<INode>();
                // A null structureType means every kind. Any type other than ITable returns an
                // empty list and leaves the cache as it was.
                if (structureType == null || structureType.Equals(typeof(ITable)))
                {
                    // With cached true, the last listing is reused; with false, or with no listing
                    // yet, the disk is scanned again.
                    if (tableChilds == null || !cached)
                    {
                        tableChilds = new List<INode>();
                        if (File.Exists(dataFile))
                        {
                            tableChilds.Add(new Table(this, Path.GetFileName(dataFile)));
                        }
                        else if (Directory.Exists(dataFile))
                        {
                            List<string> files = new List<string>(Directory.GetFiles(dataFile));
                            // The case-insensitive ordinal sort fixes the table order regardless
                            // of the order in which the file system returns files.
                            files.Sort(StringComparer.OrdinalIgnoreCase);
                            foreach (string file in files)
                            {
                                // The extension is compared without its dot and in lower case. For
                                // example, Data.CSV and notes.txt pass, while data.tsv and a file
                                // without an extension do not.
                                if (FileExtensions.Contains(Path.GetExtension(file).TrimStart('.').ToLowerInvariant()))
                                {
                                    string name = Path.GetFileName(file);
                                    tableChilds.Add(new Table(GetTableServer(name), name));
                                }
                            }
                        }
                    }
                    // The cache is copied into a new list, so callers cannot change it through the
                    // returned collection.
                    nodes.AddRange(tableChilds);
                }
                return nodes.AsReadOnly();
            }
        }

        public override INode ParentNode
        {
            // A server is a root of the node tree and has no parent.
            get { return null; }
        }

        public override event GetChildsCompletedEventHandler GetChildsCompleted;

        public override void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        public override void GetChildsAsync(bool cached, Type structureType, object taskId)
        {
            // Same scheme as TestConnectionAsync: capture the context, reject a task ID already
            // pending, then run the work on a registered worker thread.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                if (userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new ArgumentException("Task ID parameter must be unique", "taskId");
                }

                userStateToLifetimeGetChilds[taskId] = asyncOp;
            }
            // The lambda captures cached and structureType, so the worker lists exactly what the
            // caller asked for.
            ThreadStart starter = new ThreadStart(() => GetChildsCaller(asyncOp, cached, structureType));
            Thread t = new Thread(starter);
            t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        private void GetChildsCaller(AsyncOperation asyncOp, bool cached, Type structureType)
        {
            Exception exception = null;
            ReadOnlyCollection<INode> childs = null;
            try
            {
                childs = GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            // If listing fails, childs stays null and Error carries the exception.
            CompletionGetChilds(new GetChildsAsyncCompletedEventArgs(exception, false, asyncOp, childs));
        }

        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs eventArgs = state as GetChildsAsyncCompletedEventArgs;
            AsyncOperation asyncOp = (AsyncOperation)eventArgs.UserState;
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }

            // Frees the task ID before the post, then raises GetChildsCompleted through the
            // context captured at the start.
            asyncOp.PostOperationCompleted(GetChildsCompletedCaller, eventArgs);
        }

        private void GetChildsCompletedCaller(object state)
        {
            if (!(state is GetChildsAsyncCompletedEventArgs)) throw new ArgumentNullException();

            OnGetChildsCompleted((GetChildsAsyncCompletedEventArgs)state);
        }

        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (GetChildsCompleted != null)
            {
                GetChildsCompleted(this, e);
            }
        }
        #endregion

        #region XML

        /// <summary>
        /// Load the settings from xml. Characters are stored as their numbers, so that a tab or a
        /// space survives.
        /// </summary>
        public override void LoadXML(XmlElement element)
        {
            // With a null element, the current settings stay unchanged.
            if (element == null) return;

            try
            {
                lock (lockObject)
                {
                    // Each setting is read only when its element has non-empty text, so missing or
                    // empty elements keep the current value.
                    XmlNode node = element.SelectSingleNode("file[text()!='']");
                    if (node != null) dataFile = node.InnerText.Trim();
                    node = element.SelectSingleNode("firstLineHeader[text()!='']");
                    if (node != null) firstLineHeader = Convert.ToBoolean(node.InnerText.Trim());
                    node = element.SelectSingleNode("delimiter[text()!='']");
                    // Characters are stored as numbers: 59 reads back as ';' and 9 as a tab.
                    if (node != null) delimiter = (char)Convert.ToInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture);
                    node = element.SelectSingleNode("quote[text()!='']");
                    if (node != null) quoteCharacter = (char)Convert.ToInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture);
                    node = element.SelectSingleNode("quoteEscape[text()!='']");
                    if (node != null) quoteEscapeCharacter = (char)Convert.ToInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture);
                    node = element.SelectSingleNode("comment[text()!='']");
                    if (node != null) commentCharacter = (char)Convert.ToInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture);
                    node = element.SelectSingleNode("trimSpaces[text()!='']");
                    if (node != null) trimSpaces = Convert.ToBoolean(node.InnerText.Trim());
                    node = element.SelectSingleNode("maxLineLength[text()!='']");
                    if (node != null) maxLineLength = Convert.ToUInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture);
                    node = element.SelectSingleNode("codePage[text()!='']");
                    if (node != null) codePage = Convert.ToInt32(node.InnerText.Trim(), CultureInfo.InvariantCulture);
                    node = element.SelectSingleNode("lineFeed[text()!='']");
                    // Parses the names SaveXML writes, such as Unix. Parsing is case-sensitive
                    // here.
                    if (node != null) lineFeed = (LineFeeds)Enum.Parse(typeof(LineFeeds), node.InnerText.Trim());
                }
            }
            catch (Exception ex)
            {
                // A parse error stops reading at that element: settings read before it keep their
                // new values, later ones their old, and the error is only logged.
                module.Logger.LogInfo(Properties.Resources.UnableToLoadConnectionProperties, ex);
            }
        }

        /// <summary>
        /// Save the settings to xml.
        /// </summary>
        public override void SaveXML(XmlElement element)
        {
            if (element == null) return;

            try
            {
                lock (lockObject)
                {
                    // Elements are appended to whatever the element already holds, and LoadXML
                    // reads the first element of each name.
                    AppendElement(element, "file", dataFile);
                    AppendElement(element, "firstLineHeader", Convert.ToString(firstLineHeader));
                    // The delimiter is written as its character code, so ';' is saved as 59 and a
                    // tab as 9.
                    AppendElement(element, "delimiter", ((int)delimiter).ToString(CultureInfo.InvariantCulture));
                    AppendElement(element, "quote", ((int)quoteCharacter).ToString(CultureInfo.InvariantCulture));
                    AppendElement(element, "quoteEscape", ((int)quoteEscapeCharacter).ToString(CultureInfo.InvariantCulture));
                    AppendElement(element, "comment", ((int)commentCharacter).ToString(CultureInfo.InvariantCulture));
                    AppendElement(element, "trimSpaces", Convert.ToString(trimSpaces));
                    AppendElement(element, "maxLineLength", maxLineLength.ToString(CultureInfo.InvariantCulture));
                    AppendElement(element, "codePage", codePage.ToString(CultureInfo.InvariantCulture));
                    // Written as the enum name, for example WinDos, which LoadXML parses back.
                    AppendElement(element, "lineFeed", Convert.ToString(lineFeed));
                }
            }
            catch (Exception ex)
            {
                module.Logger.LogInfo(Properties.Resources.UnableTSaveConnectionProperties, ex);
            }
        }

        private static void AppendElement(XmlElement element, string name, string text)
        {
            // The child is created by the element's own document, as AppendChild requires.
            XmlElement child = element.OwnerDocument.CreateElement(name);
            child.InnerText = text;
            element.AppendChild(child);
        }
        #endregion

        /// <summary>
        /// Servers are equal when they read the same path with the same settings.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast also matches subclasses, which are then compared on these same fields.
            Server other = obj as Server;

            if (other == null)
                return false;

            // The path is compared ordinally and case-sensitively, so C:\Data and c:\data make two
            // unequal servers.
            return other.dataFile == dataFile &&
                other.firstLineHeader == firstLineHeader &&
                other.delimiter == delimiter &&
                other.quoteCharacter == quoteCharacter &&
                other.quoteEscapeCharacter == quoteEscapeCharacter &&
                other.commentCharacter == commentCharacter &&
                other.trimSpaces == trimSpaces &&
                other.maxLineLength == maxLineLength &&
                other.codePage == codePage &&
                other.lineFeed == lineFeed;
        }

        public override int GetHashCode()
        {
            // Only the path is hashed. Servers equal by Equals share the path and thus the hash
            // code, while differing settings merely collide.
            return dataFile.GetHashCode();
        }

        #region ITableParent

        /// <summary>
        /// Creates the file schema.TableName in the folder, with the header line when FirstLineHeader
        /// is set (the Writer only appends records). An existing file is not overwritten.
        /// </summary>
        public ITable CreateTable(DataTable schema)
        {
            if (schema == null) throw new ArgumentNullException();

            // Treats dataFile as the folder. The schema's table name is used unchanged as the file
            // name, so any extension must already be part of it.
            string tableFileName = Path.Combine(dataFile, schema.TableName);
            if (File.Exists(tableFileName))
            {
                // Checked before anything is written, so an existing file keeps its content.
                throw new Exception("CSV file already exist.");
            }

            // The new table gets its own clone pointing at the new file, like the ones
            // GetTableServer builds for folder listings.
            Server srv = (Server)this.Clone();
            srv.DataFile = tableFileName;
            Table table = new Table(srv, Path.GetFileName(tableFileName));

            List<string> columns = new List<string>();
            foreach (DataColumn column in schema.Columns)
                columns.Add(column.ColumnName);

            Writer writer = new Writer(srv, table, columns.AsReadOnly());
            // The header holds the schema's column names in column order. Without FirstLineHeader,
            // no record is inserted before the flush.
            if (firstLineHeader)
                writer.InsertRecord(columns.ToArray());
            writer.FlushData();

            lock (lockObject)
            {
                // Clearing the cache makes the next GetChilds rescan the folder and include the
                // new file, even when it is asked for cached children.
                tableChilds = null;
            }
            return table;
        }

        public bool RenameTable(string oldTable, string newTable)
        {
            // Renaming is not offered, so every request returns false and nothing on disk changes.
            return false;
        }
        #endregion

        #region FileServer

        public override string DefaultFileExtension
        {
            get { return "csv"; }
        }

        public override List<string> FileExtensions
        {
            // Returns a new list on each get, in lower case and without dots, to match how
            // GetChilds normalises file extensions.
            get { return new List<string> { "csv", "txt" }; }
        }

        /// <summary>
        /// Points the server at a file and takes its encoding from the byte order mark.
        /// </summary>
        public override void InitServerFromFilePath(string path)
        {
            dataFile = path;
            // Only the path and the code page change. Every other format setting keeps its current
            // value.
            codePage = CSVConnectionControl.GetFileEncoding(path).CodePage;
        }
        #endregion
    }
}
