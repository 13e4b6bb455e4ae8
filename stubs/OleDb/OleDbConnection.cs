// Stand-in for System.Data.OleDb's connection, connection-string builder and schema GUIDs with the Jet/ACE
// OLE DB providers, which do not exist on Linux (Mono's OleDb classes only throw): the Data Source of an Access
// or Excel connection is an SQLite database file, and for Paradox, whose Data Source is a folder, the SQLite
// file "paradox.sqlite" inside that folder. An Access file must exist (an empty file is an empty database); an
// Excel workbook is made on first use, as Jet makes a new one for CREATE TABLE; a Paradox folder must exist.
// Passwords, User Id, HDR and IMEX are accepted and not used. GetSchema answers "DataTypes", "Tables", "Views"
// and "Columns" with the columns of the OLE DB schema rowsets, in their order.
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        internal const string ParadoxFileName = "paradox.sqlite";

        private string connectionString;
        private SqliteConnection inner;

        /// <summary>
        /// Only a connection-string constructor exists in this stub; the real OleDbConnection also
        /// has a parameterless one.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public override string DataSource
        {
            get { return (string)Setting("Data Source"); }
        }

        public override string Database
        {
            get { return ""; }
        }

        public override string ServerVersion
        {
            // ServerVersion is a fixed string here, even on a closed connection; the real property
            // reports the provider's version and throws InvalidOperationException when the
            // connection is closed.
            get { return "04.00.0000"; }
        }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : inner.State; }
        }

        private object Setting(string key)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object value;
            return builder.TryGetValue(key, out value) ? value : "";
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            string source = DataSource;
            string extended = Setting("Extended Properties").ToString();
            bool create = false;
            if (extended.StartsWith("Paradox", StringComparison.OrdinalIgnoreCase))
            {
                if (!Directory.Exists(source))
                    throw new InvalidOperationException("'" + source + "' is not a valid path.");
                source = Path.Combine(source, ParadoxFileName);
                create = true;
            }
            else if (extended.StartsWith("Excel", StringComparison.OrdinalIgnoreCase))
            {
                if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(source))))
                    throw new InvalidOperationException("'" + source + "' is not a valid path.");
                create = true;
            }
            if (!create && !File.Exists(source))
                throw new FileNotFoundException("Could not find file '" + source + "'.", source);

            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = source;
            builder.FailIfMissing = !create;
            inner = new SqliteConnection(builder.ConnectionString);
            inner.Open();
        }

        public override void Close()
        {
            if (inner != null)
            {
                inner.Close();
                inner.Dispose();
                inner = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// BeginTransaction throws NotSupportedException in this stub, where the real connection
        /// starts an OleDbTransaction.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        public new OleDbCommand CreateCommand()
        {
            return new OleDbCommand("", this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        private void CheckOpen()
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
        }

        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, new string[0]);
        }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            CheckOpen();
            string[] r = new string[4];
            if (restrictionValues != null)
                Array.Copy(restrictionValues, r, Math.Min(4, restrictionValues.Length));
            switch ((collectionName ?? "").ToLowerInvariant())
            {
                case "datatypes": return DataTypes();
                case "tables": return Tables(r[2], r[3]);
                case "views": return Views(r[2]);
                case "columns": return Columns(r[2], r[3]);
            }
            // The real OleDbConnection also answers collections such as MetaDataCollections,
            // Restrictions and Indexes, which reach this ArgumentException in this stub.
            throw new ArgumentException("The requested collection (" + collectionName + ") is not defined.");
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            string[] r = new string[4];
            if (restrictions != null)
                for (int i = 0; i < Math.Min(4, restrictions.Length); i++)
                    r[i] = restrictions[i] == null ? null : restrictions[i].ToString();
            if (schema == OleDbSchemaGuid.Tables) return GetSchema("Tables", r);
            if (schema == OleDbSchemaGuid.Columns) return GetSchema("Columns", r);
            // Only the Tables and Columns GUIDs are served here; the real method returns every
            // schema rowset the provider supports, such as indexes and keys.
            throw new ArgumentException("The schema " + schema + " is not supported.");
        }

        private static DataTable NewTable(string name, string columns, Type[] types)
        {
            DataTable table = new DataTable(name);
            table.Locale = CultureInfo.InvariantCulture;
            string[] names = columns.Split(',');
            for (int i = 0; i < names.Length; i++)
                table.Columns.Add(names[i], types != null && i < types.Length && types[i] != null ? types[i] : typeof(string));
            return table;
        }

        private static DataTable DataTypes()
        {
            DataTable table = NewTable("DataTypes",
                "TypeName,ProviderDbType,ColumnSize,CreateFormat,CreateParameters,DataType,IsAutoIncrementable,IsBestMatch," +
                "IsCaseSensitive,IsFixedLength,IsFixedPrecisionScale,IsLong,IsNullable,IsSearchable,IsSearchableWithLike," +
                "IsUnsigned,MaximumScale,MinimumScale,IsConcurrencyType,IsLiteralSupported,LiteralPrefix,LiteralSuffix,NativeDataType",
                new Type[] { typeof(string), typeof(int), typeof(long), typeof(string), typeof(string), typeof(string),
                    typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool),
                    typeof(bool), typeof(bool), typeof(bool), typeof(short), typeof(short), typeof(bool), typeof(bool),
                    typeof(string), typeof(string), typeof(int) });
            foreach (JetType t in JetDialect.Types)
            {
                bool text = t.ClrType == typeof(string);
                bool sized = t.Name.StartsWith("Var", StringComparison.Ordinal);
                bool decimalType = !t.FixedPrecisionScale;
                table.Rows.Add(t.Name, (int)t.ProviderType, (long)t.ColumnSize,
                    t.Name + (sized ? "({0})" : decimalType ? "({0}, {1})" : ""),
                    sized ? "max length" : decimalType ? "precision,scale" : null,
                    t.ClrType.FullName, t.ProviderType == OleDbType.Integer, true, false, !sized && !t.IsLong,
                    t.FixedPrecisionScale, t.IsLong, true, true, text, t.ProviderType == OleDbType.UnsignedTinyInt,
                    decimalType ? (object)(short)28 : DBNull.Value, decimalType ? (object)(short)0 : DBNull.Value,
                    false, true, text ? "'" : null, text ? "'" : null, (int)t.ProviderType);
            }
            return table;
        }

        private DataTable Query(string sql, string name)
        {
            DataTable table = new DataTable();
            using (SqliteCommand command = inner.CreateCommand())
            {
                command.CommandText = sql;
                command.Parameters.Add(new SqliteParameter("@name", (object)name ?? DBNull.Value));
                using (SqliteDataReader reader = command.ExecuteReader())
                    table.Load(reader);
            }
            return table;
        }

        private DataTable Tables(string name, string type)
        {
            DataTable table = NewTable("Tables",
                "TABLE_CATALOG,TABLE_SCHEMA,TABLE_NAME,TABLE_TYPE,TABLE_GUID,DESCRIPTION,TABLE_PROPID,DATE_CREATED,DATE_MODIFIED",
                new Type[] { null, null, null, null, typeof(Guid), null, typeof(long), typeof(DateTime), typeof(DateTime) });
            foreach (DataRow row in Query("SELECT type, name FROM sqlite_master WHERE type IN ('table', 'view') " +
                "AND (@name IS NULL OR name = @name) ORDER BY name", name).Rows)
            {
                string tableName = row[1].ToString();
                string tableType = row[0].ToString() == "view" ? "VIEW"
                    : tableName.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase) ? "SYSTEM TABLE" : "TABLE";
                if (type == null || type == tableType)
                    table.Rows.Add(null, null, tableName, tableType);
            }
            return table;
        }

        private DataTable Views(string name)
        {
            DataTable table = NewTable("Views",
                "TABLE_CATALOG,TABLE_SCHEMA,TABLE_NAME,VIEW_DEFINITION,CHECK_OPTION,IS_UPDATABLE,DESCRIPTION,DATE_CREATED,DATE_MODIFIED",
                new Type[] { null, null, null, null, typeof(bool), typeof(bool), null, typeof(DateTime), typeof(DateTime) });
            foreach (DataRow row in Query("SELECT name, sql FROM sqlite_master WHERE type = 'view' " +
                "AND (@name IS NULL OR name = @name) ORDER BY name", name).Rows)
                table.Rows.Add(null, null, row[0], row[1], false, false);
            return table;
        }

        private DataTable Columns(string tableName, string columnName)
        {
            DataTable table = NewTable("Columns",
                "TABLE_CATALOG,TABLE_SCHEMA,TABLE_NAME,COLUMN_NAME,COLUMN_GUID,COLUMN_PROPID,ORDINAL_POSITION,COLUMN_HASDEFAULT," +
                "COLUMN_DEFAULT,COLUMN_FLAGS,IS_NULLABLE,DATA_TYPE,TYPE_GUID,CHARACTER_MAXIMUM_LENGTH,CHARACTER_OCTET_LENGTH," +
                "NUMERIC_PRECISION,NUMERIC_SCALE,DATETIME_PRECISION,CHARACTER_SET_CATALOG,CHARACTER_SET_SCHEMA,CHARACTER_SET_NAME," +
                "COLLATION_CATALOG,COLLATION_SCHEMA,COLLATION_NAME,DOMAIN_CATALOG,DOMAIN_SCHEMA,DOMAIN_NAME,DESCRIPTION",
                new Type[] { null, null, null, null, typeof(Guid), typeof(long), typeof(long), typeof(bool), null, typeof(long),
                    typeof(bool), typeof(int), typeof(Guid), typeof(long), typeof(long), typeof(int), typeof(short), typeof(long) });
            foreach (DataRow tableRow in Tables(tableName, null).Rows)
            {
                string name = tableRow[2].ToString();
                // PRAGMA takes no parameters: the name is quoted as an SQL string.
                foreach (DataRow c in Query("PRAGMA table_info('" + name.Replace("'", "''") + "')", null).Rows)
                {
                    if (columnName != null && columnName != c["name"].ToString())
                        continue;
                    string declared = c["type"].ToString();
                    JetType type = JetDialect.Find(declared) ?? JetDialect.Find("VarChar");
                    int[] size = DeclaredSize(declared);
                    bool text = type.ClrType == typeof(string);
                    bool number = !text && type.ClrType.IsPrimitive || type.ClrType == typeof(decimal);
                    object length = DBNull.Value, precision = DBNull.Value, scale = DBNull.Value;
                    if (text)
                        length = (long)(size.Length > 0 ? size[0] : type.ColumnSize);
                    else if (number && type.ClrType != typeof(bool))
                        precision = size.Length > 0 ? size[0] : type.ColumnSize;
                    if (type.ProviderType == OleDbType.Numeric)
                        scale = (short)(size.Length > 1 ? size[1] : 0);
                    bool nullable = Convert.ToInt64(c["notnull"]) == 0 && Convert.ToInt64(c["pk"]) == 0;
                    table.Rows.Add(null, null, name, c["name"], null, null, Convert.ToInt64(c["cid"]) + 1,
                        !(c["dflt_value"] is DBNull), c["dflt_value"] is DBNull ? null : c["dflt_value"].ToString(), null,
                        nullable, (int)type.ProviderType, null, length, text && !(length is DBNull) ? (object)((long)length * 2) : DBNull.Value,
                        precision, scale);
                }
            }
            return table;
        }

        private static int[] DeclaredSize(string declared)
        {
            int open = declared.IndexOf('('), close = declared.IndexOf(')');
            if (open < 0 || close < open) return new int[0];
            string[] parts = declared.Substring(open + 1, close - open - 1).Split(',');
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!Int32.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result[i]))
                    return new int[0];
            return result;
        }
    }

    /// <summary>
    /// This builder has only DataSource and Provider; the real OleDbConnectionStringBuilder also
    /// has FileName, OleDbServices and PersistSecurityInfo.
    /// </summary>
    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource
        {
            get { object v; return TryGetValue("Data Source", out v) ? v.ToString() : ""; }
            set { this["Data Source"] = value; }
        }

        public string Provider
        {
            get { object v; return TryGetValue("Provider", out v) ? v.ToString() : ""; }
            set { this["Provider"] = value; }
        }
    }

    /// <summary>
    /// The real OleDbSchemaGuid defines many more schema GUIDs, such as Indexes, Primary_Keys and
    /// Foreign_Keys; this stub has two.
    /// </summary>
    public sealed class OleDbSchemaGuid
    {
        // The OLE DB DBSCHEMA_TABLES and DBSCHEMA_COLUMNS identifiers.
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }
}
