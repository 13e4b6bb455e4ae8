// Stand-in for the Jet/ACE OLE DB provider (Microsoft.Jet.OLEDB.4.0, Microsoft.ACE.OLEDB.12.0), which does not
// exist on Linux: the data of an Access, Excel or Paradox "file" lives in an SQLite database read and written
// through Mono.Data.Sqlite. This file holds the provider's data types (the "DataTypes" schema collection, with
// Jet's type names and their synonyms) and the few Jet SQL forms the modules send that SQLite reads otherwise:
// SELECT TOP n (becomes LIMIT n) and AUTOINCREMENT(seed,step) (becomes an INTEGER column, which SQLite numbers
// itself when it is the table's only key column or the table has no other key; seed and step are not kept).
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    internal sealed class JetType
    {
        public readonly string Name;
        public readonly OleDbType ProviderType;
        public readonly int ColumnSize;
        public readonly Type ClrType;
        public readonly bool FixedPrecisionScale;
        public readonly bool IsLong;

        public JetType(string name, OleDbType providerType, int columnSize, Type clrType, bool fixedPrecisionScale, bool isLong)
        {
            Name = name;
            ProviderType = providerType;
            ColumnSize = columnSize;
            ClrType = clrType;
            FixedPrecisionScale = fixedPrecisionScale;
            IsLong = isLong;
        }
    }

    internal static class JetDialect
    {
        // The types Jet 4.0 lists in its "DataTypes" collection.
        internal static readonly JetType[] Types = new JetType[]
        {
            new JetType("Short", OleDbType.SmallInt, 5, typeof(short), true, false),
            new JetType("Long", OleDbType.Integer, 10, typeof(int), true, false),
            new JetType("Single", OleDbType.Single, 7, typeof(float), true, false),
            new JetType("Double", OleDbType.Double, 15, typeof(double), true, false),
            new JetType("Currency", OleDbType.Currency, 19, typeof(decimal), true, false),
            new JetType("DateTime", OleDbType.Date, 8, typeof(DateTime), true, false),
            new JetType("Bit", OleDbType.Boolean, 2, typeof(bool), true, false),
            new JetType("Byte", OleDbType.UnsignedTinyInt, 3, typeof(byte), true, false),
            new JetType("GUID", OleDbType.Guid, 16, typeof(Guid), true, false),
            new JetType("BigBinary", OleDbType.Binary, 4000, typeof(byte[]), true, false),
            new JetType("LongBinary", OleDbType.LongVarBinary, 1073741823, typeof(byte[]), true, true),
            new JetType("VarBinary", OleDbType.VarBinary, 510, typeof(byte[]), true, false),
            new JetType("LongText", OleDbType.LongVarWChar, 536870910, typeof(string), true, true),
            new JetType("VarChar", OleDbType.VarWChar, 255, typeof(string), true, false),
            new JetType("Decimal", OleDbType.Numeric, 28, typeof(decimal), false, false),
        };

        // Jet SQL's synonyms of its type names.
        private static readonly Dictionary<string, string> synonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SMALLINT", "Short" }, { "INTEGER2", "Short" },
            { "INT", "Long" }, { "INTEGER", "Long" }, { "INTEGER4", "Long" }, { "COUNTER", "Long" }, { "AUTOINCREMENT", "Long" },
            { "REAL", "Single" }, { "FLOAT4", "Single" }, { "IEEESINGLE", "Single" },
            { "FLOAT", "Double" }, { "FLOAT8", "Double" }, { "IEEEDOUBLE", "Double" }, { "NUMBER", "Double" },
            { "MONEY", "Currency" },
            { "DATE", "DateTime" }, { "TIME", "DateTime" }, { "TIMESTAMP", "DateTime" },
            { "YESNO", "Bit" }, { "LOGICAL", "Bit" }, { "LOGICAL1", "Bit" }, { "BOOLEAN", "Bit" },
            { "TINYINT", "Byte" }, { "INTEGER1", "Byte" },
            { "UNIQUEIDENTIFIER", "GUID" },
            { "BINARY", "BigBinary" },
            { "IMAGE", "LongBinary" }, { "OLEOBJECT", "LongBinary" }, { "GENERAL", "LongBinary" },
            { "TEXT", "VarChar" }, { "CHAR", "VarChar" }, { "CHARACTER", "VarChar" }, { "NVARCHAR", "VarChar" },
            { "NCHAR", "VarChar" }, { "STRING", "VarChar" }, { "ALPHANUMERIC", "VarChar" },
            { "MEMO", "LongText" }, { "NOTE", "LongText" }, { "LONGCHAR", "LongText" }, { "NTEXT", "LongText" },
            { "NUMERIC", "Decimal" }, { "DEC", "Decimal" },
        };

        /// <summary>
        /// The Jet type of a declared column type such as "VarChar (50)" or "MEMO"; null when it names none.
        /// </summary>
        internal static JetType Find(string declaredType)
        {
            if (String.IsNullOrEmpty(declaredType)) return null;
            string name = declaredType;
            int bracket = name.IndexOf('(');
            if (bracket >= 0) name = name.Substring(0, bracket);
            name = name.Trim();
            string canonical;
            if (synonyms.TryGetValue(name, out canonical)) name = canonical;
            foreach (JetType t in Types)
                if (String.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }

        /// <summary>
        /// The .NET type a parameter of the given OleDbType takes; null for one the provider passes unchanged.
        /// </summary>
        internal static Type ClrTypeOf(OleDbType type)
        {
            switch (type)
            {
                case OleDbType.Char: case OleDbType.VarChar: case OleDbType.LongVarChar:
                case OleDbType.WChar: case OleDbType.VarWChar: case OleDbType.LongVarWChar: case OleDbType.BSTR:
                    return typeof(string);
                case OleDbType.BigInt: return typeof(long);
                case OleDbType.DBDate: case OleDbType.DBTimeStamp: return typeof(DateTime);
            }
            foreach (JetType t in Types)
                if (t.ProviderType == type) return t.ClrType;
            return null;
        }

        /// <summary>
        /// Converts a value to the given type as the provider does on binding: a value that does not convert
        /// is refused as Jet refuses it.
        /// </summary>
        internal static object Convert(object value, Type type)
        {
            if (value == null || value is DBNull || type == null || type.IsInstanceOfType(value)) return value;
            try
            {
                if (type == typeof(Guid))
                    return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
                if (type == typeof(string) && value is DateTime)
                    return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (type == typeof(byte[]) || !(value is IConvertible))
                    return value;
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Data type mismatch in criteria expression.", e);
            }
        }

        private static readonly Regex top = new Regex(@"^\s*SELECT\s+(DISTINCT\s+)?TOP\s+(\d+)\s+(.*?)[\s;]*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex createTable = new Regex(@"^\s*CREATE\s+TABLE\s", RegexOptions.IgnoreCase);
        private static readonly Regex autoIncrement = new Regex(@"\[([^\]]+)\]\s+(?:AUTOINCREMENT|COUNTER)(?:\s*\(\s*\d+\s*,\s*\d+\s*\))?",
            RegexOptions.IgnoreCase);
        private static readonly Regex primaryKey = new Regex(@"PRIMARY\s+KEY\s*\(\s*([^)]*?)\s*\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Rewrites the Jet forms SQLite does not read; everything else is passed on as written.
        /// </summary>
        internal static string Translate(string sql)
        {
            if (sql == null) return null;
            Match m = top.Match(sql);
            if (m.Success)
                return "SELECT " + m.Groups[1].Value + m.Groups[3].Value + " LIMIT " + m.Groups[2].Value;
            if (createTable.IsMatch(sql))
            {
                m = autoIncrement.Match(sql);
                if (m.Success)
                {
                    // SQLite numbers an INTEGER column that is the whole primary key by itself; a counter in a
                    // table without a key becomes that key.
                    Match key = primaryKey.Match(sql);
                    string column = "[" + m.Groups[1].Value + "] INTEGER";
                    if (!key.Success)
                        column += " PRIMARY KEY AUTOINCREMENT";
                    sql = sql.Substring(0, m.Index) + column + sql.Substring(m.Index + m.Length);
                }
            }
            return sql;
        }
    }
}
