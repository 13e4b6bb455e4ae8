// Stand-in for System.Data.OleDb's command and parameters with the Jet/ACE OLE DB providers (see
// OleDbConnection.cs): the statement runs on the connection's SQLite database after the Jet forms SQLite does not
// read are rewritten (JetDialect.cs). Parameters are named (@name) and bound by name; a parameter given an
// OleDbType takes its value converted to that type. ExecuteNonQuery returns -1 for a statement that returns rows,
// as the provider does, the number of rows changed for INSERT, UPDATE and DELETE, and 0 for others.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private string commandText = "";
        private OleDbConnection connection;
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value; }
        }

        /// <summary>
        /// CommandTimeout starts at 0 here and nothing reads it; the real OleDbCommand starts at 30
        /// seconds and applies it to execution.
        /// </summary>
        public override int CommandTimeout { get; set; }

        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            // Only CommandType.Text is taken in this stub, which throws NotSupportedException for
            // StoredProcedure or TableDirect; the real OleDbCommand accepts both.
            set { if (value != CommandType.Text) throw new NotSupportedException(); }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OleDbConnection)value; }
        }

        public new OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return null; }
            // This stub has no transactions and throws NotSupportedException for a non-null one,
            // unlike OleDbCommand, which runs under the connection's OleDbTransaction.
            set { if (value != null) throw new NotSupportedException(); }
        }

        /// <summary>
        /// Cancel and Prepare do nothing in this stub; the real methods cancel or prepare the
        /// statement on the provider.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        private SqliteCommand CreateInner()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            SqliteCommand command = connection.Inner.CreateCommand();
            command.CommandText = JetDialect.Translate(commandText);
            foreach (OleDbParameter p in parameters)
                command.Parameters.Add(new SqliteParameter(p.ParameterName, p.BoundValue()));
            return command;
        }

        public new OleDbDataReader ExecuteReader()
        {
            return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand command = CreateInner();
            return new OleDbDataReader(command, command.ExecuteReader(behavior));
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateInner())
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (reader.FieldCount > 0)
                    return -1;
                string verb = command.CommandText.TrimStart().Split(' ', '\t', '\r', '\n')[0].ToUpperInvariant();
                return verb == "INSERT" || verb == "UPDATE" || verb == "DELETE" ? reader.RecordsAffected : 0;
            }
        }

        public override object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        private OleDbType? oleDbType;
        private object value;

        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            this.value = value;
        }

        public OleDbParameter(string name, OleDbType type)
        {
            ParameterName = name;
            oleDbType = type;
        }

        public OleDbType OleDbType
        {
            // An unset type reads as VarWChar whatever the value, and DbType below is not linked
            // to it; the real OleDbParameter infers OleDbType from Value and keeps DbType in step.
            get { return oleDbType ?? OleDbType.VarWChar; }
            set { oleDbType = value; }
        }

        public override DbType DbType { get; set; }

        public override ParameterDirection Direction
        {
            get { return ParameterDirection.Input; }
            // Only input parameters exist in this stub; the real class also takes Output,
            // InputOutput and ReturnValue.
            set { if (value != ParameterDirection.Input) throw new NotSupportedException(); }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override void ResetDbType()
        {
            oleDbType = null;
        }

        internal object BoundValue()
        {
            object bound = value ?? DBNull.Value;
            return oleDbType.HasValue ? JetDialect.Convert(bound, JetDialect.ClrTypeOf(oleDbType.Value)) : bound;
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public new OleDbParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public OleDbParameter Add(string name, OleDbType type)
        {
            items.Add(new OleDbParameter(name, type));
            return items[items.Count - 1];
        }

        [Obsolete("Add(String parameterName, Object value) has been deprecated. Use AddWithValue(String parameterName, Object value).")]
        public OleDbParameter Add(string name, object value)
        {
            return AddWithValue(name, value);
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            items.Add(new OleDbParameter(name, value));
            return items[items.Count - 1];
        }

        public override int Add(object value)
        {
            // A null value is added here, where the real collection throws ArgumentNullException.
            items.Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) Add(value);
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return items.Contains(value as OleDbParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            // An unknown name gives ArgumentOutOfRangeException here; the real collection throws
            // IndexOutOfRangeException.
            return items[IndexOf(parameterName)];
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as OleDbParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => p.ParameterName == parameterName);
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (OleDbParameter)value);
        }

        public override void Remove(object value)
        {
            items.Remove(value as OleDbParameter);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            items.RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = (OleDbParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[IndexOf(parameterName)] = (OleDbParameter)value;
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }
    }
}
