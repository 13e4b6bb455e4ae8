// Stand-in for System.Data.SqlClient (SqlCommand, SqlParameter, SqlParameterCollection, SqlDataReader,
// SqlDataAdapter): the members the SQL Server module calls. Each command's T-SQL is carried out on the
// database's SQLite file by TSqlEngine (see SqlConnection.cs for what this stand-in is).
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : IDisposable
    {
        private readonly SqlParameterCollection parameters = new SqlParameterCollection();

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public SqlConnection Connection { get; set; }

        public SqlParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Rows changed by INSERT, UPDATE and DELETE; -1 for every other statement, as SQL Server answers.
        /// </summary>
        public int ExecuteNonQuery()
        {
            TSqlEngine.Prepared p = TSqlEngine.Prepare(this);
            if (p == null)
                return -1;
            using (p.Command)
            {
                int n = TSqlEngine.Run(() => p.Command.ExecuteNonQuery());
                return p.Dml ? n : -1;
            }
        }

        public object ExecuteScalar()
        {
            TSqlEngine.Prepared p = TSqlEngine.Prepare(this);
            if (p == null)
                return null;
            using (p.Command)
            {
                return TSqlEngine.Run(() => p.Command.ExecuteScalar());
            }
        }

        public SqlDataReader ExecuteReader()
        {
            TSqlEngine.Prepared p = TSqlEngine.Prepare(this);
            // For a statement that Prepare carries out itself, such as SET IDENTITY_INSERT,
            // TRUNCATE TABLE or DROP TABLE, this stub throws. SqlClient instead runs any statement
            // and returns a reader without rows.
            if (p == null)
                throw new InvalidOperationException("The statement returns no rows.");
            return new SqlDataReader(p.Command, TSqlEngine.Run(() => p.Command.ExecuteReader()));
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlParameter
    {
        internal SqlParameter(string parameterName, object value, SqlDbType sqlDbType)
        {
            ParameterName = parameterName;
            Value = value;
            SqlDbType = sqlDbType;
        }

        public string ParameterName { get; set; }

        public SqlDbType SqlDbType { get; set; }

        public object Value { get; set; }
    }

    public sealed class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        private readonly List<SqlParameter> list = new List<SqlParameter>();

        public SqlParameter this[int index]
        {
            get { return this.list[index]; }
        }

        public SqlParameter Add(string parameterName, object value)
        {
            return AddWithValue(parameterName, value);
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            SqlParameter p = new SqlParameter(parameterName, null, sqlDbType);
            this.list.Add(p);
            return p;
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            // The type is always NVarChar in this stub, whatever the value is, whereas SqlClient's
            // AddWithValue infers it from the value (an int gives Int).
            SqlParameter p = new SqlParameter(parameterName, value, SqlDbType.NVarChar);
            this.list.Add(p);
            return p;
        }

        public IEnumerator<SqlParameter> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class SqlDataReader : IDisposable
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader reader;

        internal SqlDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public bool Read()
        {
            return TSqlEngine.Run(() => this.reader.Read());
        }

        public int GetValues(object[] values)
        {
            return this.reader.GetValues(values);
        }

        public void Close()
        {
            this.reader.Close();
            this.command.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class SqlDataAdapter : IDisposable
    {
        public SqlDataAdapter()
        {
            MissingSchemaAction = MissingSchemaAction.Add;
        }

        public SqlDataAdapter(SqlCommand selectCommand)
            : this()
        {
            SelectCommand = selectCommand;
        }

        public SqlCommand SelectCommand { get; set; }

        public MissingSchemaAction MissingSchemaAction { get; set; }

        /// <summary>
        /// Columns as the query gives them; an identity column comes back AutoIncrement, not null and
        /// read-only, as from SQL Server.
        /// </summary>
        public DataTable FillSchema(DataTable dataTable, SchemaType schemaType)
        {
            return Adapt(a =>
            {
                DataTable result = a.FillSchema(dataTable, schemaType);
                TSqlEngine.MarkIdentityColumns(a.SelectCommand, dataTable);
                return result;
            }, null);
        }

        public int Fill(DataTable dataTable)
        {
            return Adapt(a => a.Fill(dataTable), 0);
        }

        public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
        {
            return Adapt(a => a.Fill(dataSet, startRecord, maxRecords, srcTable), 0);
        }

        private T Adapt<T>(Func<SqliteDataAdapter, T> work, T none)
        {
            TSqlEngine.Prepared p = TSqlEngine.Prepare(SelectCommand);
            if (p == null)
                return none;
            using (p.Command)
            using (SqliteDataAdapter a = new SqliteDataAdapter(p.Command))
            {
                a.MissingSchemaAction = MissingSchemaAction;
                return TSqlEngine.Run(() => work(a));
            }
        }

        public void Dispose()
        {
        }
    }
}
