/*
 * Runs the SQL Server module, loaded by ModuleManager, on servers whose host is a temporary folder
 * and whose databases are the .sqlite files in it. NewShop builds a fresh folder per test, with an
 * empty archive database and a shop database in which the module itself creates people and the
 * view seniors, so tests share no state. The tree names tables owner.table, such as dbo.people,
 * while SQL uses bare or bracketed names. Copy runs a one-mapping copy job on the test thread and
 * returns its log, optionally with failed conversions turned into nulls.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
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
    /// The SQL Server module as ModuleManager loads it from build/modules, on the SqlClient stand-in: a server
    /// is a folder, each database in it an SQLite file.
    /// </summary>
    public class SqlServerModuleTests
    {
        private static IModule SqlServer()
        {
            return ModuleManager.GetModuleManager().GetModule("SQL Server");
        }

        private static IServer Connect(string host, string database)
        {
            // An empty database setting gives a server whose children are the folder's databases,
            // which is how NewShop reaches shop.
            IServer server = SqlServer().GetNewServer();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<server><host/><database/><useWindowsAuth/></server>");
            doc.DocumentElement["host"].InnerText = host;
            doc.DocumentElement["database"].InnerText = database;
            server.LoadXML(doc.DocumentElement);
            return server;
        }

        /// <summary>
        /// A new server folder with the databases archive (empty) and shop, in which the module made the
        /// table people (key Id; Ann 30, Bob -, Cid 41) and the view seniors.
        /// </summary>
        private static INode NewShop()
        {
            // Each call uses a new GUID-named folder under the temp path, so no test sees
            // another's files.
            string folder = Path.Combine(Path.GetTempPath(), "sqlserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Two zero-byte files are enough for the listing test to find archive and shop as
            // databases.
            File.WriteAllBytes(Path.Combine(folder, "shop.sqlite"), new byte[0]);
            File.WriteAllBytes(Path.Combine(folder, "archive.sqlite"), new byte[0]);
            INode shop = Child(Connect(folder, ""), "shop");
            // CreateTable builds people from the DataTable's schema: Id as the non-null key, Name
            // up to 40 characters and Age nullable.
            ITable people = ((ITableParent)shop).CreateTable(People("people"));
            // Bob's age is NULL, so Cid (41) is the only row with Age > 35 and the only row in
            // seniors.
            Sql(shop, "INSERT INTO people VALUES (1, 'Ann', 30), (2, 'Bob', NULL), (3, 'Cid', 41)");
            ((ISQLValueRequester)people).RequestSQLValue("CREATE VIEW seniors AS SELECT Name FROM people WHERE Age > 35");
            return shop;
        }

        /// <summary>
        /// The columns are Id, Name, Age in that order; each params array becomes one row.
        /// </summary>
        private static DataTable People(string name, params object[][] rows)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("Id", typeof(int)).AllowDBNull = false;
            t.Columns.Add("Name", typeof(string)).MaxLength = 40;
            t.Columns.Add("Age", typeof(int));
            t.PrimaryKey = new[] { t.Columns["Id"] };
            foreach (object[] row in rows)
                t.Rows.Add(row);
            return t;
        }

        private static INode Child(INode parent, string name)
        {
            return parent.GetChilds(false).Single(c => c.ToString() == name);
        }

        private static DataTable Sql(INode database, string sql)
        {
            DataTable result = new DataTable();
            ((ISQLExecutable)database).ExecuteSQL(result, sql);
            return result;
        }

        private static string Rows(DataTable table)
        {
            // Fields are joined with their own ToString, so DBNull shows as an empty field; Bob's
            // row reads 2|Bob|.
            return string.Join(";", table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        private static string Copy(CopyMode mode, IDataTable source, IDataTable destination, bool failedConversionsToNull = false)
        {
            TableMapping mapping = new TableMapping { DataSource = source, DataDestination = destination };
            DataTable schema = source.GetSchemaTable(true);
            // A VirtualTable destination has no schema yet, so the source schema is mapped onto
            // itself.
            mapping.SetupDefaultFieldMapping(mode, schema, destination is VirtualTable ? schema : destination.GetSchemaTable());
            CopyProfile profile = new CopyProfile { CopyMode = mode };
            // When the flag is true, the profile's converter default becomes Null; otherwise the
            // profile keeps its own default.
            if (failedConversionsToNull)
                profile.CopyConverterProfile.Default = ConverterProfile.DefaultValue.Null;
            profile.AddTableMapping(mapping);
            Logger run = new Logger("run");
            string log = "";
            run.AddWriterToAllLogEvents((m, e, l, s) => log += l + ":" + m + (e == null ? "" : " " + e.Message) + "\n");
            // StartProcess runs on the test thread, and the log is returned once it returns.
            new CopyJob(profile, run).StartProcess();
            return log;
        }

        [Fact]
        public void ServerListsItsDatabasesAndADatabaseItsTablesAndViews()
        {
            INode shop = NewShop();

            // Both files in the folder are listed as databases, archive before shop.
            Assert.Equal(new[] { "archive", "shop" }, shop.ParentNode.GetChilds(false).Select(d => d.ToString()));
            INode[] objects = shop.GetChilds(false).ToArray();
            // Tables and views carry the dbo owner prefix.
            Assert.Equal(new[] { "dbo.people", "dbo.seniors" }, objects.Select(o => o.ToString()));
            Assert.True(objects[0] is ITable && objects[1] is IView);
            // Only Cid passes the view's filter.
            Assert.Equal("Cid", Rows(Sql(shop, "SELECT * FROM seniors")));
        }

        [Fact]
        public void ViewerShowsFilteredRowsAndSavesEditedRows()
        {
            INode shop = NewShop();
            IEditBrowseableDataTable people = (IEditBrowseableDataTable)Child(shop, "dbo.people");
            DataTable grid = people.GetSchemaTable();
            Filter filter = new Filter { SortColumn = "Name", SortMode = Filter.SortingMode.Desc };
            // IsNotNull on Age hides Bob, and Name descending puts Cid before Ann; TableRows still
            // counts all three rows.
            filter.ViewFilterList.Add(new Filter.ViewFilter("Age", Filter.ViewFilter.Operators.IsNotNull, null));

            SelectResult shown = people.FillSchemaTableWithData(grid, filter);

            Assert.Equal("3|Cid|41;1|Ann|30", Rows(grid));
            Assert.Equal(3UL, shown.TableRows);
            grid.Rows[0]["Age"] = 42;
            grid.Rows[1].Delete();
            // Dan is added with all values given and a null age.
            grid.Rows.Add(4, "Dan", DBNull.Value);
            UpdateResult saved = people.UpdateTable(grid.GetChanges());
            Assert.Equal(new ulong[] { 1, 1, 1 }, new[] { saved.Updated, saved.Deleted, saved.Inserted });
            // Ann's row is deleted, Cid's age is now 42 and Dan is inserted with an empty age.
            Assert.Equal("2|Bob|;3|Cid|42;4|Dan|", Rows(Sql(shop, "SELECT * FROM people ORDER BY Id")));
        }

        [Fact]
        public void SqlServerTableCopiesIntoALocalDataStoreTable()
        {
            IDataTable people = (IDataTable)Child(NewShop(), "dbo.people");
            LDSServer lds = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();

            // The copy creates people in the new LDS server.
            Copy(new CopyCopyMode(), people, new VirtualTable(lds, "people"));

            DataTable copied = ((IDataTable)Child(lds, "people")).GetSchemaTable();
            // Bob's null age stays null in the copy.
            Assert.Equal("1|Ann|30;2|Bob|;3|Cid|41", Rows(copied));
        }

        [Fact]
        public void LocalDataStoreRowsAreAddedToAndUpdateASqlServerTable()
        {
            INode shop = NewShop();
            IDataTable people = (IDataTable)Child(shop, "dbo.people");
            LDSServer lds = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();

            // The append adds Dan, 25, with id 4 as given.
            Copy(CopyCopyMode.GetAppendCopyMode(), lds.AddTableToServer(People("added", new object[] { 4, "Dan", 25 })), people);
            // the ages as text: Bob unchanged, Cid's "n/a" converts to null, Eve new
            DataTable changes = People("changes");
            // Age is removed and added again as a string column; it goes to the end, so the order
            // stays Id, Name, Age but the ages are now text.
            changes.Columns.Remove("Age");
            changes.Columns.Add("Age", typeof(string));
            changes.Rows.Add(2, "Bob", null);
            changes.Rows.Add(3, "Cid", "n/a");
            changes.Rows.Add(5, "Eve", "28");
            // The last argument turns failed conversions into nulls for this update.
            string log = Copy(UpdateCopyMode.GetUpdateMode(), lds.AddTableToServer(changes), people, true);

            Assert.DoesNotContain("Error", log);
            // Ann and Dan, absent from changes, keep their rows. Cid's former 41 is gone, and
            // Eve's text "28" is stored as the number 28.
            Assert.Equal("1|Ann|30;2|Bob|;3|Cid|;4|Dan|25;5|Eve|28", Rows(Sql(shop, "SELECT * FROM people ORDER BY Id")));
        }

        [Fact]
        public void LocalDataStoreTableExportsIntoANewSqlServerTableWithAnIdentityColumn()
        {
            INode shop = NewShop();
            DataTable grid = People("grid", new object[] { 7, "Ann", 30 }, new object[] { 9, "Bob", null });
            // AutoIncrement is set after the rows, so the ids 7 and 9 stay as given.
            grid.Columns["Id"].AutoIncrement = true;
            LDSServer lds = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();

            Copy(new ExportCopyMode(), lds.AddTableToServer(grid), new VirtualTable((ITableParent)shop, "grid"));

            // Cid gets 10, the next identity value after the exported 9.
            Sql(shop, "INSERT INTO grid (Name) VALUES ('Cid')");
            Assert.Equal("7|Ann|30;9|Bob|;10|Cid|", Rows(Sql(shop, "SELECT * FROM grid ORDER BY Id")));
            // The module reports the created Id column as AutoIncrement.
            Assert.True(((IDataTable)Child(shop, "dbo.grid")).GetSchemaTable().Columns["Id"].AutoIncrement);
        }

        [Fact]
        public void BlobColumnOfAReloadedLocalDataStoreFileKeepsItsBinaryTypeInSqlServer()
        {
            INode shop = NewShop();
            // The data set is written with its schema, so the byte[] column type and its
            // ::fieldLength extended property of 65535 are kept in the XML file.
            string file = DbEngineTests.TempFile("store.xml");
            DataTable files = new DataTable("files");
            files.Columns.Add("Data", typeof(byte[])).ExtendedProperties["::fieldLength"] = 65535;
            files.Rows.Add(new object[] { new byte[] { 1, 2, 3 } });
            DataSet saved = new DataSet();
            saved.Tables.Add(files);
            saved.WriteXml(file, XmlWriteMode.WriteSchema);

            // The export's source is the files table read back from the saved file, not the
            // DataTable built above.
            Copy(new ExportCopyMode(), (IDataTable)Child(DbEngineTests.NewStore(file), "files"), new VirtualTable((ITableParent)shop, "files"));

            DataTable exported = ((IDataTable)Child(shop, "dbo.files")).GetSchemaTable();
            // The created column's ::sqlRealType is varbinary, and the three bytes read back
            // unchanged.
            Assert.Equal("varbinary", exported.Columns["Data"].ExtendedProperties["::sqlRealType"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, Sql(shop, "SELECT Data FROM files").Rows[0][0]);
        }

        [Fact]
        public void SqlWindowRunsQueriesAndChanges()
        {
            INode shop = NewShop();

            SQLResult changed = ((ISQLExecutable)shop).ExecuteSQL(new DataTable(), "UPDATE people SET Age = 50 WHERE Age IS NULL");
            DataTable top = new DataTable();
            // Bob's age is 50 after the update; names descending are Cid, Bob, Ann, and TOP 2
            // keeps Cid and Bob.
            SQLResult selected = ((ISQLExecutable)shop).ExecuteSQL(top, "SELECT TOP 2 Name, Age FROM [dbo].[people] ORDER BY Name DESC");

            Assert.Equal(1UL, changed.Affected);
            Assert.Equal(2UL, selected.Selected);
            Assert.Equal("Cid|41;Bob|50", Rows(top));
        }

        [Fact]
        public void ADatabaseThatDoesNotExistIsAConnectionError()
        {
            // The server's ToString gives its host, the folder path, which the other connection
            // tests also rely on.
            string folder = ((IServer)NewShop().ParentNode).ToString();

            // The connection window keeps the settings open and shows the error of that database.
            using (var window = new zenmeVel.Windows.ConnectionManagerWindow(Connect(folder, "nowhere"), false, false, testOnOk: true))
            {
                // Button.PerformClick only clicks a button that can be selected, and that needs
                // the window visible.
                window.Show();
                ((System.Windows.Forms.Button)window.Controls.Find("okButton", true)[0]).PerformClick();
                // The dialog result stays other than OK, and the first status item names the
                // missing database.
                Assert.NotEqual(System.Windows.Forms.DialogResult.OK, window.DialogResult);
                Assert.Contains("nowhere", ((System.Windows.Forms.StatusStrip)window.Controls.Find("statusStrip", true)[0]).Items[0].Text);
            }
        }

        [Fact]
        public void AConnectionThatNamesANetworkProtocolOpens()
        {
            IServer server = SqlServer().GetNewServer();
            XmlDocument doc = new XmlDocument();
            // This is the same shop connection plus a networkProtocol element of tcp.
            doc.LoadXml("<server><host/><database>shop</database><useWindowsAuth/><networkProtocol>tcp</networkProtocol></server>");
            doc.DocumentElement["host"].InnerText = ((IServer)NewShop().ParentNode).ToString();
            server.LoadXML(doc.DocumentElement);

            // The test has no assertion: it passes as long as TestConnection throws nothing.
            server.TestConnection();
        }

        [Fact]
        public void SavedTableIsFoundAgainOnceTheTablesAreListed()
        {
            INode shop = NewShop();
            IServer server = (IServer)shop.ParentNode;
            XmlDocument doc = new XmlDocument();
            XmlElement saved = doc.CreateElement("tableA");
            // SaveDataTable writes a reference to dbo.people into the element; loading it back has
            // to give a node equal to the one the listing returns.
            server.SaveDataTable(saved, (IDataTable)Child(shop, "dbo.people"));

            Assert.Equal(Child(shop, "dbo.people"), server.LoadDataTable(saved));
        }

        [Fact]
        public void RenamedTableKeepsItsOwnerAndRows()
        {
            INode shop = NewShop();

            // The old name is owner-qualified and the new one bare; the renamed table keeps the
            // dbo owner.
            Assert.True(((ITableParent)shop).RenameTable("dbo.people", "persons"));

            Assert.Equal(new[] { "dbo.persons", "dbo.seniors" }, shop.GetChilds(false).Select(o => o.ToString()));
            // A count of 3 shows the rows moved with the table.
            Assert.Equal("3", Rows(Sql(shop, "SELECT COUNT(*) FROM dbo.persons")));
        }

        [Fact]
        public void SameNamedTablesOfTwoOwnersKeepTheirOwnColumns()
        {
            INode shop = NewShop();
            IServer server = (IServer)shop.ParentNode;
            DataTable other = new DataTable("people");
            other.Columns.Add("Code", typeof(string));
            XmlDocument doc = new XmlDocument();
            // A second server on the same folder with schemaName sales creates its own people
            // table in shop, with a single Code column.
            doc.LoadXml("<server><host/><schemaName>sales</schemaName><useWindowsAuth/></server>");
            doc.DocumentElement["host"].InnerText = server.ToString();
            IServer sales = SqlServer().GetNewServer();
            sales.LoadXML(doc.DocumentElement);
            ((ITableParent)Child(sales, "shop")).CreateTable(other);

            DataTable schema = ((IDataTable)Child(shop, "dbo.people")).GetSchemaTable();

            // The dbo.people schema still has only its own three columns; none of sales.people's
            // columns are mixed in.
            Assert.Equal(new[] { "Id", "Name", "Age" }, schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        [Fact]
        public void ConnectionControlNeedsAServerAndForSqlServerLoginsAUser()
        {
            var control = SqlServer().GetConnectionControl();
            // A new control with no server set is incomplete.
            Assert.False(control.IsComplete());

            IServer server = Connect("localhost", "");
            control.SetServer(server);
            Assert.True(control.IsComplete());
            // Loading XML with only a host into the same server makes the control incomplete
            // again.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<server><host>localhost</host></server>");
            server.LoadXML(doc.DocumentElement);
            control.SetServer(server);
            Assert.False(control.IsComplete());
            // GetServer still returns the server that was set, even while the control is
            // incomplete.
            Assert.Equal(server, control.GetServer());
        }
    }
}
