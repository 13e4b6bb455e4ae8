// Stand-in for SQL Server itself, behind the System.Data.SqlClient stand-in (see SqlConnection.cs): carries out
// the T-SQL the SQL Server module sends on the database's SQLite file and answers the GetSchema collections.
// - Names: [owner].[table] (also "owner"."table" and owner.table) is the SQLite table "table" for the owner
//   dbo and "owner.table" for any other owner; [x] becomes "x". N'..' becomes '..'.
// - SELECT [DISTINCT] TOP n ... becomes SELECT ... LIMIT n; CONCAT(a, b, ...) becomes
//   (COALESCE(a, '') || COALESCE(b, '') ...); a type's (max) becomes (-1), the length GetSchema reports for max.
// - IDENTITY(seed,step) columns: the table "__identity" of the file keeps seed, step and the current value of
//   each, a trigger numbers the inserted rows; IDENT_CURRENT/IDENT_INCR read it;
//   SET IDENTITY_INSERT is kept per connection and checked on INSERT as SQL Server does; TRUNCATE TABLE
//   empties the table and restarts its identity; sp_rename renames a table or view.
// Everything else, such as the user's own SQL, goes to SQLite as it is.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal static class TSqlEngine
    {
        private const string IdentityTable = "__identity";
        // One part of a name once Mask has run: "quoted" or bare.
        private const string Part = "(?:\"(?:[^\"]|\"\")*\"|[A-Za-z_#][A-Za-z0-9_#$@]*)";
        private const string Name = Part + @"(?:\s*\.\s*" + Part + ")?";
        // A parameter or a masked string literal.
        private const string Arg = @"(?:@\w+|\u0001\d+\u0001)";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        internal sealed class Prepared
        {
            public SqliteCommand Command;
            public bool Dml;
        }

        internal static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (SqliteException ex)
            {
                // The SqlException made here carries only SQLite's message text, with the SQLite
                // exception as its inner one. SqlClient's SqlException also gives SQL Server's
                // Number, State and Errors, and callers that check those get nothing like them
                // here.
                throw new SqlException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Translates the command for SQLite; a statement that the stand-in carries out itself (SET
        /// IDENTITY_INSERT, TRUNCATE TABLE, sp_rename, CREATE TABLE with IDENTITY, DROP TABLE) is done here
        /// and null returned.
        /// </summary>
        internal static Prepared Prepare(SqlCommand command)
        {
            SqlConnection conn = command.Connection;
            SqliteConnection db = conn.Sqlite;
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (SqlParameter p in command.Parameters)
            {
                string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
                if (p.Value == null)
                    throw new SqlException("The parameterized query expects the parameter '" + name + "', which was not supplied.");
                values[name] = p.Value;
            }

            List<string> literals = new List<string>();
            string sql = Mask(command.CommandText ?? "", literals).Trim();
            string single = sql.TrimEnd(';', ' ', '\t', '\r', '\n');
            Match m;

            m = Regex.Match(single, @"^SET\s+IDENTITY_INSERT\s+(" + Name + @")\s+(ON|OFF)$", Options);
            if (m.Success)
            {
                SetIdentityInsert(conn, SqliteName(m.Groups[1].Value), m.Groups[2].Value.ToUpperInvariant() == "ON");
                return null;
            }
            m = Regex.Match(single, @"^TRUNCATE\s+TABLE\s+(" + Name + ")$", Options);
            if (m.Success)
            {
                string table = ExistingTable(db, SqliteName(m.Groups[1].Value));
                // TRUNCATE is done as a DELETE, so any DELETE trigger on the table fires here,
                // unlike SQL Server, where TRUNCATE TABLE fires none.
                Execute(db, "DELETE FROM " + Quote(table), null);
                if (HasIdentityTable(db))
                    Execute(db, "UPDATE \"" + IdentityTable + "\" SET \"current\" = NULL WHERE \"tbl\" = @t", table);
                return null;
            }
            // The optional third argument (the object type) is matched but not used, so only a
            // table or view is renamed. SQL Server renames a column or an index when it is
            // 'COLUMN' or 'INDEX'; here 'table.column' is taken for an owner and a table name and
            // ends in Rename's error.
            m = Regex.Match(single, @"^EXEC(?:UTE)?\s+(?:(?:dbo|sys)\s*\.\s*)?sp_rename\s+(" + Arg + @")\s*,\s*(" + Arg + @")(?:\s*,\s*" + Arg + ")?$", Options);
            if (m.Success)
            {
                Rename(conn, ArgValue(m.Groups[1].Value, literals, values), ArgValue(m.Groups[2].Value, literals, values));
                return null;
            }
            m = Regex.Match(single, @"^CREATE\s+TABLE\s+(" + Name + @")\s*\((.*)\)$", Options);
            if (m.Success && CreateTableWithIdentity(conn, m.Groups[1].Value, m.Groups[2].Value, literals, values))
                return null;
            // Only one table name is matched. SQL Server's DROP TABLE a, b with several names does
            // not match here, so it goes to SQLite unchanged, and SQLite's DROP TABLE takes a
            // single name.
            m = Regex.Match(single, @"^DROP\s+TABLE\s+(?:IF\s+EXISTS\s+)?(" + Name + ")$", Options);
            if (m.Success)
            {
                Execute(db, Translate(db, single, literals, values), null);
                if (HasIdentityTable(db))
                    Execute(db, "DELETE FROM \"" + IdentityTable + "\" WHERE \"tbl\" = @t", SqliteName(m.Groups[1].Value));
                return null;
            }
            // Only an INSERT with a column list is checked. An INSERT without one reaches SQLite,
            // which counts the identity column among the table's columns, whereas SQL Server
            // leaves it out, so a VALUES list written for SQL Server has one value too few here.
            m = Regex.Match(single, @"^INSERT\s+(?:INTO\s+)?(" + Name + @")\s*\(([^)]*)\)", Options);
            if (m.Success)
                CheckIdentityInsert(conn, SqliteName(m.Groups[1].Value), m.Groups[2].Value);

            SqliteCommand c = db.CreateCommand();
            c.CommandText = Translate(db, sql, literals, values);
            foreach (KeyValuePair<string, object> v in values)
            {
                if (c.CommandText.IndexOf(v.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                    c.Parameters.Add(new SqliteParameter(v.Key, v.Value));
            }
            return new Prepared { Command = c, Dml = Regex.IsMatch(sql, @"(^|;)\s*(INSERT|UPDATE|DELETE|REPLACE)\b", Options) };
        }

        #region Translation

        /// <summary>
        /// Replaces string literals by markers (kept in literals), drops comments and turns [x] into "x", so
        /// that the rest works on the code alone.
        /// </summary>
        private static string Mask(string sql, List<string> literals)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'')))
                        end += sql[end] == '\'' ? 2 : 1;
                    // N'..' (a Unicode literal) is a plain literal for SQLite.
                    if (sb.Length > 0 && (sb[sb.Length - 1] == 'N' || sb[sb.Length - 1] == 'n') && (sb.Length == 1 || !IsNameChar(sb[sb.Length - 2])))
                        sb.Length--;
                    literals.Add(sql.Substring(i, Math.Min(end + 1, sql.Length) - i));
                    sb.Append('\u0001').Append(literals.Count - 1).Append('\u0001');
                    i = end + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n')
                        i++;
                    sb.Append(' ');
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    sb.Append(' ');
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    StringBuilder name = new StringBuilder();
                    i++;
                    while (i < sql.Length && (sql[i] != close || (i + 1 < sql.Length && sql[i + 1] == close)))
                    {
                        name.Append(sql[i]);
                        i += sql[i] == close ? 2 : 1;
                    }
                    i++;
                    sb.Append(Quote(name.ToString()));
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        private static string Unmask(string sql, List<string> literals)
        {
            return Regex.Replace(sql, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        private static string Translate(SqliteConnection db, string sql, List<string> literals, Dictionary<string, object> values)
        {
            // Two-part names: those of a known owner, and any right after a keyword that takes a table.
            List<string> owners = Owners(db);
            sql = Regex.Replace(sql, "(?<![\\w\"#$@.])(" + Part + @")\s*\.\s*(" + Part + ")", m =>
            {
                string owner = Unquote(m.Groups[1].Value);
                if (!owners.Contains(owner.ToLowerInvariant()) && !Regex.IsMatch(sql.Substring(0, m.Index), @"\b(FROM|INTO|UPDATE|TABLE|JOIN)\s*$", Options))
                    return m.Value;
                return Quote(ToSqliteName(owner, Unquote(m.Groups[2].Value)));
            }, Options);

            // TOP n PERCENT and TOP n WITH TIES are not handled: the number is moved into LIMIT
            // and the rest stays in the select list, where SQL Server would take n percent of the
            // rows or add the tied ones. DELETE TOP and UPDATE TOP are not matched at all, because
            // the pattern starts at SELECT.
            MatchCollection tops = Regex.Matches(sql, @"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*(\d+|@\w+)\s*\)|(\d+))", Options);
            for (int k = tops.Count - 1; k >= 0; k--)
            {
                Match m = tops[k];
                string head = "SELECT" + m.Groups[1].Value + " ";
                sql = sql.Substring(0, m.Index) + head + sql.Substring(m.Index + m.Length);
                int start = m.Index + head.Length;
                int end = ScopeEnd(sql, start);
                while (end > start && char.IsWhiteSpace(sql[end - 1]))
                    end--;
                sql = sql.Insert(end, " LIMIT " + (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value));
            }

            MatchCollection concats = Regex.Matches(sql, @"\bCONCAT\s*\(", Options);
            for (int k = concats.Count - 1; k >= 0; k--)
            {
                Match m = concats[k];
                int open = m.Index + m.Length;
                int close = ScopeEnd(sql, open);
                List<string> args = new List<string>();
                foreach (string a in SplitTopLevel(sql.Substring(open, close - open)))
                    args.Add("COALESCE(" + a.Trim() + ", '')");
                sql = sql.Substring(0, m.Index) + "(" + string.Join(" || ", args.ToArray()) + ")" + sql.Substring(Math.Min(close + 1, sql.Length));
            }

            // The value is read while the text is translated, before any statement of the command
            // runs. In a batch such as INSERT ...; SELECT IDENT_CURRENT('T') it is therefore the
            // value from before the INSERT, where SQL Server gives the one after it. IDENT_SEED
            // and SCOPE_IDENTITY() go to SQLite as they stand, and SQLite has no such functions.
            sql = Regex.Replace(sql, @"\bIDENT_(CURRENT|INCR)\s*\(\s*(" + Arg + @")\s*\)", m =>
            {
                object[] ident = Identity(db, SqliteName(ArgValue(m.Groups[2].Value, literals, values)));
                if (ident == null)
                    return "NULL";
                string kind = m.Groups[1].Value.ToUpperInvariant();
                object v = kind == "INCR" ? ident[2] : (ident[3] is DBNull ? ident[1] : ident[3]);
                return Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }, Options);

            sql = Regex.Replace(sql, @"\(\s*max\s*\)", "(-1)", Options);
            return Unmask(sql, literals);
        }

        /// <summary>
        /// The end of the clause that starts at start: the ')' that closes it, a ';' or the end of the text.
        /// </summary>
        private static int ScopeEnd(string sql, int start)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '"')
                {
                    i++;
                    while (i < sql.Length && (sql[i] != '"' || (i + 1 < sql.Length && sql[i + 1] == '"')))
                        i += sql[i] == '"' ? 2 : 1;
                }
                else if (c == '(')
                    depth++;
                else if (c == ')')
                {
                    if (depth == 0)
                        return i;
                    depth--;
                }
                else if (c == ';' && depth == 0)
                    return i;
            }
            return sql.Length;
        }

        private static List<string> SplitTopLevel(string text)
        {
            List<string> parts = new List<string>();
            int start = 0;
            while (true)
            {
                int end = start;
                int depth = 0;
                for (; end < text.Length; end++)
                {
                    char c = text[end];
                    if (c == '"')
                    {
                        end++;
                        while (end < text.Length && (text[end] != '"' || (end + 1 < text.Length && text[end + 1] == '"')))
                            end += text[end] == '"' ? 2 : 1;
                    }
                    else if (c == '(')
                        depth++;
                    else if (c == ')')
                        depth--;
                    else if (c == ',' && depth == 0)
                        break;
                }
                parts.Add(text.Substring(start, Math.Min(end, text.Length) - start));
                if (end >= text.Length)
                    return parts;
                start = end + 1;
            }
        }

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c == '@';
        }

        private static string ArgValue(string arg, List<string> literals, Dictionary<string, object> values)
        {
            if (arg.StartsWith("@"))
            {
                object v;
                return values.TryGetValue(arg, out v) && !(v is DBNull) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";
            }
            string literal = literals[int.Parse(arg.Trim('\u0001'), CultureInfo.InvariantCulture)];
            return literal.Substring(1, literal.Length - 2).Replace("''", "'");
        }

        #endregion

        #region Names

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Unquote(string part)
        {
            part = part.Trim();
            if (part.Length >= 2 && part[0] == '"')
                return part.Substring(1, part.Length - 2).Replace("\"\"", "\"");
            if (part.Length >= 2 && part[0] == '[')
                return part.Substring(1, part.Length - 2).Replace("]]", "]");
            return part;
        }

        private static string ToSqliteName(string owner, string table)
        {
            return owner == "" || owner.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? table : owner + "." + table;
        }

        /// <summary>
        /// The SQLite table of a T-SQL name: table, owner.table, [owner].[table] or "owner"."table".
        /// </summary>
        private static string SqliteName(string tsqlName)
        {
            List<string> parts = new List<string>();
            int i = 0;
            string s = tsqlName.Trim();
            while (i < s.Length)
            {
                int start = i;
                if (s[i] == '[' || s[i] == '"')
                {
                    char close = s[i] == '[' ? ']' : '"';
                    i++;
                    while (i < s.Length && (s[i] != close || (i + 1 < s.Length && s[i + 1] == close)))
                        i += s[i] == close ? 2 : 1;
                    i++;
                }
                else
                {
                    while (i < s.Length && s[i] != '.')
                        i++;
                }
                parts.Add(Unquote(s.Substring(start, Math.Min(i, s.Length) - start)));
                while (i < s.Length && (s[i] == '.' || char.IsWhiteSpace(s[i])))
                    i++;
            }
            if (parts.Count == 0)
                return "";
            return ToSqliteName(parts.Count > 1 ? parts[parts.Count - 2] : "", parts[parts.Count - 1]);
        }

        private static void SplitSqliteName(string sqliteName, out string owner, out string table)
        {
            int dot = sqliteName.IndexOf('.');
            owner = dot > 0 ? sqliteName.Substring(0, dot) : "dbo";
            table = dot > 0 ? sqliteName.Substring(dot + 1) : sqliteName;
        }

        /// <summary>
        /// Tables and views of the file (SQLite name and "table" or "view"), without SQLite's own and the
        /// stand-in's identity table.
        /// </summary>
        private static List<string[]> Objects(SqliteConnection db)
        {
            List<string[]> list = new List<string[]>();
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = "SELECT name, type FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND name <> '" + IdentityTable + "' ORDER BY name";
                using (SqliteDataReader r = c.ExecuteReader())
                {
                    while (r.Read())
                        list.Add(new string[] { r.GetString(0), r.GetString(1) });
                }
            }
            return list;
        }

        private static List<string> Owners(SqliteConnection db)
        {
            List<string> owners = new List<string>();
            owners.Add("dbo");
            foreach (string[] o in Objects(db))
            {
                string owner, table;
                SplitSqliteName(o[0], out owner, out table);
                owner = owner.ToLowerInvariant();
                if (!owners.Contains(owner))
                    owners.Add(owner);
            }
            return owners;
        }

        private static string[] FindObject(SqliteConnection db, string sqliteName)
        {
            foreach (string[] o in Objects(db))
            {
                if (string.Equals(o[0], sqliteName, StringComparison.OrdinalIgnoreCase))
                    return o;
            }
            return null;
        }

        private static string ExistingTable(SqliteConnection db, string sqliteName)
        {
            string[] o = FindObject(db, sqliteName);
            if (o == null || o[1] != "table")
                throw new SqlException("Cannot find the object \"" + sqliteName + "\" because it does not exist or you do not have permissions.");
            return o[0];
        }

        #endregion

        #region Identity

        private static bool HasIdentityTable(SqliteConnection db)
        {
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = '" + IdentityTable + "'";
                return Convert.ToInt64(c.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// The identity column of a table: { column, seed, step, current (DBNull before the first row) }, or
        /// null.
        /// </summary>
        private static object[] Identity(SqliteConnection db, string sqliteName)
        {
            if (!HasIdentityTable(db))
                return null;
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = "SELECT \"col\", \"seed\", \"step\", \"current\" FROM \"" + IdentityTable + "\" WHERE \"tbl\" = @t";
                c.Parameters.Add(new SqliteParameter("@t", sqliteName));
                using (SqliteDataReader r = c.ExecuteReader())
                {
                    if (!r.Read())
                        return null;
                    object[] row = new object[4];
                    r.GetValues(row);
                    return row;
                }
            }
        }

        private static void Execute(SqliteConnection db, string sql, string table)
        {
            using (SqliteCommand c = db.CreateCommand())
            {
                c.CommandText = sql;
                if (table != null)
                    c.Parameters.Add(new SqliteParameter("@t", table));
                Run(() => c.ExecuteNonQuery());
            }
        }

        private static void SetIdentityInsert(SqlConnection conn, string sqliteName, bool on)
        {
            string table = ExistingTable(conn.Sqlite, sqliteName);
            if (Identity(conn.Sqlite, table) == null)
                throw new SqlException("Table '" + table + "' does not have the identity property. Cannot perform SET operation.");
            if (on && conn.IdentityInsertTable != null && !conn.IdentityInsertTable.Equals(table, StringComparison.OrdinalIgnoreCase))
                throw new SqlException("IDENTITY_INSERT is already ON for table '" + conn.IdentityInsertTable + "'. Cannot perform SET operation for table '" + table + "'.");
            if (on)
                conn.IdentityInsertTable = table;
            else if (table.Equals(conn.IdentityInsertTable, StringComparison.OrdinalIgnoreCase))
                conn.IdentityInsertTable = null;
        }

        /// <summary>
        /// SQL Server takes a value for the identity column only while IDENTITY_INSERT is ON for the table,
        /// and then requires one.
        /// </summary>
        private static void CheckIdentityInsert(SqlConnection conn, string sqliteName, string columnList)
        {
            object[] ident = Identity(conn.Sqlite, sqliteName);
            if (ident == null)
                return;
            bool listed = false;
            foreach (string column in SplitTopLevel(columnList))
                listed |= Unquote(column).Equals((string)ident[0], StringComparison.OrdinalIgnoreCase);
            bool on = sqliteName.Equals(conn.IdentityInsertTable, StringComparison.OrdinalIgnoreCase);
            if (listed && !on)
                throw new SqlException("Cannot insert explicit value for identity column in table '" + sqliteName + "' when IDENTITY_INSERT is set to OFF.");
            if (!listed && on)
                throw new SqlException("Explicit value must be specified for identity column in table '" + sqliteName + "' either when IDENTITY_INSERT is set to ON or when a replication user is inserting into a NOT FOR REPLICATION identity column.");
        }

        /// <summary>
        /// CREATE TABLE with an IDENTITY column: the column is made nullable without IDENTITY (the trigger fills
        /// it in), its seed and step go into the identity table. False when the statement has no IDENTITY.
        /// </summary>
        private static bool CreateTableWithIdentity(SqlConnection conn, string name, string body, List<string> literals, Dictionary<string, object> values)
        {
            List<string> defs = SplitTopLevel(body);
            string column = null;
            long seed = 1, step = 1;
            for (int k = 0; k < defs.Count; k++)
            {
                Match col = Regex.Match(defs[k], @"^\s*(" + Part + ")", Options);
                if (!col.Success)
                    continue;
                string rest = defs[k].Substring(col.Length);
                Match id = Regex.Match(rest, @"\bIDENTITY\b(?:\s*\(\s*([+-]?\d+)\s*,\s*([+-]?\d+)\s*\))?", Options);
                if (!id.Success)
                    continue;
                if (column != null)
                    throw new SqlException("Multiple identity columns specified for table '" + SqliteName(name) + "'. Only one identity column per table is allowed.");
                column = Unquote(col.Groups[1].Value);
                if (id.Groups[1].Success)
                {
                    seed = long.Parse(id.Groups[1].Value, CultureInfo.InvariantCulture);
                    step = long.Parse(id.Groups[2].Value, CultureInfo.InvariantCulture);
                }
                rest = rest.Remove(id.Index, id.Length);
                // With NOT NULL and IDENTITY gone from the SQLite file, the column also takes NULL
                // and new values from an UPDATE, which SQL Server refuses for an identity column.
                // GetColumns still reports the column as not nullable.
                defs[k] = col.Value + Regex.Replace(rest, @"\bNOT\s+NULL\b", "", Options);
            }
            if (column == null)
                return false;

            SqliteConnection db = conn.Sqlite;
            string table = SqliteName(name);
            using (SqliteTransaction tx = db.BeginTransaction())
            {
                Execute(db, Translate(db, "CREATE TABLE " + name + " (" + string.Join(",", defs.ToArray()) + ")", literals, values), null);
                Execute(db, "CREATE TABLE IF NOT EXISTS \"" + IdentityTable + "\" (\"tbl\" TEXT PRIMARY KEY COLLATE NOCASE, \"col\" TEXT, \"seed\" INTEGER, \"step\" INTEGER, \"current\" INTEGER)", null);
                using (SqliteCommand c = db.CreateCommand())
                {
                    c.CommandText = "INSERT OR REPLACE INTO \"" + IdentityTable + "\" VALUES (@t, @c, @seed, @step, NULL)";
                    c.Parameters.Add(new SqliteParameter("@t", table));
                    c.Parameters.Add(new SqliteParameter("@c", column));
                    c.Parameters.Add(new SqliteParameter("@seed", seed));
                    c.Parameters.Add(new SqliteParameter("@step", step));
                    c.ExecuteNonQuery();
                }
                CreateIdentityTrigger(db, table, column);
                tx.Commit();
            }
            return true;
        }

        /// <summary>
        /// After each insert: a row without a value gets the next one (the seed first, then current + step);
        /// a value given under IDENTITY_INSERT moves current on when it lies beyond it.
        /// </summary>
        private static void CreateIdentityTrigger(SqliteConnection db, string table, string column)
        {
            // The trigger's update of the identity table runs in the inserting statement's
            // transaction, so a rolled-back insert gives its numbers back. SQL Server does not
            // give identity values back on a rollback.
            string t = Quote(table), c = "NEW." + Quote(column), key = "'" + table.Replace("'", "''") + "'", ids = "\"" + IdentityTable + "\"";
            Execute(db, "CREATE TRIGGER " + Quote(IdentityTable + "_" + table) + " AFTER INSERT ON " + t + " BEGIN " +
                "UPDATE " + ids + " SET \"current\" = CASE WHEN \"current\" IS NULL THEN \"seed\" ELSE \"current\" + \"step\" END WHERE \"tbl\" = " + key + " AND " + c + " IS NULL; " +
                "UPDATE " + t + " SET " + Quote(column) + " = (SELECT \"current\" FROM " + ids + " WHERE \"tbl\" = " + key + ") WHERE rowid = NEW.rowid AND " + c + " IS NULL; " +
                "UPDATE " + ids + " SET \"current\" = " + c + " WHERE \"tbl\" = " + key + " AND " + c + " IS NOT NULL AND (\"current\" IS NULL OR (\"step\" > 0 AND " + c + " > \"current\") OR (\"step\" < 0 AND " + c + " < \"current\")); " +
                "END", null);
        }

        /// <summary>
        /// sp_rename 'owner.old', 'new': the new name is the table's name alone, the owner stays.
        /// </summary>
        private static void Rename(SqlConnection conn, string oldName, string newName)
        {
            SqliteConnection db = conn.Sqlite;
            string[] o = FindObject(db, SqliteName(oldName));
            if (o == null || newName == "")
                throw new SqlException("Either the parameter @objname is ambiguous or the claimed @objtype (OBJECT) is wrong.");
            string owner, table;
            SplitSqliteName(o[0], out owner, out table);
            string renamed = ToSqliteName(owner, newName);
            using (SqliteTransaction tx = db.BeginTransaction())
            {
                if (o[1] == "view")
                {
                    // SQLite renames no views: the view is made anew under the new name.
                    string definition;
                    using (SqliteCommand c = db.CreateCommand())
                    {
                        c.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'view' AND name = @t";
                        c.Parameters.Add(new SqliteParameter("@t", o[0]));
                        definition = (string)c.ExecuteScalar();
                    }
                    Match select = Regex.Match(definition, @"^CREATE\s+VIEW\s+(?:""(?:[^""]|"""")*""|\[[^\]]*\]|\S+)\s+AS\s+(.*)$", Options);
                    Execute(db, "DROP VIEW " + Quote(o[0]), null);
                    Execute(db, "CREATE VIEW " + Quote(renamed) + " AS " + select.Groups[1].Value, null);
                }
                else
                {
                    Execute(db, "ALTER TABLE " + Quote(o[0]) + " RENAME TO " + Quote(renamed), null);
                    object[] ident = Identity(db, o[0]);
                    if (ident != null)
                    {
                        Execute(db, "DROP TRIGGER IF EXISTS " + Quote(IdentityTable + "_" + o[0]), null);
                        using (SqliteCommand c = db.CreateCommand())
                        {
                            c.CommandText = "UPDATE \"" + IdentityTable + "\" SET \"tbl\" = @new WHERE \"tbl\" = @t";
                            c.Parameters.Add(new SqliteParameter("@new", renamed));
                            c.Parameters.Add(new SqliteParameter("@t", o[0]));
                            c.ExecuteNonQuery();
                        }
                        CreateIdentityTrigger(db, renamed, (string)ident[0]);
                    }
                }
                tx.Commit();
            }
        }

        /// <summary>
        /// Marks the identity columns of a query's result the way SQL Server's schema reports them.
        /// </summary>
        internal static void MarkIdentityColumns(SqliteCommand command, DataTable table)
        {
            DataTable schema;
            using (SqliteDataReader r = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
                schema = r.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
            {
                string baseTable = row["BaseTableName"] as string;
                string columnName = row["ColumnName"] as string;
                if (baseTable == null || columnName == null || !table.Columns.Contains(columnName))
                    continue;
                object[] ident = Identity(command.Connection, baseTable);
                if (ident != null && ((string)ident[0]).Equals(row["BaseColumnName"] as string, StringComparison.OrdinalIgnoreCase))
                {
                    DataColumn column = table.Columns[columnName];
                    column.AutoIncrement = true;
                    column.AllowDBNull = false;
                    column.ReadOnly = true;
                }
            }
        }

        #endregion

        #region Schema collections

        private static bool Matches(string[] restrictions, int index, string value)
        {
            return restrictions.Length <= index || restrictions[index] == null || string.Equals(restrictions[index], value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tables (restrictions catalog, owner, table, type "BASE TABLE"/"VIEW") or Views (catalog, owner,
        /// table) of the open database.
        /// </summary>
        internal static DataTable GetTables(SqlConnection conn, string[] restrictions, bool views)
        {
            DataTable t = new DataTable(views ? "Views" : "Tables");
            t.Locale = CultureInfo.InvariantCulture;
            t.Columns.Add("TABLE_CATALOG", typeof(string));
            t.Columns.Add("TABLE_SCHEMA", typeof(string));
            t.Columns.Add("TABLE_NAME", typeof(string));
            if (views)
            {
                t.Columns.Add("CHECK_OPTION", typeof(string));
                t.Columns.Add("IS_UPDATABLE", typeof(string));
            }
            else
                t.Columns.Add("TABLE_TYPE", typeof(string));

            foreach (string[] o in Objects(conn.Sqlite))
            {
                string owner, table;
                SplitSqliteName(o[0], out owner, out table);
                string type = o[1] == "view" ? "VIEW" : "BASE TABLE";
                if ((views && type != "VIEW") || !Matches(restrictions, 0, conn.Database) || !Matches(restrictions, 1, owner) || !Matches(restrictions, 2, table) || (!views && !Matches(restrictions, 3, type)))
                    continue;
                if (views)
                    t.Rows.Add(conn.Database, owner, table, "NONE", "NO");
                else
                    t.Rows.Add(conn.Database, owner, table, type);
            }
            return t;
        }

        /// <summary>
        /// Columns of the tables and views (restrictions catalog, owner, table, column), from the types the
        /// columns were declared with.
        /// </summary>
        internal static DataTable GetColumns(SqlConnection conn, string[] restrictions)
        {
            DataTable t = new DataTable("Columns");
            t.Locale = CultureInfo.InvariantCulture;
            t.Columns.Add("TABLE_CATALOG", typeof(string));
            t.Columns.Add("TABLE_SCHEMA", typeof(string));
            t.Columns.Add("TABLE_NAME", typeof(string));
            t.Columns.Add("COLUMN_NAME", typeof(string));
            t.Columns.Add("ORDINAL_POSITION", typeof(int));
            t.Columns.Add("COLUMN_DEFAULT", typeof(string));
            t.Columns.Add("IS_NULLABLE", typeof(string));
            t.Columns.Add("DATA_TYPE", typeof(string));
            t.Columns.Add("CHARACTER_MAXIMUM_LENGTH", typeof(int));
            t.Columns.Add("CHARACTER_OCTET_LENGTH", typeof(int));
            t.Columns.Add("NUMERIC_PRECISION", typeof(byte));
            t.Columns.Add("NUMERIC_PRECISION_RADIX", typeof(short));
            t.Columns.Add("NUMERIC_SCALE", typeof(int));

            SqliteConnection db = conn.Sqlite;
            foreach (string[] o in Objects(db))
            {
                string owner, table;
                SplitSqliteName(o[0], out owner, out table);
                if (!Matches(restrictions, 0, conn.Database) || !Matches(restrictions, 1, owner) || !Matches(restrictions, 2, table))
                    continue;
                object[] ident = Identity(db, o[0]);
                using (SqliteCommand c = db.CreateCommand())
                {
                    c.CommandText = "PRAGMA table_info(" + Quote(o[0]) + ")";
                    using (SqliteDataReader r = c.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            string column = r.GetString(1);
                            if (!Matches(restrictions, 3, column))
                                continue;
                            Match type = Regex.Match(r.IsDBNull(2) ? "" : r.GetString(2), @"^\s*([^(]*?)\s*(?:\(\s*([+-]?\d+)\s*(?:,\s*([+-]?\d+)\s*)?\))?\s*$", Options);
                            string dataType = type.Groups[1].Value.ToLowerInvariant();
                            bool identity = ident != null && ((string)ident[0]).Equals(column, StringComparison.OrdinalIgnoreCase);
                            DataRow row = t.NewRow();
                            row[0] = conn.Database;
                            row[1] = owner;
                            row[2] = table;
                            row[3] = column;
                            row[4] = r.GetInt32(0) + 1;
                            // The default is the text SQLite keeps from the CREATE TABLE, for
                            // example 0 for DEFAULT 0, where SQL Server reports ((0)).
                            row[5] = r.IsDBNull(4) ? (object)DBNull.Value : r.GetValue(4).ToString();
                            row[6] = identity || r.GetInt32(3) != 0 ? "NO" : "YES";
                            row[7] = dataType;
                            if (dataType.Contains("char") || dataType.Contains("binary"))
                            {
                                int length = type.Groups[2].Success ? int.Parse(type.Groups[2].Value, CultureInfo.InvariantCulture) : 1;
                                row[8] = length;
                                row[9] = length < 0 || !dataType.StartsWith("n") ? length : 2 * length;
                            }
                            // Precision, radix and scale are filled in only for decimal and
                            // numeric with a precision given. SQL Server also reports them for the
                            // integer types (int gives 10, 10, 0), and for decimal declared
                            // without a precision it gives 18 and 0, where this stub leaves null.
                            if (type.Groups[2].Success && (dataType == "decimal" || dataType == "numeric"))
                            {
                                row[10] = byte.Parse(type.Groups[2].Value, CultureInfo.InvariantCulture);
                                row[11] = 10;
                                row[12] = type.Groups[3].Success ? int.Parse(type.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
                            }
                            t.Rows.Add(row);
                        }
                    }
                }
            }
            return t;
        }

        /// <summary>
        /// SQL Server's data types (SQL Server 2008 and later), in the DataTypes collection's columns.
        /// </summary>
        internal static DataTable GetDataTypes()
        {
            // Only nine of the DataTypes collection's columns are given here. SqlClient's
            // collection also has columns such as IsNullable, IsSearchable, LiteralPrefix,
            // MinimumScale and MaximumScale, which are absent in this stub.
            DataTable t = new DataTable("DataTypes");
            t.Locale = CultureInfo.InvariantCulture;
            t.Columns.Add("TypeName", typeof(string));
            t.Columns.Add("ProviderDbType", typeof(int));
            t.Columns.Add("ColumnSize", typeof(long));
            t.Columns.Add("CreateFormat", typeof(string));
            t.Columns.Add("CreateParameters", typeof(string));
            t.Columns.Add("DataType", typeof(string));
            t.Columns.Add("IsAutoIncrementable", typeof(bool));
            t.Columns.Add("IsFixedLength", typeof(bool));
            t.Columns.Add("IsLong", typeof(bool));
            // name, type, size, create format, parameters, .NET type, identity possible, fixed length, long
            object[][] types = {
                new object[] { "smallint", SqlDbType.SmallInt, 5L, "smallint", null, "System.Int16", true, true, false },
                new object[] { "int", SqlDbType.Int, 10L, "int", null, "System.Int32", true, true, false },
                new object[] { "real", SqlDbType.Real, 7L, "real", null, "System.Single", false, true, false },
                new object[] { "float", SqlDbType.Float, 53L, "float({0})", "number of bits used to store the mantissa", "System.Double", false, true, false },
                new object[] { "money", SqlDbType.Money, 19L, "money", null, "System.Decimal", false, true, false },
                new object[] { "smallmoney", SqlDbType.SmallMoney, 10L, "smallmoney", null, "System.Decimal", false, true, false },
                new object[] { "bit", SqlDbType.Bit, 1L, "bit", null, "System.Boolean", false, true, false },
                new object[] { "tinyint", SqlDbType.TinyInt, 3L, "tinyint", null, "System.SByte", true, true, false },
                new object[] { "bigint", SqlDbType.BigInt, 19L, "bigint", null, "System.Int64", true, true, false },
                new object[] { "timestamp", SqlDbType.Timestamp, 8L, "timestamp", null, "System.Byte[]", false, true, false },
                new object[] { "binary", SqlDbType.Binary, 8000L, "binary({0})", "length", "System.Byte[]", false, true, false },
                new object[] { "image", SqlDbType.Image, 2147483647L, "image", null, "System.Byte[]", false, false, true },
                new object[] { "text", SqlDbType.Text, 2147483647L, "text", null, "System.String", false, false, true },
                new object[] { "ntext", SqlDbType.NText, 1073741823L, "ntext", null, "System.String", false, false, true },
                new object[] { "decimal", SqlDbType.Decimal, 38L, "decimal({0}, {1})", "precision,scale", "System.Decimal", true, true, false },
                new object[] { "numeric", SqlDbType.Decimal, 38L, "numeric({0}, {1})", "precision,scale", "System.Decimal", true, true, false },
                new object[] { "datetime", SqlDbType.DateTime, 23L, "datetime", null, "System.DateTime", false, true, false },
                new object[] { "smalldatetime", SqlDbType.SmallDateTime, 16L, "smalldatetime", null, "System.DateTime", false, true, false },
                new object[] { "sql_variant", SqlDbType.Variant, null, "sql_variant", null, "System.Object", false, false, false },
                new object[] { "xml", SqlDbType.Xml, 2147483647L, "xml", null, "System.String", false, false, true },
                new object[] { "varchar", SqlDbType.VarChar, 2147483647L, "varchar({0})", "max length", "System.String", false, false, false },
                new object[] { "char", SqlDbType.Char, 2147483647L, "char({0})", "length", "System.String", false, true, false },
                new object[] { "nchar", SqlDbType.NChar, 1073741823L, "nchar({0})", "length", "System.String", false, true, false },
                new object[] { "nvarchar", SqlDbType.NVarChar, 1073741823L, "nvarchar({0})", "max length", "System.String", false, false, false },
                new object[] { "varbinary", SqlDbType.VarBinary, 1073741823L, "varbinary({0})", "max length", "System.Byte[]", false, false, false },
                new object[] { "uniqueidentifier", SqlDbType.UniqueIdentifier, 16L, "uniqueidentifier", null, "System.Guid", false, true, false },
                new object[] { "date", SqlDbType.Date, 3L, "date", null, "System.DateTime", false, true, false },
                new object[] { "time", SqlDbType.Time, 5L, "time({0})", "scale", "System.TimeSpan", false, false, false },
                new object[] { "datetime2", SqlDbType.DateTime2, 8L, "datetime2({0})", "scale", "System.DateTime", false, false, false },
                new object[] { "datetimeoffset", SqlDbType.DateTimeOffset, 10L, "datetimeoffset({0})", "scale", "System.DateTimeOffset", false, false, false },
            };
            foreach (object[] type in types)
            {
                DataRow row = t.NewRow();
                for (int k = 0; k < type.Length; k++)
                    row[k] = k == 1 ? (int)(SqlDbType)type[k] : type[k] ?? DBNull.Value;
                t.Rows.Add(row);
            }
            return t;
        }

        #endregion
    }
}
