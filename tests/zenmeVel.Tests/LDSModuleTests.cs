/*
 * Tests of the Local Data Store module on XML data files. A missing data file is created and can
 * be shared by a second store. The connection control accepts a store and reports the file name as
 * the bookmark name. Edits made in the Viewer grid are saved and seen by a new store on the same
 * file. Stores and files come from DbEngineTests.NewStore and DbEngineTests.TempFile.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using zenmeVel.Controls.Special;
using zenmeVel.dbEngine;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;

namespace zenmeVel.Tests
{
    public class LDSModuleTests
    {
        [Fact]
        public void AMissingDataFileIsCreatedSoThatASecondServerCanReadIt()
        {
            string file = DbEngineTests.TempFile("new.xml");
            LDSServer first = DbEngineTests.NewStore(file);
            // The file does not exist yet, so the first store is empty. Its connection test still
            // succeeds, and a second store can then open the same file.
            Assert.Empty(first.GetChilds(false));
            Assert.True(first.TestConnection());
            using (LDSServer second = DbEngineTests.NewStore(file))
                Assert.Empty(second.GetChilds(false));

            DataTable table = new DataTable("notes");
            table.Columns.Add("Text", typeof(string));
            table.Rows.Add("kept");
            first.AddTableToServer(table);
            // After Dispose, a new store on the same file finds the added table.
            first.Dispose();
            Assert.Equal("notes", DbEngineTests.NewStore(file).GetChilds(false).Single().ToString());
        }

        [Fact]
        public void ConnectionControlPicksTheDataFile()
        {
            ConnectionControl control = ModuleManager.GetModuleManager().GetLDSModule().GetConnectionControl();
            List<string> names = new List<string>();
            control.BookmarkNameChanged += (s, e) => names.Add(e.Name);
            // The control is incomplete until it is given a server.
            Assert.False(control.IsComplete());

            string file = DbEngineTests.TempFile("store.xml");
            control.SetServer(DbEngineTests.NewStore(file));
            Assert.True(control.IsComplete());
            // A different store on the same file counts as equal to the server the control
            // returns.
            Assert.Equal(DbEngineTests.NewStore(file), control.GetServer());
            // The last bookmark name raised is the data file's name without its folder.
            Assert.Equal(Path.GetFileName(file), names.Last());
        }

        [Fact]
        public void CellsEditedAndARowAddedInTheViewerAreSavedToTheDataFile()
        {
            string file = DbEngineTests.TempFile("shop.xml");
            DataTable fruit = new DataTable("fruit");
            fruit.Columns.Add("id", typeof(int));
            fruit.Columns.Add("name", typeof(string));
            fruit.PrimaryKey = new[] { fruit.Columns[0] };
            fruit.Rows.Add(1, "Apple");
            fruit.Rows.Add(2, "Banana");
            // The first store writes both rows, and the using block disposes it before the viewer
            // opens the file again.
            using (LDSServer store = DbEngineTests.NewStore(file))
                store.AddTableToServer(fruit);

            using (LDSServer store = DbEngineTests.NewStore(file))
            using (Form form = new Form())
            {
                ViewerControl viewer = new ViewerControl { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                // The viewer's grid is placed in a shown form before clicks and keys are sent to
                // it.
                form.Show();
                viewer.LoadTable((IBrowseableDataTable)store.GetChilds(false)[0], new Filter());
                DataGridView grid = (DataGridView)viewer.Controls.Find("grid", true)[0];
                // Click takes a column and then a row. The name in row 0 becomes Apricot, the new
                // row gets Id 3 and Cherry, and the name in row 1 becomes Blueberry.
                ViewerTests.Click(grid, 1, 0);
                ViewerTests.Type(grid, "Apricot\t");
                ViewerTests.Click(grid, 0, grid.NewRowIndex);
                ViewerTests.Type(grid, "3\tCherry");
                ViewerTests.Click(grid, 1, 1);
                ViewerTests.Type(grid, "Blueberry\t");
                // After saving, a third store on the file reads the names in row order.
                viewer.SaveChanges();
            }
            using (LDSServer store = DbEngineTests.NewStore(file))
                Assert.Equal(new object[] { "Apricot", "Blueberry", "Cherry" }, ((IDataTable)store.GetChilds(false)[0]).GetSchemaTable().Rows.Cast<DataRow>().Select(r => r["name"]));
        }
    }
}
