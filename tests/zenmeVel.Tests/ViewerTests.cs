using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using zenmeVel.Controls.Special;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.Windows;
using zenmeVel.Windows.PopUps;
using Commands = zenmeVel.Viewer.ApplicationCommands;
using ViewerWindow = zenmeVel.Viewer.Viewer;

namespace zenmeVel.Tests
{
    /// <summary>
    /// Viewer.exe as a user meets it: started by its Main with a bookmark on the command line, on a SQL Server
    /// stand-in folder whose tables the module made. One Viewer runs for all tests (its commands are static).
    /// </summary>
    public class ViewerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
        public readonly IServer Server;
        public readonly INode Shop;
        public ViewerWindow Viewer;
        public bool SaveEnabledBeforeLoad = true;
        public Exception CtrlSBeforeLoad;
        public object[] LoadedIds;
        private readonly Thread ui;
        private Exception failure;

        public ViewerFixture()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, "shop.sqlite"), new byte[0]);
            Server = Connect(Folder, "shop");
            Shop = Server.GetChilds(false).Single(c => c.ToString() == "shop");
            MakeTable("people", Enumerable.Range(1, 120).Select(i => string.Format("({0}, 'P{0:000}', {1})", i, 20 + i % 50)));
            MakeTable("staff", new[] { "(1, 'Ann', 30)", "(2, 'Bob', 40)", "(3, 'Cid', 50)" });
            string bookmark = BookmarkManager.SaveWithCompletePath(Path.Combine(Folder, "people.dbb"),
                new StoredBookmark("people", Server, (ModuleInterface.Interfaces.DataObject.IDataTable)Table("dbo.people")));

            // The module's answers are posted to the Viewer's thread through the Viewer itself.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            ui = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new ViewerContext(this));
                try { typeof(ViewerWindow).Assembly.EntryPoint.Invoke(null, new object[] { new[] { bookmark, "-silent_eval" } }); }
                catch (Exception e) { failure = e; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Stopwatch watch = Stopwatch.StartNew();
            while (failure == null && watch.ElapsedMilliseconds < 30000
                && (Viewer == null || !(bool)Viewer.Invoke((Func<bool>)(() => ((TabControl)Viewer.Controls.Find("tableTabControl", true)[0]).SelectedTab.Text == "dbo.people"))))
                Thread.Sleep(100);
            Assert.True(failure == null, Convert.ToString(failure));
            LoadedIds = (object[])Viewer.Invoke((Func<object[]>)(() => Viewer.Controls.Find("grid", true).Cast<DataGridView>().Single(g => g.Visible)
                .Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value).ToArray()));
        }

        public static IServer Connect(string folder, string database)
        {
            IServer server = ModuleManager.GetModuleManager().GetModule("SQL Server").GetNewServer();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<server><host/><database/><useWindowsAuth/></server>");
            doc.DocumentElement["host"].InnerText = folder;
            doc.DocumentElement["database"].InnerText = database;
            server.LoadXML(doc.DocumentElement);
            return server;
        }

        private void MakeTable(string name, IEnumerable<string> rows)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("Id", typeof(int)).AllowDBNull = false;
            t.Columns.Add("Name", typeof(string)).MaxLength = 40;
            t.Columns.Add("Age", typeof(int));
            t.PrimaryKey = new[] { t.Columns["Id"] };
            ((ITableParent)Shop).CreateTable(t);
            Sql("INSERT INTO " + name + " VALUES " + string.Join(", ", rows));
        }

        public DataTable Sql(string sql)
        {
            DataTable result = new DataTable();
            ((ISQLExecutable)Shop).ExecuteSQL(result, sql);
            return result;
        }

        public INode Table(string name)
        {
            return Shop.GetChilds(false).Single(c => c.ToString() == name);
        }

        public void Dispose()
        {
            if (Viewer != null)
                Viewer.BeginInvoke((Action)Viewer.Close);
            ui.Join(20000);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            Type app = typeof(ViewerWindow).Assembly.GetType("zenmeVel.Viewer.App");
            Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
                app.GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
            AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler),
                app.GetMethod("CurrentDomain_UnhandledException", BindingFlags.NonPublic | BindingFlags.Static));
        }

        /// <summary>
        /// Posts through the Viewer. Before the first answer (no table is loaded yet) it notes the state of
        /// the commands and presses Ctrl+S.
        /// </summary>
        private class ViewerContext : SynchronizationContext
        {
            private readonly ViewerFixture fixture;

            public ViewerContext(ViewerFixture fixture)
            {
                this.fixture = fixture;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                if (fixture.Viewer == null)
                {
                    ViewerWindow viewer = Application.OpenForms.OfType<ViewerWindow>().Single();
                    viewer.BeginInvoke((Action)(() =>
                    {
                        fixture.SaveEnabledBeforeLoad = Commands.SaveChanges.Enabled;
                        try
                        {
                            typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                                .Invoke(viewer, new object[] { new Message(), Keys.Control | Keys.S });
                        }
                        catch (Exception e) { fixture.CtrlSBeforeLoad = e; }
                    }));
                    fixture.Viewer = viewer;
                }
                fixture.Viewer.BeginInvoke(d, state);
            }
        }
    }

    public class ViewerTests : IClassFixture<ViewerFixture>
    {
        private readonly ViewerFixture f;
        private readonly ViewerWindow viewer;

        public ViewerTests(ViewerFixture fixture)
        {
            f = fixture;
            viewer = fixture.Viewer;
        }

        private T Ui<T>(Func<T> get)
        {
            return (T)viewer.Invoke(get);
        }

        private void Ui(Action action)
        {
            viewer.Invoke(action);
        }

        private static string Text(string name)
        {
            return new ResourceManager("zenmeVel.Viewer.Properties.Resources", typeof(ViewerWindow).Assembly).GetString(name);
        }

        private T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        private static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        private TabControl Tabs
        {
            get { return Find<TabControl>(viewer, "tableTabControl"); }
        }

        private ViewerControl Active
        {
            get { return (ViewerControl)Tabs.SelectedTab.Controls["viewerControl"]; }
        }

        private DataGridView Grid
        {
            get { return Find<DataGridView>(Active, "grid"); }
        }

        private string Box(string name)
        {
            return Ui(() => viewer.Controls.Find(name, true)[0].Text);
        }

        private object[] Column(string column)
        {
            return Ui(() => Active.GetCurrentDataTable().Rows.Cast<DataRow>().Select(r => r[column]).ToArray());
        }

        private TreeNode Node(string name)
        {
            ServerBrowserTreeView tree = Find<ServerBrowserTreeView>(viewer, "serverBrowserTreeView");
            Func<TreeNodeCollection, TreeNode> search = null;
            search = nodes => nodes.Cast<TreeNode>().Select(n => n.Text == name ? n : search(n.Nodes)).FirstOrDefault(n => n != null);
            return search(tree.Nodes);
        }

        /// <summary>Loads the tables of the database node when a new connection left them unloaded.</summary>
        private void Browse()
        {
            WaitUntil(() => Ui(() => Node("shop") != null));
            Ui(() =>
            {
                if (Node("dbo.staff") == null)
                    MenuItem(Node("shop").ContextMenuStrip, Properties.Resources.Refresh).PerformClick();
            });
            WaitUntil(() => Ui(() => Node("shop") != null && Node("dbo.staff") != null));
        }

        /// <summary>Selects the first tab and the table in the tree, which loads it there.</summary>
        private void Show(string table)
        {
            Browse();
            Ui(() =>
            {
                Tabs.SelectedIndex = 0;
                TreeView tree = Find<TreeView>(viewer, "serverBrowserTreeView");
                tree.SelectedNode = Node(table).Parent;
                tree.SelectedNode = Node(table);
            });
            Assert.Equal(table, Ui(() => Tabs.SelectedTab.Text));
        }

        private void Run(Elegant.Ui.Command command)
        {
            Ui(command.Execute);
        }

        private ToolStripItem MenuItem(ContextMenuStrip menu, string text)
        {
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        /// <summary>Starts an action that opens a modal window and returns the window.</summary>
        private T Modal<T>(Action open, Func<T, bool> match = null) where T : Form
        {
            viewer.BeginInvoke(open);
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 20000)
            {
                T form = Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(w => w.Visible && (match == null || match(w))));
                if (form != null)
                    return form;
                Thread.Sleep(100);
            }
            throw new TimeoutException(typeof(T).Name);
        }

        private static void WaitUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out");
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void TheBookmarkOnTheCommandLineOpensItsTableAndTheCommandsWaitForIt()
        {
            Assert.False(f.SaveEnabledBeforeLoad);
            Assert.Null(f.CtrlSBeforeLoad);
            Assert.Equal(f.Server + " : " + Text("Viewer"), Ui(() => viewer.Text));
            Assert.Equal("dbo.people", Ui(() => Tabs.SelectedTab.Text));
            Assert.Equal("120", Box("recordsBox"));
            Assert.Equal(Enumerable.Range(1, 50).Cast<object>(), f.LoadedIds);
            Assert.True(Commands.SaveChanges.Enabled);
        }

        [Fact]
        public void PagesGoForwardToTheLastBackAndToTheFirstWithTheLimitOnAndAllRowsWithItOff()
        {
            Show("dbo.people");
            Run(Commands.MoveFwd);
            Assert.Equal(51, Column("Id")[0]);
            Assert.Equal("50", Box("positionBox"));
            Run(Commands.MoveToLast);
            Assert.Equal(Enumerable.Range(71, 50).Cast<object>(), Column("Id"));
            Run(Commands.MoveBwd);
            Assert.Equal(21, Column("Id")[0]);
            Run(Commands.MoveToFirst);
            Assert.Equal(1, Column("Id")[0]);

            Ui(() => Find<CheckBox>(viewer, "limitBox").Checked = false);
            Assert.False(Commands.MoveFwd.Enabled);
            Run(Commands.Reload);
            Assert.Equal(120, Column("Id").Length);
            Ui(() => Find<CheckBox>(viewer, "limitBox").Checked = true);
            Run(Commands.Reload);
            Assert.Equal(50, Column("Id").Length);
        }

        [Fact]
        public void AViewFilterAndASortOnAColumnHeaderReloadTheRows()
        {
            Show("dbo.people");
            Ui(() =>
            {
                Find<Elegant.Ui.ToggleButton>(Active, "filterToogleButton").PerformClick();
                Find<ComboBox>(Active, "sourceFilterBox").SelectedItem = "Age";
                Find<ComboBox>(Active, "operatorBox").SelectedItem = ">";
                Find<TextBox>(Active, "operandTextBox").Text = "65";
                Find<Button>(Active, "addFilterBtn").PerformClick();
                Find<Button>(Active, "runFilterBtn").PerformClick();
            });
            Assert.Equal(new object[] { 46, 47, 48, 49, 96, 97, 98, 99 }, Column("Id"));

            MethodInfo headerClick = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 2; i++)
                Ui(() => headerClick.Invoke(Grid, new object[] { new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) }));
            Assert.Equal(new object[] { "P099", "P098", "P097", "P096", "P049", "P048", "P047", "P046" }, Column("Name"));
            Assert.Equal(SortOrder.Descending, Ui(() => Grid.Columns[1].HeaderCell.SortGlyphDirection));

            Ui(() =>
            {
                Find<TreeView>(Active, "filterListTree").Nodes.Clear();
                Find<Elegant.Ui.ToggleButton>(Active, "filterToogleButton").PerformClick();
            });
        }

        /// <summary>
        /// Hands a window message to a control as the message loop does: dialog keys such as Tab to its
        /// preprocessing first, then the message to the control.
        /// </summary>
        internal static void Send(Control control, int msg, int wParam, int lParam)
        {
            Message m = Message.Create(control.Handle, msg, (IntPtr)wParam, (IntPtr)lParam);
            if (control.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed)
                control.WindowTarget.OnMessage(ref m);
        }

        /// <summary>Presses and releases a mouse button in the middle of a cell (or row header, column -1).</summary>
        internal static void Click(DataGridView grid, int column, int row, bool right = false)
        {
            System.Drawing.Rectangle r = column < 0 ? grid.GetRowDisplayRectangle(row, false) : grid.GetCellDisplayRectangle(column, row, false);
            int point = (r.Y + r.Height / 2) << 16 | (column < 0 ? grid.RowHeadersWidth / 2 : r.X + r.Width / 2);
            Send(grid, right ? 0x204 : 0x201, right ? 2 : 1, point);
            Send(grid, right ? 0x205 : 0x202, 0, point);
        }

        /// <summary>Types keys into the grid, or into its cell editor while one is open; '\t' is Tab.</summary>
        internal static void Type(DataGridView grid, string keys)
        {
            foreach (char c in keys)
            {
                Send(grid.EditingControl ?? grid, 0x100, c == '\t' ? (int)Keys.Tab : char.ToUpperInvariant(c), 0);
                if (c != '\t')
                    Send(grid.EditingControl ?? grid, 0x102, c, 0);
            }
        }

        /// <summary>Right-clicks a cell and returns the strip that the viewer shows there.</summary>
        private ContextMenuStrip CellMenu(DataGridView grid, int column, int row)
        {
            ContextMenuStrip shown = null;
            DataGridViewCellContextMenuStripNeededEventHandler seen = (s, e) => shown = e.ContextMenuStrip;
            grid.CellContextMenuStripNeeded += seen;
            Click(grid, column, row, true);
            grid.CellContextMenuStripNeeded -= seen;
            Assert.True(shown.Visible);
            shown.Close();
            return shown;
        }

        [Fact]
        public void AnEditRowsTypedIntoTheNewRowAndARowDeletedFromTheCellMenuAreSaved()
        {
            Show("dbo.staff");
            Ui(() =>
            {
                DataGridView grid = Grid;
                Click(grid, 1, 0);
                Type(grid, "Anna\t");
                Click(grid, 0, grid.NewRowIndex);
                Type(grid, "4\tDan\t61\t5\tEve\t62");
                Click(grid, 1, 1);
                MenuItem(CellMenu(grid, 1, 1), Properties.Resources.DeleteS).PerformClick();
            });
            Assert.Equal("dbo.staff *", Ui(() => Tabs.SelectedTab.Text));
            Run(Commands.SaveChanges);
            Run(Commands.Reload);
            Assert.Equal(new object[] { "Anna", "Cid", "Dan", "Eve" }, Column("Name"));
            Assert.Equal(new object[] { 1, 3, 4, 5 }, f.Sql("SELECT Id FROM staff ORDER BY Id").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void SetNullOnTheCellOfTheCurrentRowIsWrittenBySave()
        {
            Show("dbo.people");
            Ui(() =>
            {
                Click(Grid, 1, 0);
                MenuItem(CellMenu(Grid, 1, 0), Properties.Resources.SetNULL).PerformClick();
            });
            Run(Commands.SaveChanges);
            Assert.Equal(DBNull.Value, f.Sql("SELECT Name FROM people WHERE Id = 1").Rows[0][0]);
            f.Sql("UPDATE people SET Name = 'P001' WHERE Id = 1");
            Run(Commands.Reload);
        }

        [Fact]
        public void ARowLeftWithoutItsKeyIsRefusedWithAMessageAndTheNewRowTakesTheNextOne()
        {
            Show("dbo.staff");
            Ui(() =>
            {
                DataGridView grid = Grid;
                int rows = grid.Rows.Count;
                Click(grid, 1, grid.NewRowIndex);
                Type(grid, "Zed");
                Click(grid, 1, 0);
                Assert.Equal(rows, grid.Rows.Count);
                Assert.Null(Active.GetCurrentDataTable().GetChanges());
                Assert.Contains("Id", Field<string>(Find<Control>(Active, "gridErrorDisplayControl"), "text"));
                Click(grid, 0, grid.NewRowIndex);
                Type(grid, "9\t");
                Click(grid, 1, 0);
                Assert.Equal(9, Active.GetCurrentDataTable().GetChanges().Rows[0]["Id"]);
                Active.GetCurrentDataTable().RejectChanges();
            });
        }

        [Fact]
        public void ATableThatTakesNoEditsIgnoresKeysAndHasNoNewRow()
        {
            IServer paradox = ModuleKit.Server("Paradox", "file", ModuleKit.NewFolder());
            ((ISQLExecutable)paradox).ExecuteSQL(new DataTable(), "CREATE TABLE [items] ([Id] INTEGER, [Name] VARCHAR(20))");
            ((ISQLExecutable)paradox).ExecuteSQL(new DataTable(), "INSERT INTO [items] ([Id], [Name]) VALUES (1, 'pen')");
            Ui(() =>
            {
                using (Form form = new Form())
                {
                    ViewerControl control = new ViewerControl();
                    form.Controls.Add(control);
                    form.Show();
                    control.LoadTable((ModuleInterface.Interfaces.DataObject.Viewer.IBrowseableDataTable)paradox.GetChilds(false).Single(), new ModuleInterface.Classes.Support.Filter());
                    DataGridView grid = Find<DataGridView>(control, "grid");
                    Click(grid, 1, 0);
                    Type(grid, "ink\t");
                    Assert.Equal("pen", control.GetCurrentDataTable().Rows[0]["Name"]);
                    Assert.Equal(1, grid.Rows.Count);
                }
            });
        }

        [Fact]
        public void SelectAllAndCopyPutTheRowsOnTheClipboardAndPasteWritesThemIntoTheSelectedCell()
        {
            Show("dbo.people");
            Run(Commands.SelectAll);
            Assert.Equal(Ui(() => Grid.Rows.Count * 3), Ui(() => Grid.SelectedCells.Count));
            Run(Commands.Copy);
            string copied = Ui(() => Clipboard.GetText());
            Assert.StartsWith("1\tP001\t21", copied);
            Assert.Equal(50, copied.Trim().Split('\n').Length);

            Ui(() =>
            {
                Grid.ClearSelection();
                Grid[1, 2].Selected = true;
                Clipboard.SetText("Zed\t99");
                Commands.Paste.Execute();
            });
            Assert.Equal(new object[] { 3, "Zed", 99 }, Ui(() => Active.GetCurrentDataTable().Rows[2].ItemArray));
            Ui(() => Active.GetCurrentDataTable().RejectChanges());
        }

        [Fact]
        public void ANonNumericPositionIsRefusedByTheViewersOwnCheck()
        {
            Show("dbo.people");
            Run(Commands.MoveFwd);
            Ui(() => Find<Elegant.Ui.TextBox>(viewer, "positionBox").Text = "ten");
            Form message = Modal<Form>(() => Commands.Reload.Execute(), w => w.Text == Text("LimitPosition"));
            Assert.Equal(Text("ThenumericvalueofthelimitorthepositionisnotvalidP"), Field<string>(message, "msgbox_text"));
            Ui(message.Close);
            Assert.Equal(51, Column("Id")[0]);
        }

        [Fact]
        public void TheTreeOpensTablesInTheTabAndInNewTabsAndEachTabKeepsItsTableAndPage()
        {
            Show("dbo.people");
            Assert.Equal(new[] { "Tables", "Views" }, Ui(() => Node("shop").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            Run(Commands.MoveFwd);
            Ui(() => MenuItem(Node("dbo.staff").ContextMenuStrip, Properties.Resources.OpenInNewTab).PerformClick());
            Assert.Equal("dbo.staff", Ui(() => Tabs.SelectedTab.Text));
            Assert.Equal(f.Sql("SELECT COUNT(*) FROM staff").Rows[0][0].ToString(), Box("recordsBox"));
            Assert.Equal("0", Box("positionBox"));

            Ui(() => Tabs.SelectedIndex = 0);
            Assert.Equal("120", Box("recordsBox"));
            Assert.Equal("50", Box("positionBox"));
            Run(Commands.MoveFwd);
            Assert.Equal(101, Column("Id")[0]);
            Assert.Equal("dbo.people", Ui(() => Tabs.SelectedTab.Text));
        }

        [Fact]
        public void TheFieldWindowListsTheFieldsOfTheTable()
        {
            TableDetailWindow window = Modal<TableDetailWindow>(() => MenuItem(Node("dbo.people").ContextMenuStrip, Properties.Resources.FieldsPPP).PerformClick());
            DataTable fields = Ui(() => (DataTable)Find<DataGridView>(window, "fieldGrid").DataSource);
            Ui(window.Close);
            Assert.Equal(new object[] { "Id", "Name", "Age" }, fields.Rows.Cast<DataRow>().Select(r => r["Field"]));
            Assert.Equal(new object[] { true, false, false }, fields.Rows.Cast<DataRow>().Select(r => r["Primary key"]));
            Assert.Equal("Int32", fields.Rows[0]["Type"]);
        }

        [Fact]
        public void TheCellDetailWindowShowsTheCellOfTheEditEntry()
        {
            Show("dbo.people");
            DetailDataPopUpWindow detail = Modal<DetailDataPopUpWindow>(() => MenuItem(CellMenu(Grid, 1, 4), Properties.Resources.Edit).PerformClick());
            Assert.Equal("P005", Ui(() => Find<TextBox>(detail, "fieldDetailsTextBox").Text));
            Ui(detail.Close);

            // Text typed for the number in Age is not written into its cell.
            DetailDataPopUpWindow age = Modal<DetailDataPopUpWindow>(() => MenuItem(CellMenu(Grid, 2, 4), Properties.Resources.Edit).PerformClick());
            Ui(() => Find<TextBox>(age, "fieldDetailsTextBox").Text = "25x");
            Assert.Equal(25, Ui(() => Grid.Rows[4].Cells[2].Value));
            Ui(age.Close);
        }

        [Fact]
        public void TheCellDetailWindowOpensOnTheEmptyBlobCellOfTheNewRow()
        {
            Ui(() =>
            {
                DataTable files = new DataTable();
                files.Columns.Add("Data", typeof(byte[]));
                using (Form form = new Form())
                {
                    DataGridView grid = new DataGridView { AutoGenerateColumns = false };
                    grid.Columns.Add(new DataGridViewLinkColumn { DataPropertyName = "Data" });
                    form.Controls.Add(grid);
                    grid.DataSource = files;
                    form.Show();
                    using (DetailDataPopUpWindow detail = new DetailDataPopUpWindow(System.Drawing.Point.Empty, grid.Rows[0].Cells[0],
                        (ModuleInterface.Interfaces.DataObject.Viewer.IBrowseableDataTable)f.Table("dbo.staff")))
                        Assert.Equal("", Find<TextBox>(detail, "fieldDetailsTextBox").Text);
                }
            });
        }

        private IModule SqlServer
        {
            get { return ModuleManager.GetModuleManager().GetModule("SQL Server"); }
        }

        /// <summary>Enters the folder and database in the connection window, names the bookmark and presses OK.</summary>
        private void Connect(ConnectionManagerWindow window, string bookmarkName)
        {
            Ui(() =>
            {
                Find<TextBox>(window, "hostTextBox").Text = f.Folder;
                Find<ComboBox>(window, "databaseComboBox").Text = "shop";
                Field<CheckBox>(window, "bookmarkBox").Checked = bookmarkName != null;
                Field<TextBox>(window, "bookmarkNameBox").Text = bookmarkName ?? "";
                Field<Button>(window, "okButton").PerformClick();
            });
        }

        [Fact]
        public void ANewConnectionOfAModuleShowsItsServer()
        {
            Ui(() => Find<TreeView>(viewer, "serverBrowserTreeView").Nodes.Clear());
            Elegant.Ui.PopupMenu modules = Field<Elegant.Ui.PopupMenu>(viewer, "moduleApplicationMenuRightPanePopupMenu");
            Control button = Ui(() => modules.Items.Single(c => c.Tag == SqlServer));
            Connect(Modal<ConnectionManagerWindow>(() => ((Elegant.Ui.Button)button).PerformClick()), null);
            Browse();
            Assert.Equal(new[] { "shop" }, Ui(() => Find<TreeView>(viewer, "serverBrowserTreeView").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
        }

        [Fact]
        public void BookmarksAreSavedFromTheTableMadeEditedAndDeletedInTheMenu()
        {
            string name = "people " + Guid.NewGuid().ToString("N");
            Show("dbo.people");
            InputBox input = Modal<InputBox>(() => Commands.SaveAsBookmark.Execute());
            Ui(() =>
            {
                input.Controls.OfType<TextBox>().Single().Text = name;
                input.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
            WaitUntil(() => BookmarkManager.GetRoot().GetBookmarkEnumerator().Any(b => b.Name == name));
            StoredBookmark saved = BookmarkManager.GetRoot().GetBookmarkEnumerator().Single(b => b.Name == name);
            Assert.Equal("dbo.people", saved.Table.ToString());

            // New, edit and delete: the module's drop-down in the application menu holds its bookmarks.
            Func<Elegant.Ui.PopupMenu> menu = () => ((Elegant.Ui.DropDown)Field<Elegant.Ui.ApplicationMenu>(viewer, "applicationMenu").Items
                .Single(c => c.Tag == SqlServer)).Popup;
            Func<string, Elegant.Ui.Button> entry = text => Ui(() => menu().Items.OfType<Elegant.Ui.Button>().FirstOrDefault(b => b.Text == text));
            Connect(Modal<ConnectionManagerWindow>(() => entry(Text("MenuNewBookmark")).PerformClick()), name + " new");
            WaitUntil(() => entry(name + " new") != null);

            Elegant.Ui.PopupMenu context = Ui(() => entry(name + " new").ContextPopupMenu);
            ConnectionManagerWindow edit = Modal<ConnectionManagerWindow>(() => ((Elegant.Ui.Button)context.Items[0]).PerformClick());
            Assert.Equal(name + " new", Ui(() => Field<TextBox>(edit, "bookmarkNameBox").Text));
            Connect(edit, name + " edited");
            WaitUntil(() => entry(name + " edited") != null && entry(name + " new") == null);

            context = Ui(() => entry(name + " edited").ContextPopupMenu);
            Ui(() => ((Elegant.Ui.Button)context.Items[1]).PerformClick());
            BookmarkManager.GetRoot().DeleteBookmark(name);
            WaitUntil(() => entry(name + " edited") == null);
            Assert.DoesNotContain(BookmarkManager.GetRoot().GetBookmarkEnumerator(), b => b.Name.StartsWith(name));
        }
    }
}
