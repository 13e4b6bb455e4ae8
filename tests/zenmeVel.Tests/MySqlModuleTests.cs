/*
 * Exercises the MySQL module end to end against a live server. Each test instance creates a
 * uniquely named database with a seeded items table and the cheap view, and Dispose drops it, so
 * xUnit's one-instance-per-test model gives every test a fresh copy. Connections are built from
 * XML the same way a bookmark is loaded, and nodes are reached by walking GetChilds by display
 * name. Results are compared as flattened strings made by Rows. Copy wires one TableMapping into a
 * CopyProfile, runs a CopyJob on the test thread and returns everything the logger wrote, so tests
 * can check for errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using Xunit;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using CopyJob = zenmeVel.dbEngine.CopyProcess.CopyProcess;

namespace zenmeVel.Tests
{
    /// <summary>
    /// The MySQL module as ModuleManager loads it from build/modules, against the MariaDB server that
    /// tests/mariadb.sh starts (host, port, user and password from its ZENMEVEL_MYSQL_* variables). Each test
    /// works in a database of its own with the table items (auto-increment key id) and the view cheap.
    /// </summary>
    public class MySqlModuleTests : IDisposable
    {
        /// <summary>
        /// "zv_" plus the first 12 hex digits of a dashless GUID, such as zv_3f2a9c0b1d4e: a
        /// 15-character name that is a valid identifier and unlikely to collide when test runs
        /// overlap.
        /// </summary>
        private readonly string name = "zv_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        /// <summary>
        /// The new database's node, reached through a second connection with no default database;
        /// every helper that reads or writes rows goes through it.
        /// </summary>
        private readonly INode shop;

        public MySqlModuleTests()
        {
            // CREATE DATABASE has to be issued from an existing database node, so the constructor
            // first connects to the configured test database (zenmevel_test unless overridden) and
            // runs the statement there.
            string test = Setting("DATABASE", "zenmevel_test");
            Sql(Child(Connect(Password, test), test), "CREATE DATABASE `" + name + "`");
            // Connects again with an empty database setting so the server's child list, read after
            // the CREATE, contains the new database for Child to find.
            shop = Child(Connect(Password, ""), name);
            // The columns cover the types the tests round-trip: an auto-increment key, an unsigned
            // smallint with a default, a decimal, a date, a varchar with a default and a blob.
            Sql(shop, "CREATE TABLE items (id INT NOT NULL AUTO_INCREMENT, qty SMALLINT UNSIGNED NOT NULL DEFAULT 1, price DECIMAL(10,2), "
                + "born DATE, name VARCHAR(40) DEFAULT 'new', data BLOB, PRIMARY KEY (id))");
            // The seed rows get ids 1, 2 and 3 in this order. Pear has NULL born and data so null
            // handling is covered, and apple's date is a leap day.
            Sql(shop, "INSERT INTO items (qty, price, born, name, data) VALUES (3, 9.99, '2024-02-29', 'apple', x'00FF'), "
                + "(5, 0.50, NULL, 'pear', NULL), (7, 120.00, '1999-12-31', 'plum', x'CAFE')");
            // The view holds apple (9.99) and pear (0.50) but not plum (120.00).
            Sql(shop, "CREATE VIEW cheap AS SELECT name, price FROM items WHERE price < 10");
        }

        public void Dispose()
        {
            // Dropping the whole database also removes any table a test created, such as grid or
            // twin, so no test needs cleanup of its own.
            Sql(shop, "DROP DATABASE `" + name + "`");
        }

        /// <summary>
        /// Read once when the class is first used; tests that rebuild a connection to compare with
        /// one the control holds use the same value.
        /// </summary>
        private static readonly string Password = Setting("PASSWORD", "zenmevel");

        /// <summary>
        /// The variable name is ZENMEVEL_MYSQL_ plus the key, for example ZENMEVEL_MYSQL_PORT; when
        /// it is unset the given fallback is used, such as port 3307.
        /// </summary>
        private static string Setting(string key, string fallback)
        {
            return Environment.GetEnvironmentVariable("ZENMEVEL_MYSQL_" + key) ?? fallback;
        }

        /// <summary>
        /// Looked up by its registered name on the process-wide ModuleManager; every caller gets a
        /// new server from it.
        /// </summary>
        private static IModule MySql()
        {
            return ModuleManager.GetModuleManager().GetModule("MySQL");
        }

        /// <summary>A server as a bookmark stores it.</summary>
        private static IServer Connect(string password, string database)
        {
            // Builds the server element one child element per setting (host, port, user,
            // encryptPassword, password, database), with the value as the element's text, then
            // lets the module's own LoadXML parse it.
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("server");
            foreach (string[] pair in new[] { new[] { "host", Setting("HOST", "127.0.0.1") }, new[] { "port", Setting("PORT", "3307") },
                new[] { "user", Setting("USER", "zenmevel") }, new[] { "encryptPassword", "false" },
                new[] { "password", password }, new[] { "database", database } })
            {
                // AppendChild returns the node it appended, so InnerText is set on the new child
                // element.
                element.AppendChild(doc.CreateElement(pair[0])).InnerText = pair[1];
            }
            IServer server = MySql().GetNewServer();
            server.LoadXML(element);
            return server;
        }

        private static INode Child(INode parent, string name)
        {
            // Single throws when no child or more than one child has that display name, so a
            // missing database or table fails the test right here.
            return parent.GetChilds(false).Single(c => c.ToString() == name);
        }

        private static DataTable Sql(INode database, string sql)
        {
            // ExecuteSQL fills the given table in place; its SQLResult is dropped here, and tests
            // that need the counts call ExecuteSQL directly.
            DataTable result = new DataTable();
            ((ISQLExecutable)database).ExecuteSQL(result, sql);
            return result;
        }

        private static string Rows(DataTable table)
        {
            // Rows are joined by ';' and fields by '|'. Dates are printed as yyyy-MM-dd, byte
            // arrays as dashless uppercase hex, and everything else through the invariant culture,
            // which turns DBNull into an empty field. For example, apple reads
            // 1|3|9.99|2024-02-29|apple|00FF and pear reads 2|5|0.50||pear|.
            return string.Join(";", table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v =>
                v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : v is byte[] ? BitConverter.ToString((byte[])v).Replace("-", "")
                : Convert.ToString(v, CultureInfo.InvariantCulture)))));
        }

        private string Items()
        {
            // Ordering by id makes the string independent of the order the server returns rows in.
            return Rows(Sql(shop, "SELECT id, qty, price, born, name, data FROM items ORDER BY id"));
        }

        /// <summary>
        /// An in-memory source shaped like part of items: id, qty, price and name only, with no
        /// born or data columns. Each params array is one row in that column order.
        /// </summary>
        private static DataTable Store(string name, params object[][] rows)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("id", typeof(int)).AllowDBNull = false;
            t.Columns.Add("qty", typeof(int));
            t.Columns.Add("price", typeof(decimal));
            t.Columns.Add("name", typeof(string)).MaxLength = 40;
            // Keys the table on id, like items.
            t.PrimaryKey = new[] { t.Columns["id"] };
            foreach (object[] row in rows)
                t.Rows.Add(row);
            return t;
        }

        private static LDSServer Lds()
        {
            // Every call gives a new, empty Local Data Store server.
            return (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
        }

        /// <summary>
        /// The field mapping is set up from the source's schema, read with GetSchemaTable(true). It
        /// is matched against the destination's schema, or against the source schema again when the
        /// destination is a VirtualTable, which is how every new table is named in these tests.
        /// </summary>
        private static string Copy(CopyMode mode, IDataTable source, IDataTable destination)
        {
            TableMapping mapping = new TableMapping { DataSource = source, DataDestination = destination };
            DataTable schema = source.GetSchemaTable(true);
            mapping.SetupDefaultFieldMapping(mode, schema, destination is VirtualTable ? schema : destination.GetSchemaTable());
            CopyProfile profile = new CopyProfile { CopyMode = mode };
            profile.AddTableMapping(mapping);
            // Each log event appends one line of the form level:message, plus the exception's
            // message when there is one.
            Logger run = new Logger("run");
            string log = "";
            run.AddWriterToAllLogEvents((m, e, l, s) => log += l + ":" + m + (e == null ? "" : " " + e.Message) + "\n");
            // The log is returned as soon as StartProcess returns, so the callers' assertions
            // expect the copy to be finished by then.
            new CopyJob(profile, run).StartProcess();
            return log;
        }

        [Fact]
        public void ServerListsItsDatabasesAndADatabaseItsTablesAndViews()
        {
            // The new database has to appear among the server's databases by name.
            Assert.Contains(name, shop.ParentNode.GetChilds(false).Select(d => d.ToString()));
            INode[] objects = shop.GetChilds(false).ToArray();
            // The assertion fixes the order: the table items first, then the view cheap, which the
            // type check below relies on.
            Assert.Equal(new[] { "items", "cheap" }, objects.Select(o => o.ToString()));
            Assert.True(objects[0] is ITable && objects[1] is IView);
            // The view's schema holds exactly the two selected columns, in SELECT order.
            Assert.Equal(new[] { "name", "price" }, ((IDataTable)objects[1]).GetSchemaTable().Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        [Fact]
        public void ViewerShowsFilteredRowsAndSavesEditedRows()
        {
            IEditBrowseableDataTable items = (IEditBrowseableDataTable)Child(shop, "items");
            DataTable grid = items.GetSchemaTable();
            // Sorting is by price descending, with a Like filter on "l". Apple and plum match but
            // pear does not, so the grid shows plum (120.00) and then apple (9.99).
            Filter filter = new Filter { SortColumn = "price", SortMode = Filter.SortingMode.Desc };
            filter.ViewFilterList.Add(new Filter.ViewFilter("name", Filter.ViewFilter.Operators.Like, "l"));

            SelectResult shown = items.FillSchemaTableWithData(grid, filter);

            Assert.Equal("3|7|120.00|1999-12-31|plum|CAFE;1|3|9.99|2024-02-29|apple|00FF", Rows(grid));
            // TableRows is 3, the whole table, not the 2 rows the filter showed.
            Assert.Equal(3UL, shown.TableRows);
            // Row 0 is plum because of the sort order, so plum's price changes and row 1, apple,
            // is deleted. With the added row, GetChanges passes exactly one update, one delete and
            // one insert.
            grid.Rows[0]["price"] = 99.5m;
            grid.Rows[1].Delete();
            // a new row takes the next key and the column defaults (qty 1, name 'new')
            DataRow added = grid.NewRow();
            added["data"] = new byte[] { 1, 2 };
            grid.Rows.Add(added);
            UpdateResult saved = items.UpdateTable(grid.GetChanges());
            Assert.Equal(new ulong[] { 1, 1, 1 }, new[] { saved.Updated, saved.Deleted, saved.Inserted });
            // Plum's 99.5 comes back as 99.50 through DECIMAL(10,2), apple is gone, pear is
            // untouched, and the new row got id 4 with its blob reading 0102.
            Assert.Equal("2|5|0.50||pear|;3|7|99.50|1999-12-31|plum|CAFE;4|1|||new|0102", Items());
        }

        [Fact]
        public void MySqlTableCopiesIntoALocalDataStoreTable()
        {
            LDSServer lds = Lds();

            // The destination is a VirtualTable in the new LDS server; after the copy the table
            // exists there under that name, and Child finds it.
            Copy(new CopyCopyMode(), (IDataTable)Child(shop, "items"), new VirtualTable(lds, "items"));

            DataTable copied = ((IDataTable)Child(lds, "items")).GetSchemaTable();
            // Dates, decimals, nulls and blob bytes read the same as in MySQL.
            Assert.Equal("1|3|9.99|2024-02-29|apple|00FF;2|5|0.50||pear|;3|7|120.00|1999-12-31|plum|CAFE", Rows(copied));
        }

        [Fact]
        public void LocalDataStoreRowsAreAddedToAndUpdateAMySqlTable()
        {
            IDataTable items = (IDataTable)Child(shop, "items");
            LDSServer lds = Lds();

            // The append keeps kiwi's id 10 as given. The source has no born or data columns, and
            // both read empty in the final rows.
            Copy(CopyCopyMode.GetAppendCopyMode(), lds.AddTableToServer(Store("added", new object[] { 10, 2, 1.25m, "kiwi" })), items);
            // apple unchanged, pear's price set to none, lime new
            string log = Copy(UpdateCopyMode.GetUpdateMode(), lds.AddTableToServer(Store("changes",
                new object[] { 1, 3, 9.99m, "apple" }, new object[] { 2, 5, null, "pear" }, new object[] { 11, 4, 2m, "lime" })), items);

            // Only the update copy's log is checked; the append shows up in the row assertion
            // below.
            Assert.DoesNotContain("Error", log);
            // Apple is unchanged, pear's price is now empty, and plum, which is absent from
            // changes, is untouched. Kiwi comes from the append, and lime is inserted with price 2
            // read back as 2.00.
            Assert.Equal("1|3|9.99|2024-02-29|apple|00FF;2|5|||pear|;3|7|120.00|1999-12-31|plum|CAFE;10|2|1.25||kiwi|;11|4|2.00||lime|", Items());
        }

        [Fact]
        public void LocalDataStoreTableExportsIntoANewMySqlTableWithAnAutoIncrementColumn()
        {
            DataTable grid = Store("grid", new object[] { 7, 1, 12m, "Ann" }, new object[] { 9, null, null, "Bob" });
            // AutoIncrement is set after the rows were added, so the ids 7 and 9 stay as given;
            // Bob's qty and price are null.
            grid.Columns["id"].AutoIncrement = true;

            // Exporting into a VirtualTable of the MySQL database creates the table grid there
            // from the LDS table's schema.
            Copy(new ExportCopyMode(), Lds().AddTableToServer(grid), new VirtualTable((ITableParent)shop, "grid"));

            // Cid gets id 10, one past the highest exported id 9, which shows the created column
            // auto-increments on the server itself.
            Sql(shop, "INSERT INTO grid (name) VALUES ('Cid')");
            Assert.Equal("7|1|12|Ann;9|||Bob;10|||Cid", Rows(Sql(shop, "SELECT * FROM grid ORDER BY id")));
            // The module's schema for the new table also reports id as AutoIncrement.
            Assert.True(((IDataTable)Child(shop, "grid")).GetSchemaTable().Columns["id"].AutoIncrement);
        }

        [Fact]
        public void MySqlTableExportsIntoANewMySqlTableWithItsOwnColumnTypes()
        {
            // The export source is a MySQL table, and the created twin is checked against column
            // definitions as they appear in SHOW CREATE TABLE, whose second column holds the
            // statement.
            Copy(new ExportCopyMode(), (IDataTable)Child(shop, "items"), new VirtualTable((ITableParent)shop, "twin"));

            string created = Sql(shop, "SHOW CREATE TABLE twin").Rows[0][1].ToString();
            Assert.Contains("`id` int(11) NOT NULL AUTO_INCREMENT", created);
            Assert.Contains("`qty` smallint(5) unsigned NOT NULL DEFAULT 1", created);
            Assert.Contains("`name` varchar(40) DEFAULT 'new'", created);
            // The rows, ids included, match the source exactly.
            Assert.Equal(Items(), Rows(Sql(shop, "SELECT id, qty, price, born, name, data FROM twin ORDER BY id")));
        }

        [Fact]
        public void AWriterEndsQuietlyWhetherDisposedOrLeftToTheFinalizer()
        {
            // Each writer inserts one row: the first is disposed and the second is only dropped.
            // After a full collection and waiting for finalizers, both rows must be there, as ids
            // 4 and 5 after the three seeded rows, hence id > 3.
            Write("kept", true);
            Write("left", false);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.Equal("kept;left", Rows(Sql(shop, "SELECT name FROM items WHERE id > 3 ORDER BY id")));
        }

        /// <summary>
        /// NoInlining keeps the writer in Write's own frame, so once Write returns nothing on the
        /// test's stack refers to the undisposed writer and the collector can finalize it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Write(string value, bool dispose)
        {
            // The writer is asked for the name column only, and each record is an array with one
            // value in that position.
            BaseWriter writer = ((IInsertableDataTable)Child(shop, "items")).GetWriter(new List<string> { "name" }.AsReadOnly());
            writer.InsertRecord(new object[] { value });
            if (dispose)
                writer.Dispose();
        }

        [Fact]
        public void SqlWindowRunsQueriesAndChanges()
        {
            // Pear is the only row with a NULL born, so Affected is 1.
            SQLResult changed = ((ISQLExecutable)shop).ExecuteSQL(new DataTable(), "UPDATE items SET born = '2000-01-01' WHERE born IS NULL");
            DataTable top = new DataTable();
            // Names descending are plum, pear, apple; LIMIT 2 keeps plum and pear, and pear's born
            // now reads 2000-01-01 from the update above.
            SQLResult selected = ((ISQLExecutable)shop).ExecuteSQL(top, "SELECT name, born FROM items ORDER BY name DESC LIMIT 2");

            Assert.Equal(1UL, changed.Affected);
            Assert.Equal(2UL, selected.Selected);
            Assert.Equal("plum|1999-12-31;pear|2000-01-01", Rows(top));
        }

        [Fact]
        public void AWrongPasswordIsAConnectionError()
        {
            // Any exception type passes; only its message is checked for the server's "Access
            // denied" text.
            Exception error = Assert.ThrowsAny<Exception>(() => Connect("wrong", name).TestConnection());

            Assert.Contains("Access denied", error.Message);
        }

        [Fact]
        public void ConnectionControlNeedsAHostAndNamesTheBookmarkUserAtHostAndDatabase()
        {
            // Every bookmark name the control raises is recorded, and only the last one is
            // checked.
            ConnectionControl control = MySql().GetConnectionControl();
            List<string> names = new List<string>();
            control.BookmarkNameChanged += (s, e) => names.Add(e.Name);
            control.SetServer(MySql().GetNewServer());
            // A server with nothing loaded leaves the control incomplete.
            Assert.False(control.IsComplete());

            control.SetServer(Connect(Password, name));
            Assert.True(control.IsComplete());
            Assert.Equal(Setting("USER", "zenmevel") + "@" + Setting("HOST", "127.0.0.1") + "/" + name, names.Last());
            // Two servers built separately from the same settings compare equal, so this checks
            // that GetServer returns a server matching what was set.
            Assert.Equal(Connect(Password, name), control.GetServer());
            Assert.True(control.GetServer().TestConnection());
        }
    }
}
