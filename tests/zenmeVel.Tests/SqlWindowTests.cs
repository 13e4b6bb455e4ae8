/*
 * Drives the SQL window and the quick export window through their real controls. Buttons and menu
 * items are clicked with PerformClick, controls are found by name, and a modal dialog opened by a
 * click is caught by a timer and handed to a callback. The data comes from a people table exported
 * into a new Access file, or from Local Data Store tables. Export runs are awaited by WaitUntil,
 * which pumps messages until the status control reports NotStarted again, before results are read
 * from the destination.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using zenmeVel.Controls.Special;
using zenmeVel.dbEngine.Configuration;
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
using zenmeVel.Properties;
using zenmeVel.Windows;
using zenmeVel.Windows.PopUps;
using CopyProcess = zenmeVel.dbEngine.CopyProcess.CopyProcess;

namespace zenmeVel.Tests
{
    /// <summary>
    /// The SQL window and the quick export window as the Viewer and the server tree open them, on an Access file
    /// made through its module.
    /// </summary>
    public class SqlWindowTests
    {
        private static IServer AccessWithPeople()
        {
            // The file starts empty; the export then creates people in it with three rows, and
            // only Anna has a birth date.
            string file = Path.Combine(ModuleKit.NewFolder(), "people.mdb");
            File.WriteAllBytes(file, new byte[0]);
            var control = ModuleManager().GetModule("Access").GetConnectionControl();
            control.SetServer(ModuleKit.Server("Access", "file", file));
            IServer access = control.GetServer();
            ModuleKit.Copy(new ExportCopyMode(), ModuleKit.Lds("people", new object[] { 1, "Anna", new DateTime(1990, 5, 1) },
                new object[] { 2, "Bert", DBNull.Value }, new object[] { 3, "Carl", DBNull.Value }), new VirtualTable((ITableParent)access, "people"));
            return access;
        }

        private static zenmeVel.dbEngine.ModuleManager ModuleManager()
        {
            return zenmeVel.dbEngine.ModuleManager.GetModuleManager();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too; Single fails when the name is missing or found twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static string Status(Form window)
        {
            // The first status item holds the message text.
            return Find<StatusStrip>(window, "statusStrip").Items[0].Text;
        }

        // Pumps the window's messages until the condition holds.
        private static void WaitUntil(Func<bool> done)
        {
            // Gives the condition 30 seconds. Each pass lets the window process queued messages
            // and then sleeps 20 ms, so a condition that never holds fails with "timed out"
            // instead of hanging.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // Clicks; a modal dialog the click opens is handed to the callback, then closed if still open.
        private static void Click(Action click, Action<Form> dialog = null)
        {
            // A Forms timer ticks on this thread's message loop, which a modal dialog keeps
            // running, so the tick can find the dialog while click() is still blocked inside
            // ShowDialog.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Looks for an open modal form every 100 ms; the timer stops at the first one it
                // finds, so the callback runs once.
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (modal == null) return;
                timer.Stop();
                dialog(modal);
                if (modal.Visible) modal.Close();
            };
            // Without a callback the timer never starts, so a click that opened a dialog would
            // block.
            if (dialog != null) timer.Start();
            click();
            // Disposing after click returns also stops a timer whose dialog never appeared.
            timer.Dispose();
        }

        // Runs the text through the SQL menu and gives the status line without its time.
        private static string Run(SQLWindow window, string sql, Action<Form> dialog = null)
        {
            window.setQuery(sql);
            Click(((ToolStripMenuItem)window.MainMenuStrip.Items["sQLToolStripMenuItem"]).DropDownItems["executeToolStripMenuItem"].PerformClick, dialog);
            // Drops a trailing ", N ms": "3 records selected, 0 records affected, 15 ms" becomes
            // the same text without the time.
            return Regex.Replace(Status(window), @", \d+ ms$", "");
        }

        private static CopyStatusReportControl Export(QuickExportWindow export, IServer destination, string name = null)
        {
            // Points the export at the destination server, optionally overrides the table name and
            // starts with Next; callers poll the returned status control.
            Find<ServerDatabaseSelectionControl>(export, "serverDatabaseSelectionControl").SetConnection(destination, null);
            if (name != null)
                Find<TextBox>(export, "tableNameBox").Text = name;
            Find<Button>(export, "nextButton").PerformClick();
            return Find<CopyStatusReportControl>(export, "copyStatusReportControl");
        }

        private static IServer Lds(string dataFile)
        {
            // A Local Data Store server on that file, built through ModuleKit.
            return ModuleKit.Server("Local Data Store", "file", dataFile);
        }

        [Fact]
        public void SelectAndUpdateShowTheirCountsAndAFailingStatementAnError()
        {
            IServer access = AccessWithPeople();
            using (SQLWindow window = new SQLWindow())
            {
                window.SQLExecutable = (ISQLExecutable)access;
                window.Show();
                // The title is the executable's text followed by " : SQL".
                Assert.Equal(access + " : SQL", window.Text);

                Assert.Equal("3 records selected, 0 records affected", Run(window, "SELECT * FROM [people] ORDER BY [Id]"));
                DataTable shown = Find<ViewerControl>(window, "viewerControl").GetCurrentDataTable();
                Assert.Equal(new object[] { "Anna", "Bert", "Carl" }, shown.Rows.Cast<DataRow>().Select(r => r["Name"]));
                // Bert and Carl have Id above 1, so two rows are affected.
                Assert.Equal("0 records selected, 2 records affected", Run(window, "UPDATE [people] SET [Name] = 'Bo' WHERE [Id] > 1"));

                Form box = null;
                string message = null;
                // A failing statement leaves the previous run's counts in the status and opens a
                // message box. The callback reads the box's text from its private msgbox_text
                // field, and the box's title must be the Information resource.
                Assert.Equal("0 records selected, 2 records affected", Run(window, "SELECT * FROM [nobody]", f =>
                {
                    box = f;
                    message = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                }));
                Assert.Equal(Resources.Information, box.Text);
                Assert.Contains("nobody", message);
            }
            DataTable names = ModuleKit.Browse(ModuleKit.Child(access, "people"), new Filter());
            // After the window is closed, browsing the table shows the update was written to the
            // file.
            Assert.Equal(new object[] { "Anna", "Bo", "Bo" }, names.Rows.Cast<DataRow>().Select(r => r["Name"]));
        }

        [Fact]
        public void SelectedResultCellsExportThroughAnInMemoryServerIntoANewLdsTable()
        {
            string store = Path.Combine(ModuleKit.NewFolder(), "store.lds");
            using (SQLWindow window = new SQLWindow())
            using (WindowContext.Install(window))
            {
                window.SQLExecutable = (ISQLExecutable)AccessWithPeople();
                window.Show();
                Run(window, "SELECT [Id], [Name] FROM [people] ORDER BY [Id]");
                DataGridView grid = Find<DataGridView>(window, "grid");
                // Column 1 is Name because Id comes first in the query, so rows 0 and 2 select
                // Anna and Carl.
                grid.ClearSelection();
                grid[1, 0].Selected = true;
                grid[1, 2].Selected = true;

                ((ToolStripDropDownButton)Find<ToolStrip>(window, "sqlToolStrip").Items["exportButton"]).DropDownItems["quickExportSelectedcellsToolStripMenuItem"].PerformClick();
                using (QuickExportWindow export = Application.OpenForms.OfType<QuickExportWindow>().Single())
                {
                    // The export's source is an in-memory Local Data Store server holding the
                    // selected cells.
                    Assert.IsAssignableFrom<LDSServer>(export.SourceServer);
                    CopyStatusReportControl status = Export(export, Lds(store), "names");
                    // NotStarted again means the run has finished.
                    WaitUntil(() => status.Started == CopyStatusReportControl.CopyStatus.NotStarted);
                }
            }
            DataTable names = ModuleKit.Browse(ModuleKit.Child(Lds(store), "names"), new Filter());
            // Only the names of the selected rows reach the new table.
            Assert.Equal(new object[] { "Anna", "Carl" }, names.Rows.Cast<DataRow>().Select(r => r["Name"]));
        }

        [Fact]
        public void AccessTableExportsToANewCsvFileAndTheSavedJobMakesItAgain()
        {
            IServer access = AccessWithPeople();
            string folder = ModuleKit.NewFolder();
            string file = Path.Combine(folder, "people.csv");
            string job = Path.Combine(folder, "people.dbp");
            // Opened directly on the Access server and its people table.
            using (QuickExportWindow export = new QuickExportWindow(access, (IReadableDataTable)ModuleKit.Child(access, "people")))
            using (WindowContext.Install(export))
            {
                export.Show();
                CopyStatusReportControl status = Export(export, ModuleKit.Server("CSV Data File", "file", folder));
                // The table name box was filled from the source table's name.
                Assert.Equal("people.csv", Find<TextBox>(export, "tableNameBox").Text);
                WaitUntil(() => status.Started == CopyStatusReportControl.CopyStatus.NotStarted);
                // The save dialog gets the job's path in its file name box.
                Click(Find<Button>(export, "saveButton").PerformClick, dialog =>
                {
                    // The dialog's controls are searched recursively, and the combo box with empty
                    // text is taken as the file name box.
                    List<Control> controls = All(dialog).ToList();
                    controls.OfType<ComboBox>().First(c => c.Text == "").Text = job;
                    controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                });
                // Start runs again after a finished run.
                Find<TextBox>(export, "tableNameBox").Text = "again.csv";
                // Next starts a second run, this time into again.csv.
                Find<Button>(export, "nextButton").PerformClick();
                WaitUntil(() => status.Started == CopyStatusReportControl.CopyStatus.NotStarted);
            }
            // Four lines: a header plus the three rows.
            Assert.Equal(4, File.ReadAllLines(Path.Combine(folder, "again.csv")).Length);
            Assert.Equal(4, File.ReadAllLines(file).Length);
            File.Delete(file);

            // The saved job loads as a CopyProfile and runs again without a logger, making the
            // deleted people.csv again from the Access table.
            CopyProfile profile = (CopyProfile)ProfileManager.Load(job).Profile;
            new CopyProcess(profile, null).StartProcess();
            // The header names the three columns, separated by semicolons.
            Assert.Equal(new[] { "Id", "Name", "Born" }, File.ReadAllLines(file)[0].Split(';'));
            Assert.Equal(4, File.ReadAllLines(file).Length);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Depth-first, each control before its children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }

        [Fact]
        public void StartIsRefusedForAnEmptyOrATakenTableName()
        {
            string store = Path.Combine(ModuleKit.NewFolder(), "store.lds");
            IServer destination = Lds(store);
            ((LDSServer)destination).AddTableToServer(new DataTable("taken"));
            ((IDisposable)destination).Dispose();
            IDataTable people = ModuleKit.Lds("people");
            using (QuickExportWindow export = new QuickExportWindow((IServer)((INode)people).ParentNode, (IReadableDataTable)people))
            {
                export.Show();
                // An empty name and then a name that already exists are each refused with their
                // own status message, and the run never starts.
                CopyStatusReportControl status = Export(export, Lds(store), "");
                Assert.Equal(Resources.ThetablenamecannotbeemptyP, Status(export));
                Export(export, Lds(store), "taken");
                Assert.Equal(Resources.PleasetypeinauniquetablefilenameP, Status(export));
                Assert.Equal(CopyStatusReportControl.CopyStatus.NotStarted, status.Started);
            }
        }

        [Fact]
        public void TheDetailOfAnImageCellShowsTheImageAndLeavesItsBytesAsTheyAre()
        {
            MemoryStream png = new MemoryStream();
            // The bytes of a blank 8 by 8 PNG.
            new Bitmap(8, 8).Save(png, ImageFormat.Png);
            DataTable pictures = new DataTable("pictures");
            pictures.Columns.Add("Id", typeof(int));
            pictures.Columns.Add("Picture", typeof(byte[]));
            pictures.Rows.Add(1, png.ToArray());
            IBrowseableDataTable table = (IBrowseableDataTable)((LDSServer)ModuleManager().GetLDSModule().GetNewServer()).AddTableToServer(pictures);
            using (Form form = new Form())
            {
                ViewerControl viewer = new ViewerControl { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                viewer.LoadTable(table, new Filter());
                // As the grid opens it for a clicked blob link.
                using (DetailDataPopUpWindow detail = new DetailDataPopUpWindow(Point.Empty, Find<DataGridView>(viewer, "grid")[1, 0], table))
                {
                    // The popup is built on the grid's Picture cell of the first row.
                    detail.Show();
                    // The picture box holds an image decoded from the cell.
                    Assert.NotNull(Find<PictureBox>(detail, "fieldDetailsPictureBox").Image);
                }
                // The bytes in the viewer's current data still equal the original PNG bytes after
                // the image was shown.
                Assert.Equal(png.ToArray(), viewer.GetCurrentDataTable().Rows[0]["Picture"]);
            }
        }
    }
}
