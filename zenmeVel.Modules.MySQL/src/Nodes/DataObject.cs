using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;

using MySql.Data.MySqlClient;
using MySql.Data.Types;

using zenmeVel.CommonUtils.Utilities;
using zenmeVel.Modules.MySQL.DataHandler;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Modules.MySQL.Nodes
{
    /// <summary>
    /// Class for a MySQL table.
    /// </summary>
    public class DataObject : IInsertableDataTable, ICheckableDataTable,
        IDeletableDataTable, IDropableDataTable, IFilterReadableDataTable,
        IReadableDataTable, IUpdateableDataTable, IBrowseableDataTable,
        IDataTable, INode, ISQLValueRequester
    {
        protected Server server;
        protected Database database;
        protected string name;

        /// <summary>
        /// Cache for a HybridDictionary for each calling of 
        /// GetChildsAsync; The pair is TaskID(userState) and 
        /// AsyncOperation(Lifetime).
        /// </summary>
        private HybridDictionary userStateToLifetimeGetChilds = 
            new HybridDictionary();

        protected object lockObject = new object();

        /// <summary>
        /// Contructor, based on a server, database and name of a new table.
        /// </summary>
        /// <param name="server">Server object.</param>
        /// <param name="mysqldatabase">Database object.</param>
        /// <param name="tablename">Name of the table.</param>
        public DataObject(Server server, Database mysqldatabase,
            string tablename)
        {
            // An empty table name is rejected as well as null, with the same exception.
            if (server == null || mysqldatabase == null || tablename == null ||
                tablename == string.Empty)
            {
                throw new ArgumentNullException();
            }

            database = mysqldatabase;
            this.server = server;
            name = tablename;
        }

        /// <summary>
        /// Descriptive value of the object.
        /// </summary>
        /// <returns>Name of the table.</returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// This property returns all supported structure-types of this node.
        /// </summary>
        public Type[] PossibleStructureTypes
        {
            get
            {
                // A table has no child structure types, so this list is always empty.
                return new Type[] {};
            }
        }

        /// <summary>
        /// Gets the childs of the object.
        /// </summary>
        /// <param name="cached">determines if the cached schema is used</param>
        /// <returns>ReadOnlyCollection containing the child BaseNodes</returns>
        public ReadOnlyCollection<INode> GetChilds(bool cached)
        {
            // A table is a leaf node and always has no children.
            return (new List<INode>()).AsReadOnly();
        }

        /// <summary>
        /// Gets the childs of the object.
        /// </summary>
        /// <param name="cached">determines if the cached schema is used</param>
        /// <param name="structureType">type of the desired structure</param>
        /// <returns>ReadOnlyCollection containing the child BaseNodes</returns>
        public ReadOnlyCollection<INode> GetChilds(bool cached, Type structureType)
        {
            return (new List<INode>()).AsReadOnly();
        }

        /// <summary>
        /// Event raised, if the method GetChilds has completed.
        /// </summary>
        public event GetChildsCompletedEventHandler GetChildsCompleted;

        /// <summary>
        /// Gets the childs of the object.
        /// 
        /// As soon as the data is available the Event GetChildsCompleted
        /// is raised.
        /// </summary>
        /// <param name="cached">determines if the cached schema is used</param>
        /// <param name="taskId">Object with an own-defined ID to ass-
        /// sociate this Task with.</param>
        /// <exception cref="ArgumentException">Is thrown if the user-
        /// Supplied taskId is not unique.</exception>
        public virtual void GetChildsAsync(bool cached, object taskId)
        {
            GetChildsAsync(cached, null, taskId);
        }

        /// <summary>
        /// Gets the childs of the object.
        /// 
        /// As soon as the data is available the Event GetChildsCompleted
        /// is raised.
        /// </summary>
        /// <param name="cached">determines if the cached schema is used</param>
        /// <param name="structureType">type of the desired structure</param>
        /// <param name="taskId">Object with an own-defined ID to ass-
        /// sociate this Task with.</param>
        /// <exception cref="ArgumentException">Is thrown if the user-
        /// Supplied taskId is not unique.</exception>
        public virtual void GetChildsAsync(bool cached, Type structureType,
            Object taskId)
        {
            // The AsyncOperation captures the caller's synchronization context, so the completion
            // event is raised there.
            AsyncOperation asyncOp =
                AsyncOperationManager.CreateOperation(taskId);
            // Multiple threads will access the task dictionary,
            // so it must be locked to serialize access.            
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                // A task id that is still pending is rejected. The id is removed again only when
                // the worker finishes.
                if (userStateToLifetimeGetChilds.Contains(taskId))
                {
                    throw new System.ArgumentException(
                        "Task ID parameter must be unique", "taskId");
                }

                // The id is registered before the thread starts, so the worker's removal always
                // finds it.
                userStateToLifetimeGetChilds[taskId] = asyncOp;
            }

            ThreadStart start = delegate()
            {
                GetChildsCaller(asyncOp, cached, structureType);
            };

            Thread t = new Thread(start);
            t.Name = this.GetType().AssemblyQualifiedName + ": GetChildsAsync";
            t.Start();
            // The thread is registered with the manager after Start, so it may already be running
            // or finished when it is added.
            ThreadManager.GetThreadManager().Add(t, null, asyncOp.UserSuppliedState);
        }

        /// <summary>
        /// Thread-Method for GetChilds().
        /// </summary>
        /// <param name="asyncOp">Lifetime</param>
        /// <param name="cached">determines if the cached schema is used</param>
        /// <param name="structureType">type of the desired structure</param>
        private void GetChildsCaller(AsyncOperation asyncOp, bool cached,
            Type structureType)
        {
            Exception e = null;
            ReadOnlyCollection<INode> childs = null;

            // Any exception from GetChilds is carried in the event args instead of escaping the
            // worker thread.
            try
            {
                childs = GetChilds(cached, structureType);
            }
            catch (Exception ex)
            {
                e = ex;
            }
          
            // PackageResult for return
            GetChildsAsyncCompletedEventArgs eventArgs =
                new GetChildsAsyncCompletedEventArgs(e, false, asyncOp, childs);

            // Notify Caller of completion
            CompletionGetChilds(eventArgs);
        }

        /// <summary>
        /// Gets called as soon as the work-thread finished it's task.
        /// </summary>
        /// <param name="state">Needed to call this function from the UI-
        /// Thread via BeginInvoke.</param>
        private void CompletionGetChilds(object state)
        {
            GetChildsAsyncCompletedEventArgs e =
                state as GetChildsAsyncCompletedEventArgs;

            // Determine which AsyncOperation belongs to this call
            AsyncOperation asyncOp = (AsyncOperation)e.UserState;

            // Stop Tracking of UserStateToLifetimeGetChilds.
            // Might be necessary for the application to inquire UserState
            lock (userStateToLifetimeGetChilds.SyncRoot)
            {
                // Removing the id first lets the caller reuse it from inside the completion
                // handler.
                userStateToLifetimeGetChilds.Remove(asyncOp.UserSuppliedState);
            }

            // Raise the event on the event's creation thread
            asyncOp.PostOperationCompleted(new SendOrPostCallback(
                GetChildsCompletedCaller), e);
        }

        /// <summary>
        /// Method for raising an event by the GetChildsCompleted Manager
        /// within its creation thread.
        /// Is called by CompletingGetChilds.
        /// </summary>
        /// <param name="state">EventAguments of the GetChildsCompleted event.</param>
        private void GetChildsCompletedCaller(object state)
        {
            // Catch unwanted excetion
            if (!(state is GetChildsAsyncCompletedEventArgs))
            {
                throw new ArgumentNullException();
            }

            OnGetChildsCompleted(state as GetChildsAsyncCompletedEventArgs);
        }

        /// <summary>
        /// Raises the GetChildsCompleted event.
        /// </summary>
        /// <param name="e">Event aguments of the GetChildsCompleted event.</param>
        protected void OnGetChildsCompleted(GetChildsAsyncCompletedEventArgs e)
        {
            if (GetChildsCompleted != null)
            {
                GetChildsCompleted(this, e);
            }
        }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        public INode ParentNode
        {
            get
            {
                return database;
            }
        }

        /// <summary>
        /// Information about the table structure.
        /// </summary>
        private DataTable cachedSchemaTable = null;

        /// <summary>
        /// Gets the table schema - using a cached schema when desired.
        /// </summary>
        /// <param name="cached">Determines if the cached schema is used.</param>
        /// <returns>Data Table containing the table schema.</returns>
        public DataTable GetSchemaTable(bool cached)
        {
            if (cached && cachedSchemaTable != null)
            {
                return cachedSchemaTable;
            }
            else
            {
                return GetSchemaTable();
            }
        }

        /// <summary>
        /// Gets the incrementing Value of an AutoInc-Field for a specified table
        /// in a specified database.
        /// </summary>
        /// <returns>Table auto increment value</returns>
        public long GetAutoIncValue()
        {
            using (MySqlConnection connection = server.GetConnnection(database))
            {
                connection.Open();
                using (MySqlCommand command = connection.CreateCommand())
                {
                    // This takes only the first row of SHOW TABLE STATUS.
                    command.CommandText = string.Concat("SHOW TABLE STATUS LIKE '",
                        name, "'");

                    MySqlDataReader r = command.ExecuteReader();
                    r.Read();

                    // Auto_increment is read as an unsigned 64-bit value and cast to long. Values
                    // above long.MaxValue wrap to negative numbers.
                    return (long)r.GetUInt64("Auto_increment");
                }
            }
        }

        /// <summary>
        /// Gets the table schema.
        /// </summary>
        /// <returns>DataTable containing the table schema.</returns>
        public DataTable GetSchemaTable()
        {
            // The lock serializes schema reads on this instance with TRUNCATE and DROP, which use
            // the same lock.
            lock (lockObject)
            {
                using (MySqlConnection connection = server.GetConnnection(database))
                {
                    connection.Open();

                    using (MySqlDataAdapter da = new MySqlDataAdapter())
                    {
                        using (MySqlCommand command = connection.CreateCommand())
                        {
                            // "LIMIT 0" returns no rows, so FillSchema gets only the column
                            // layout.
                            command.CommandText = "SELECT * FROM `" + name + "` LIMIT 0";
                            da.SelectCommand = command;
                            DataTable schemaTable = new DataTable();
                            da.FillSchema(schemaTable, SchemaType.Source);

                            DataTable columns = null;

                            // If the "Columns" metadata cannot be read, the schema from FillSchema
                            // is returned without the extended properties or defaults.
                            try
                            {
                                columns = connection.GetSchema("Columns", new string[] { null, database.ToString(), name, null });
                            }
                            catch (Exception)
                            {
                            }

                            Dictionary<string, MySqlDbType> unsignedProviderType =
                                new Dictionary<string, MySqlDbType>();

                            Dictionary<string, MySqlDbType> signedProviderType =
                                new Dictionary<string, MySqlDbType>();

                            DataTable dataTypes = connection.GetSchema("datatypes");

                            foreach (DataRow row in dataTypes.Rows)
                            {
                                if (!(row[15] is DBNull) && Convert.ToBoolean(row[15]) == true)
                                {
                                    // Type names are lower-cased and stripped of spaces so they
                                    // can be looked up by column data type. The Add call throws if
                                    // the provider lists the same normalized name twice within one
                                    // group.
                                    unsignedProviderType.Add(row["TypeName"].ToString().ToLower().Replace(" ", ""),
                                        (MySqlDbType)row["ProviderDbType"]);
                                }
                                else
                                {
                                    signedProviderType.Add(row["TypeName"].ToString().ToLower().Replace(" ", ""),
                                        (MySqlDbType)row["ProviderDbType"]);
                                }
                            }

                            if (columns != null)
                            {
                                foreach (DataRow r in columns.Rows)
                                {
                                    try
                                    {
                                        // Get columns without default column mapping by name or ordinal position
                                        // Needed if columns are mapped from source to destination

                                        DataColumn column = schemaTable.Columns[(string)r[3]]; //3: Columns_NameColumn
                                        if (column == null)
                                        {
                                            // The ordinal position in the column metadata is
                                            // 1-based and the DataTable column index is 0-based,
                                            // so ordinal 3 maps to index 2. This lookup is the
                                            // fallback when no column of that name exists in the
                                            // filled schema.
                                            column = schemaTable.Columns[Convert.ToInt32(r[4]) - 1]; //4: ordinalPosition
                                        }

                                        if (r[3] is String)
                                        {
                                            // The name from the column metadata replaces the one
                                            // produced by FillSchema, but only when it is a
                                            // non-empty string.
                                            if (!String.IsNullOrEmpty(r[3] as string)) //3: Columns_NameColumn
                                            {
                                                column.ColumnName = r[3].ToString(); //3: Columns_NameColumn
                                            }
                                        }
                                        // MariaDB gives the default as an SQL literal: NULL for none, a
                                        // string in quotes ('x').
                                        if (r[5] is DBNull || r[5].ToString() == "NULL") //5: Columns_ColumnDefault
                                        {
                                            column.DefaultValue = DBNull.Value;
                                        }
                                        else
                                        {
                                            string defaultText = r[5].ToString();
                                            if (defaultText.Length > 1 && defaultText.StartsWith("'") && defaultText.EndsWith("'"))
                                            {
                                                r[5] = defaultText.Substring(1, defaultText.Length - 2).Replace("''", "'");
                                            }
                                            try
                                            {
                                                // The default from the column metadata is converted
                                                // to the column's .NET type using the invariant
                                                // culture, so the result does not depend on the
                                                // machine locale. A default that cannot be converted
                                                // leaves the column's DefaultValue untouched.
                                                column.DefaultValue = Convert.ChangeType(r[5],
                                                    column.DataType, CultureInfo.InvariantCulture); //5: Columns_ColumnDefault
                                            }
                                            catch { }
                                        }

                                        if (r["EXTRA"].ToString().Contains("auto_increment"))
                                        {
                                            column.AutoIncrement = true;
                                            // This opens a second connection while the outer one
                                            // is still open, and it runs once for every
                                            // auto-increment column.
                                            column.AutoIncrementSeed = GetAutoIncValue();
                                            column.AutoIncrementStep = 1;
                                        }

                                        // The keys starting with "::" carry the MySQL-specific
                                        // type details for other code. The writer, record checker
                                        // and updater all receive this schema table.
                                        column.ExtendedProperties["::originalFieldType"] = r[7]; //7: DataType
                                        column.ExtendedProperties["::mysqlOriginalCompleteFieldType"] = r["COLUMN_TYPE"];
                                        // Unsigned is detected from the full column type text, for
                                        // example "int(10) unsigned", and not from the bare data
                                        // type.
                                        column.ExtendedProperties["::fieldUnsigned"] = r["COLUMN_TYPE"].ToString().Contains("unsigned");

                                        try
                                        {
                                            if ((bool)column.ExtendedProperties["::fieldUnsigned"])
                                            {
                                                // This lookup uses the lower-cased bare data type,
                                                // for example "int". The dictionary keys were also
                                                // lower-cased with their spaces removed.
                                                column.ExtendedProperties["::mysqlDbProviderType"] = unsignedProviderType[r[7].ToString().ToLower()];
                                            }
                                            else
                                            {
                                                column.ExtendedProperties["::mysqlDbProviderType"] = signedProviderType[r[7].ToString().ToLower()];
                                            }
                                        }
                                        catch
                                        {
                                            // When the type is not in the provider type list, the
                                            // lookup throws and VarChar is stored as the fallback
                                            // provider type.
                                            column.ExtendedProperties["::mysqlDbProviderType"] = MySqlDbType.VarChar;
                                        }

                                        column.ExtendedProperties["::originalDatabase"] = server.Module.ToString();

                                        // 10: NumericScale; 9: CharacterMaxOctetLength; 8: CharacterMaxLength
                                        column.ExtendedProperties["::fieldScale"] = (r[10] is DBNull) ? -1 : Convert.ToInt32(r[10]);

                                        // The value -1 means neither character length is known.
                                        // Otherwise the character length takes priority over the
                                        // octet length.
                                        if ((r[8] is DBNull && r[9] is DBNull) ||
                                            (r[8] == null && r[9] == null))
                                        {
                                            column.ExtendedProperties["::fieldLength"] = -1;
                                        }
                                        else
                                        {
                                            if (!(r[8] is DBNull) && r[8] != null)
                                            {
                                                column.ExtendedProperties["::fieldLength"] = Convert.ToInt32(r[8]);
                                            }
                                            else if (!(r[9] is DBNull) && r[9] != null)
                                            {
                                                column.ExtendedProperties["::fieldLength"] = Convert.ToInt32(r[9]);
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }

                            // Each uncached read replaces the cache. GetSchemaTable(true) returns
                            // this same instance, not a copy.
                            cachedSchemaTable = schemaTable;
                            return schemaTable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a table reader for the table.
        /// </summary>
        /// <param name="columns">optional columns which to return, all if null</param>
        /// <returns>Reader for a specific table.</returns>
        public BaseDataReceiver GetData(ReadOnlyCollection<string> columns)
        {
            return new DataReceiver(server, database, name, columns);
        }

        /// <summary>
        /// Gets the database to write to.
        /// </summary>
        /// <param name="columns">optional columns which to return, all if null</param>
        /// <returns>Database to write to.</returns>
        public BaseWriter GetWriter(ReadOnlyCollection<string> columns)
        {
            // Each writer, checker and updater gets an unopened connection and a freshly read
            // schema, not the cached one.
            return new Writer(server.GetConnnection(database), name,
                columns, this.GetSchemaTable());
        }

        /// <summary>
        /// Deletes all the records in the table.
        /// </summary>
        public void DeleteAllRecords()
        {
            lock (lockObject)
            {
                using (MySqlConnection connection = server.GetConnnection(database))
                {
                    connection.Open();
                    using (MySqlCommand command = connection.CreateCommand())
                    {
                        // TRUNCATE empties the table in one statement. The event is raised only
                        // after it succeeds, while the lock is still held.
                        command.CommandText = "TRUNCATE TABLE `" + name + "`";
                        command.ExecuteNonQuery();

                        if (AllRecordsDeleted != null)
                        {
                            AllRecordsDeleted(this, new EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the table.
        /// </summary>
        public void DropTable()
        {
            lock (lockObject)
            {
                using (MySqlConnection connection = server.GetConnnection(database))
                {
                    connection.Open();
                    using (MySqlCommand command = connection.CreateCommand())
                    {
                        // "IF EXISTS" means dropping a table that is already gone does not fail.
                        // The event is still raised in that case.
                        command.CommandText = "DROP TABLE IF EXISTS `" + name + "`";
                        command.ExecuteNonQuery();

                        if (TableDroped != null)
                        {
                            TableDroped(this, new EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a record checker to check records.
        /// </summary>
        /// <param name="columns">columns to identify a record</param>
        /// <returns>recordchecker to the specific record checker</returns>
        public BaseRecordChecker GetRecordChecker(ReadOnlyCollection<String> columns)
        {
            return new RecordChecker(server.GetConnnection(database), name,
                columns, this.GetSchemaTable());
        }
        
        /// <summary>
        /// Gets a record updater.
        /// </summary>
        /// <param name="updateColumns">columns to update</param>
        /// <param name="primaryColumns">columns to identify a record</param>
        /// <param name="compareColumns">columns to compare between source and destination columns</param>
        /// <returns>recordupdater to the specific record updater</returns>
        public BaseUpdater GetRecordUpdater(ReadOnlyCollection<string> updateColumns,
            ReadOnlyCollection<string> primaryColumns, ReadOnlyCollection<string> compareColumns)
        {
            return new Updater(server.GetConnnection(database), name,
                updateColumns, primaryColumns, compareColumns, this.GetSchemaTable());
        }

        /// <summary>
        /// Fills the schematable with existing records.
        /// </summary>
        /// <param name="schemaTable">the schematable to clear and fill with records</param>
        /// <param name="filter">Filter Information</param>
        public SelectResult FillSchemaTableWithData(DataTable schemaTable, 
            Filter filter)
        {
            if (schemaTable == null || filter == null)
            {
                throw new ArgumentNullException();
            }

            // Clear first
            schemaTable.Rows.Clear();

            using (MySqlConnection connection = server.GetConnnection(database))
            {
                using (MySqlDataAdapter da = new MySqlDataAdapter())
                {
                    using (MySqlCommand command = connection.CreateCommand())
                    {
                        string cmd = "SELECT * FROM `" + name + "`";

                        if (filter.ViewFilterList.Count > 0)
                        {
                            cmd += " WHERE";
                            // The counter ph gives each parameter a unique name, ?c0, ?c1, and so
                            // on. Only operators that take an operand increase it.
                            int ph = 0;
                            bool first = true;

                            foreach (Filter.ViewFilter vf in filter.ViewFilterList)
                            {
                                if (!first)
                                {
                                    cmd += " AND";
                                }
                                first = false;
                                // Backticks inside the field name are doubled so the name stays
                                // one quoted identifier. A null field name becomes an empty
                                // identifier.
                                cmd += " `" + (vf.SourceField ?? string.Empty).Replace("`", "``") + "` ";

                                switch (vf.Operator)
                                {
                                    case Filter.ViewFilter.Operators.Like:
                                        // The operand is passed as a parameter and wrapped in '%'
                                        // wildcards on the server. Any % or _ inside the operand
                                        // still acts as a wildcard.
                                        cmd += "LIKE CONCAT('%', ?c" + ph + ", '%')";
                                        command.Parameters.AddWithValue("?c" + ph, vf.Operand);
                                        ph++;
                                        break;
                                    case Filter.ViewFilter.Operators.IsNull:
                                        cmd += "IS NULL";
                                        break;
                                    case Filter.ViewFilter.Operators.IsNotNull:
                                        cmd += "IS NOT NULL";
                                        break;
                                    default:
                                        cmd += vf.GetStringFromOperator(vf.Operator);
                                        cmd = cmd + " ?c" + ph;
                                        command.Parameters.AddWithValue("?c" + ph, vf.Operand);
                                        ph++;
                                        break;
                                }
                            }
                        }

                        // Sorting is applied only when the column exists in the given schema
                        // table.
                        if (filter.SortColumn != "" &&
                                filter.SortMode != Filter.SortingMode.None &&
                                schemaTable.Columns.Contains(filter.SortColumn))
                        {
                            cmd += string.Format(" ORDER BY `{0}` {1}",
                                filter.SortColumn, (filter.SortMode == Filter.SortingMode.Asc) ? "ASC" : "DESC");
                        }

                        if (filter.LimitEnabled)
                        {
                            // MySQL reads this as "LIMIT offset,count". For example, Position 100
                            // and Limit 50 return rows 101 to 150 of the ordered result.
                            cmd += string.Format(" LIMIT {0},{1}", filter.Position, filter.Limit);
                        }

                        command.CommandText = cmd;
                        da.SelectCommand = command;

                        connection.Open();
                        da.Fill(schemaTable);

                        // The same command is reused for the count after the fill. Its filter
                        // parameters stay attached but are not referenced by this statement.
                        command.CommandText = "SELECT COUNT(*) FROM `" + name + "`";
                        ulong? totalRows = Convert.ToUInt64(command.ExecuteScalar());

                        connection.Close();

                        if(totalRows == null)
                        {
                            totalRows = 0;
                        }

                        // The first value is the number of rows loaded into the table. The second
                        // value is the count returned by the query above.
                        return new SelectResult((ulong)schemaTable.Rows.Count, (totalRows == null) ? null : totalRows);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a SELECT-Query to select all data from the current table.
        /// </summary>
        /// <returns>The SELECT-Query</returns>
        public string GetSelectAllQuery()
        {
            string statement = "SELECT * FROM `" + this.ToString() + "`";

            return statement;
        }

        /// <summary>
        /// Determines if the DateTime-Time of values of the data object
        /// can exceed the native DateTime specification
        /// </summary>
        public bool SupportsExtendedDateTime
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a table reader for the table.
        /// </summary>
        /// <param name="columns">user-defined columns to get, all if null</param>
        /// <param name="filter">Filter-Object</param>
        /// <returns>Reader for a specific table.</returns>
        public BaseDataReceiver GetFilteredData(ReadOnlyCollection<string> columns, Filter filter)
        {
            return new DataReceiver(server, database, name, columns, filter);
        }

        /// <summary>
        /// Returns the total ammount of records of a table filgred with
        /// a given Filter without actually having to load them.
        /// </summary>
        /// <param name="filter">The filter to use while determining the size</param>
        /// <returns>amount of total records - null of not determineable</returns>
        /// <exception cref="System.ArgumentNullException">Filter must not be null</exception>
        public SQLResult TestReceiverFilterSQL(Filter filter) 
        {
            if(filter == null)
            {
                throw new ArgumentNullException();
            }

            using (MySqlConnection connection = server.GetConnnection(database))
            {
                connection.Open();
                using (MySqlCommand command = connection.CreateCommand())
                {
                    // The filtered query is wrapped as a derived table so that COUNT(*) respects
                    // LIMIT. For example, with 500 matching rows and a limit of 50, the result is
                    // 50.
                    string com = "SELECT COUNT(*) FROM (SELECT * FROM `" + this.ToString() + "` ";

                    // Where and OrderBy are inserted as raw SQL text. An empty string means the
                    // clause is left out.
                    if (filter.Where != "")
                    {
                        com += "WHERE " + filter.Where + " ";
                    }
                    if (filter.OrderBy != "")
                    {
                        com += "ORDER BY " + filter.OrderBy + " ";
                    }
                    if (filter.LimitEnabled)
                    {
                        com += "LIMIT " + filter.Limit.ToString(CultureInfo.InvariantCulture);
                    }

                    com += ") as a";

                    command.CommandText = com;
                    ulong count = Convert.ToUInt64(command.ExecuteScalar());
                    return new SQLResult(count, 0, 1, false);
                }
            }
        }
        /// <summary>
        /// Requests the scalar result of a given SQL-statement.
        /// </summary>
        /// <param name="sql">The SQL-statement</param>
        /// <returns>The first value in the result table</returns>
        public object RequestSQLValue(string sql)
        {
            using (MySqlConnection connection = server.GetConnnection(database)) 
            {
                connection.Open();
                using (MySqlCommand command = connection.CreateCommand())
                {
                    // The statement runs as given. Only the first column of the first row is
                    // returned, or null when there are no rows.
                    command.CommandText = sql;
                    object o = command.ExecuteScalar();

                    // A MySqlDateTime that cannot be converted to a DateTime, such as a zero date,
                    // is returned as a new ExtendedDateTime instead of throwing on Value.
                    if (o is MySqlDateTime)
                    {
                        MySqlDateTime ex = (MySqlDateTime)o;
                        
                        if (ex.IsValidDateTime)
                        {
                            o = ((MySqlDateTime)o).Value;
                        }
                        else
                        {
                            o = new ExtendedDateTime();
                        }
                    }

                    return o;
                }
            }
        }

        /// <summary>
        /// Event indicating that all records has been deleted.
        /// </summary>
        public event EventHandler AllRecordsDeleted;

        /// <summary>
        /// Indicating the table has been droped.
        /// </summary>
        public event EventHandler TableDroped;
    }
}
