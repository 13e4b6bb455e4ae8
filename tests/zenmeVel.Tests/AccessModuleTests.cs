/*
 * Exercises the Access module end to end, as the program loads it, through the ModuleKit helpers.
 * Server turns name and value pairs into the XML a saved connection holds. Lds puts rows with Id,
 * Name and Born columns, keyed on Id, into a new in-memory LDS server. Copy runs a single table
 * mapping through CopyProcess and hands back that mapping's results. Browse reads rows through the
 * viewer's fill call. Each test begins with NewAccessFile, which exports an LDS table named people
 * into a new file, then copies, updates, browses, edits, runs SQL, deletes or refreshes against
 * that file.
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
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using CopyProcess = zenmeVel.dbEngine.CopyProcess.CopyProcess;

namespace zenmeVel.Tests
{
    /// <summary>
    /// What the Access, Excel and Paradox tests share: servers of a module as ModuleManager loads it, the copy
    /// engine and the viewer's read.
    /// </summary>
    internal static class ModuleKit
    {
        internal static string NewFolder()
        {
            // A new GUID in the "N" format (32 hex digits, no dashes) gives every call its own
            // folder, so tests never see another test's file.
            string folder = Path.Combine(Path.GetTempPath(), "oledb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // A server as a saved connection loads it: settings are the child elements of its XML.
        internal static IServer Server(string module, params string[] settings)
        {
            IServer server = ModuleManager.GetModuleManager().GetModule(module).GetNewServer();
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("server");
            for (int i = 0; i < settings.Length; i += 2)
                element.AppendChild(doc.CreateElement(settings[i])).InnerText = settings[i + 1];
            server.LoadXML(element);
            return server;
        }

        internal static IDataTable Lds(string name, params object[][] rows)
        {
            DataTable table = new DataTable(name);
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Born", typeof(DateTime));
            table.PrimaryKey = new[] { table.Columns[0] };
            foreach (object[] row in rows)
                table.Rows.Add(row);
            // The table is handed to a new LDS server, and the IDataTable that server returns is
            // the one the copy reads.
            return ((LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer()).AddTableToServer(table);
        }

        /// <summary>
        /// Builds a profile with one mapping from source to destination and runs it. The optional
        /// change callback edits the default field mapping before the mapping joins the profile.
        /// </summary>
        internal static CopyMode.CopyResults Copy(CopyMode mode, IDataTable source, IDataTable destination, Action<TableMapping> change = null)
        {
            CopyProfile profile = new CopyProfile();
            profile.CopyMode = mode;
            TableMapping mapping = new TableMapping();
            mapping.DataSource = source;
            mapping.DataDestination = destination;
            DataTable schema = source.GetSchemaTable(true);
            mapping.SetupDefaultFieldMapping(mode, schema, destination is VirtualTable ? schema : destination.GetSchemaTable());
            change?.Invoke(mapping);
            profile.AddTableMapping(mapping);
            CopyMode.CopyResults results = null;
            CopyProcess process = new CopyProcess(profile, null);
            // Results are read only after StartProcess returns, so the method gives null if
            // TableMappingCompleted has not fired by then.
            process.TableMappingCompleted += (sender, e) => results = e.CopyResults;
            process.StartProcess();
            return results;
        }

        internal static DataTable Browse(INode table, Filter filter)
        {
            // GetSchemaTable gives the column layout, and FillSchemaTableWithData fills it with
            // the rows the filter selects. The node must implement both interfaces.
            DataTable data = ((IDataTable)table).GetSchemaTable();
            ((IBrowseableDataTable)table).FillSchemaTableWithData(data, filter);
            return data;
        }

        internal static INode Child(IServer server, string name)
        {
            // Single throws when no child, or more than one child, has the name, so a missing or
            // doubled table fails the test right here.
            return server.GetChilds(false).Single(t => t.ToString() == name);
        }
    }

    /// <summary>
    /// The Access module as ModuleManager loads it from build/modules, on an Access data file made through it.
    /// </summary>
    public class AccessModuleTests
    {
        /// <summary>
        /// Values follow the Lds column order Id, Name, Born. Bert's Born is DBNull, so null dates
        /// are part of every round trip.
        /// </summary>
        private static readonly object[] Anna = { 1, "Anna", new DateTime(1990, 5, 1) };
        private static readonly object[] Bert = { 2, "Bert", DBNull.Value };

        // An empty file is a new, empty Access database; the connection control gives the server.
        private static IServer NewAccessFile(params object[][] rows)
        {
            string file = Path.Combine(ModuleKit.NewFolder(), "people.mdb");
            File.WriteAllBytes(file, new byte[0]);
            var control = ModuleManager.GetModuleManager().GetModule("Access").GetConnectionControl();
            control.SetServer(ModuleKit.Server("Access", "file", file));
            IServer access = control.GetServer();
            // Every test's file starts with exactly one table, people, holding the given rows.
            ModuleKit.Copy(new ExportCopyMode(), ModuleKit.Lds("people", rows), new VirtualTable((ITableParent)access, "people"));
            return access;
        }

        [Fact]
        public void LdsTableExportsIntoAnAccessFileTakesMoreRowsAndCopiesBack()
        {
            IServer access = NewAccessFile(Anna);
            IDataTable people = (IDataTable)ModuleKit.Child(access, "people");
            // Transfer mode appends Bert to the exported Anna, so exactly 1 row changes.
            CopyMode.CopyResults more = ModuleKit.Copy(CopyCopyMode.GetTransferCopyMode(), ModuleKit.Lds("more", Bert), people);
            ITableParent lds = (ITableParent)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();

            // The copy back goes into a new table on a fresh LDS server. This shows the Access
            // file now holds both rows, with Anna's date and Bert's null intact.
            CopyMode.CopyResults back = ModuleKit.Copy(new CopyCopyMode(), people, new VirtualTable(lds, "back"));

            Assert.Equal(1, more.RowsChanged);
            Assert.Equal(2, back.RowsChanged);
            DataTable copied = ((IDataTable)lds.GetChilds(false).Single(t => t.ToString() == "back")).GetSchemaTable();
            Assert.Equal(Anna, copied.Rows[0].ItemArray);
            Assert.Equal(Bert, copied.Rows[1].ItemArray);
        }

        [Fact]
        public void UpdateModeRewritesOnlyTheChangedAccessRow()
        {
            IServer access = NewAccessFile(Anna, Bert);
            // Anna is unchanged and Bert is renamed Berta, so update mode should rewrite just one
            // of the two matching rows.
            IDataTable source = ModuleKit.Lds("changed", Anna, new object[] { 2, "Berta", DBNull.Value });

            CopyMode.CopyResults results = ModuleKit.Copy(UpdateCopyMode.GetUpdateMode(), source, (IDataTable)ModuleKit.Child(access, "people"));

            Assert.Equal(1, results.RowsChanged);
            DataTable data = ModuleKit.Browse(ModuleKit.Child(access, "people"), new Filter());
            // The order asserted is Id order, which an empty Filter is expected to return.
            Assert.Equal(new[] { "Anna", "Berta" }, data.Rows.Cast<DataRow>().Select(r => r["Name"]));
        }

        [Fact]
        public void UpdateExistingSkipsNewRowsAndDeleteAndCopyReplacesAllRows()
        {
            IServer access = NewAccessFile(Anna, Bert);
            IDataTable people = (IDataTable)ModuleKit.Child(access, "people");
            object[] carl = { 3, "Carl", DBNull.Value };

            // Anna's Id 1 now carries "Anne" and Carl has the new Id 3. Update-existing changes
            // the one matching row and does not add Carl.
            CopyMode.CopyResults updated = ModuleKit.Copy(UpdateCopyMode.GetUpdateExisitingMode(),
                ModuleKit.Lds("changed", new object[] { 1, "Anne", Anna[2] }, carl), people);
            Assert.Equal(1, updated.RowsChanged);
            Assert.Equal(new[] { "Anne", "Bert" }, ModuleKit.Browse(people, new Filter()).Rows.Cast<DataRow>().Select(r => r["Name"]));

            // Delete and copy empties people first, so only Carl remains afterwards.
            ModuleKit.Copy(CopyCopyMode.GetDeleteAndCopyCopyMode(), ModuleKit.Lds("only", carl), people);
            Assert.Equal(new[] { "Carl" }, ModuleKit.Browse(people, new Filter()).Rows.Cast<DataRow>().Select(r => r["Name"]));

            // delete and append refuses a mapping with no check column before anything is deleted
            CopyCopyMode deleteAndAppend = new CopyCopyMode { DeleteDestinationData = true, AddMode = true };
            ModuleKit.Copy(deleteAndAppend, ModuleKit.Lds("none", Anna), people, m => { foreach (FieldMapping f in m) f.Primary = false; });
            // Carl still standing alone shows that nothing was deleted and nothing was appended.
            Assert.Equal(new[] { "Carl" }, ModuleKit.Browse(people, new Filter()).Rows.Cast<DataRow>().Select(r => r["Name"]));
        }

        [Fact]
        public void ViewerFiltersSortsAndSavesAnEditedRow()
        {
            IServer access = NewAccessFile(Anna, Bert, new object[] { 3, "Carla", DBNull.Value });
            INode people = ModuleKit.Child(access, "people");
            // Like with "r" keeps Bert and Carla but not Anna. Descending Id then orders them 3,
            // 2.
            Filter filter = new Filter { SortColumn = "Id", SortMode = Filter.SortingMode.Desc };
            filter.ViewFilterList.Add(new Filter.ViewFilter("Name", Filter.ViewFilter.Operators.Like, "r"));

            DataTable view = ModuleKit.Browse(people, filter);
            Assert.Equal(new object[] { 3, 2 }, view.Rows.Cast<DataRow>().Select(r => r["Id"]));
            // Row 0 is Carla. GetChanges passes only that modified row to UpdateTable.
            view.Rows[0]["Name"] = "Karla";
            ((IEditBrowseableDataTable)people).UpdateTable(view.GetChanges());

            // Karla still contains "r" and keeps Id 3, so the same filter puts her first again.
            Assert.Equal("Karla", ModuleKit.Browse(people, filter).Rows[0]["Name"]);
        }

        [Fact]
        public void SqlWindowMakesAViewThatIsListedAndSavedAsAView()
        {
            IServer access = NewAccessFile(Anna, Bert);
            DataTable result = new DataTable();
            ((ISQLExecutable)access).ExecuteSQL(result, "CREATE VIEW [named] AS SELECT [Name] FROM [people] WHERE [Name] LIKE 'A%'");
            ((ISQLExecutable)access).ExecuteSQL(result, "SELECT TOP 1 * FROM [named]");
            Assert.Equal("Anna", result.Rows.Cast<DataRow>().Single()["Name"]);

            // The new view is found among the server's children under its own name.
            INode view = ModuleKit.Child(access, "named");
            XmlElement element = new XmlDocument().CreateElement("mapping");
            // Saving the view into a mapping element and loading it back must produce an IView
            // again, not a plain table.
            access.SaveDataTable(element, (IDataTable)view);
            Assert.IsAssignableFrom<IView>(access.LoadDataTable(element));
        }

        [Fact]
        public void DeleteAllRecordsEmptiesATableAndDropTableRemovesIt()
        {
            IServer access = NewAccessFile(Anna, Bert);
            INode people = ModuleKit.Child(access, "people");

            ((IDeletableDataTable)people).DeleteAllRecords();
            Assert.Empty(ModuleKit.Browse(people, new Filter()).Rows);
            ((IDropableDataTable)people).DropTable();
            // people was the file's only table, so no children remain once it is dropped.
            Assert.Empty(access.GetChilds(false));
        }

        [Fact]
        public void RefreshOfTheTablesFolderOfAnAccessFileListsANewTable()
        {
            IServer access = NewAccessFile(Anna);
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            using (WindowContext.Install(form))
            {
                var tree = new zenmeVel.Controls.Special.ServerBrowserTreeView();
                form.Controls.Add(tree);
                form.Show();
                // The tree fills after the server is set, so Pump below waits for the tables
                // folder instead of reading it at once.
                tree.Server = access;
                // A file server's folders stand at the top of the tree.
                Func<string[]> tables = () => tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Where(n => Equals(n.Tag, typeof(ITable)))
                    .SelectMany(n => n.Nodes.Cast<System.Windows.Forms.TreeNode>()).Select(n => n.Text).ToArray();
                Pump(() => tables().Length > 0);
                // The new table is made outside the tree. The tree lists only people until the
                // folder is refreshed.
                ModuleKit.Copy(new ExportCopyMode(), ModuleKit.Lds("more", Bert), new VirtualTable((ITableParent)access, "more"));

                System.Windows.Forms.TreeNode folder = tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Single(n => Equals(n.Tag, typeof(ITable)));
                // The first item of the folder's context menu is the one the test clicks to
                // refresh; the tree must then list both tables.
                folder.ContextMenuStrip.Items[0].PerformClick();
                Pump(() => tables().Length == 2);
                Assert.Equal(new[] { "more", "people" }, tables().OrderBy(t => t));
            }
        }

        private static void Pump(Func<bool> done)
        {
            // Polls done every 20 ms, letting the form process its messages in between. After 20
            // seconds the assert fails with "timed out".
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void AMissingAccessFileIsReportedByTheConnectionTest()
        {
            // The server is loaded straight from settings, not through the connection control, and
            // points at a file that was never written.
            IServer access = ModuleKit.Server("Access", "file", Path.Combine(ModuleKit.NewFolder(), "none.mdb"));

            // The connection window shows the module's own message.
            using (var window = new zenmeVel.Windows.ConnectionManagerWindow(access, false, false))
            {
                window.Show();
                ((System.Windows.Forms.Button)window.Controls.Find("testButton", true)[0]).PerformClick();
                // The first status strip item must name the missing file.
                Assert.Contains("none.mdb", ((System.Windows.Forms.StatusStrip)window.Controls.Find("statusStrip", true)[0]).Items[0].Text);
            }
        }
    }
}
