// Stand-in for System.Data.SqlClient (SqlConnection, SqlConnectionStringBuilder, SqlException): no SQL Server
// can run on this machine, so the SQL Server module is compiled with these classes, which win over the ones
// of System.Data. A "server" is a folder on this machine: the Data Source when it is a full folder path,
// otherwise the folder of the module's setting DataFolder (empty: zenmeVel/SQLServer under the user's
// application data folder). Each database of the server is an SQLite file <name>.sqlite in that folder
// (an empty file is an empty database), opened through Mono.Data.Sqlite. Logins are not checked.
// Mono's SqlConnectionStringBuilder throws NotImplementedException for NetworkLibrary, which the module sets
// for a connection that names a network protocol: the builder here takes it.
// See TSqlEngine.cs for the T-SQL this stand-in carries out.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        private readonly string connectionString;
        private SqliteConnection sqlite;
        private string folder;
        private string database = "";

        // The table whose IDENTITY_INSERT is ON in this session (SQLite name), or null.
        internal string IdentityInsertTable;

        public SqlConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        internal SqliteConnection Sqlite
        {
            get
            {
                if (this.sqlite == null)
                    throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
                return this.sqlite;
            }
        }

        internal string Database
        {
            get { return this.database; }
        }

        public void Open()
        {
            if (this.sqlite != null)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");

            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder(this.connectionString);
            this.folder = ServerFolder(b.DataSource);
            if (!Directory.Exists(this.folder))
                throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. (server folder " + this.folder + " not found)");

            string file = ":memory:";
            if (b.InitialCatalog != "")
            {
                file = DatabaseFile(this.folder, b.InitialCatalog);
                if (file == null)
                    throw new SqlException("Cannot open database \"" + b.InitialCatalog + "\" requested by the login. The login failed.");
            }

            SqliteConnectionStringBuilder sb = new SqliteConnectionStringBuilder();
            sb.DataSource = file;
            sb.Version = 3;
            SqliteConnection conn = new SqliteConnection(sb.ConnectionString);
            conn.Open();
            using (SqliteCommand c = conn.CreateCommand())
            {
                // Waits for another connection's write instead of failing at once.
                c.CommandText = "PRAGMA busy_timeout = 30000";
                c.ExecuteNonQuery();
            }
            this.sqlite = conn;
            this.database = file == ":memory:" ? "" : Path.GetFileNameWithoutExtension(file);
            this.IdentityInsertTable = null;
        }

        public void Close()
        {
            if (this.sqlite != null)
            {
                this.sqlite.Close();
                this.sqlite.Dispose();
                this.sqlite = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public SqlCommand CreateCommand()
        {
            return new SqlCommand("", this);
        }

        public DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, new string[0]);
        }

        public DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            if (restrictionValues == null)
                restrictionValues = new string[0];
            switch ((collectionName ?? "").ToLowerInvariant())
            {
                case "databases": return GetDatabases(restrictionValues);
                case "datatypes": return TSqlEngine.GetDataTypes();
                case "tables": return TSqlEngine.GetTables(this, restrictionValues, false);
                case "views": return TSqlEngine.GetTables(this, restrictionValues, true);
                case "columns": return TSqlEngine.GetColumns(this, restrictionValues);
            }
            throw new ArgumentException("The requested collection (" + collectionName + ") is not defined.");
        }

        // Databases: every <name>.sqlite of the server folder; restriction: the name.
        private DataTable GetDatabases(string[] restrictions)
        {
            if (this.sqlite == null)
                throw new InvalidOperationException("Invalid operation. The connection is closed.");
            DataTable t = new DataTable("Databases");
            t.Locale = CultureInfo.InvariantCulture;
            t.Columns.Add("database_name", typeof(string));
            t.Columns.Add("dbid", typeof(short));
            t.Columns.Add("create_date", typeof(DateTime));
            List<string> files = new List<string>(Directory.GetFiles(this.folder, "*.sqlite"));
            files.Sort(StringComparer.OrdinalIgnoreCase);
            short id = 0;
            foreach (string f in files)
            {
                id++;
                string name = Path.GetFileNameWithoutExtension(f);
                if (restrictions.Length > 0 && restrictions[0] != null && !string.Equals(restrictions[0], name, StringComparison.OrdinalIgnoreCase))
                    continue;
                t.Rows.Add(name, id, File.GetCreationTime(f));
            }
            return t;
        }

        // A full folder path names the server's folder itself; any other server name stands for the folder
        // of the module's setting.
        internal static string ServerFolder(string dataSource)
        {
            if (!string.IsNullOrEmpty(dataSource) && Path.IsPathRooted(dataSource))
                return dataSource;
            string folder = zenmeVel.Modules.SQLServer.Properties.Settings.Default.DataFolder;
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "zenmeVel"), "SQLServer");
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Database names are not case-sensitive, as on SQL Server's default collation.
        private static string DatabaseFile(string folder, string name)
        {
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Contains("/") || name.Contains("\\"))
                return null;
            foreach (string f in Directory.GetFiles(folder, "*.sqlite"))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                    return f;
            }
            return null;
        }
    }

    public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SqlConnectionStringBuilder()
        {
        }

        public SqlConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) && value != null ? value.ToString() : "";
        }

        public string DataSource
        {
            get { return Get("Data Source"); }
            set { this["Data Source"] = value; }
        }

        public string InitialCatalog
        {
            get { return Get("Initial Catalog"); }
            set { this["Initial Catalog"] = value; }
        }

        public string UserID
        {
            get { return Get("User ID"); }
            set { this["User ID"] = value; }
        }

        public string Password
        {
            get { return Get("Password"); }
            set { this["Password"] = value; }
        }

        public bool IntegratedSecurity
        {
            get { return Get("Integrated Security").Equals("True", StringComparison.OrdinalIgnoreCase); }
            set { this["Integrated Security"] = value; }
        }

        public string NetworkLibrary
        {
            get { return Get("Network Library"); }
            set { this["Network Library"] = value; }
        }

        public int ConnectTimeout
        {
            get { string v = Get("Connect Timeout"); return v == "" ? 15 : int.Parse(v, CultureInfo.InvariantCulture); }
            set { this["Connect Timeout"] = value; }
        }
    }

    public sealed class SqlException : DbException
    {
        internal SqlException(string message)
            : base(message)
        {
        }

        internal SqlException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
