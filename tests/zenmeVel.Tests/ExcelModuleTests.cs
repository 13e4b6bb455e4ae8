/*
 * Tests of the Excel Data File module as ModuleManager loads it. A folder server from the file
 * connection control is the target of an export that creates a workbook. The workbook server from
 * the connection control then shows its sheet, which is browsed, sorted, and copied and appended
 * into an LDS store. The other tests check how the control and table creation handle a folder that
 * does not exist.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Tests
{
    /// <summary>
    /// The Excel module as ModuleManager loads it from build/modules.
    /// </summary>
    public class ExcelModuleTests
    {
        private static IFileModule Excel()
        {
            // The module is looked up by its display name and used through IFileModule.
            return (IFileModule)ModuleManager.GetModuleManager().GetModule("Excel Data File");
        }

        // The file connection control gives the folder a new workbook goes into.
        private static IServer Folder(string folder)
        {
            var control = Excel().GetFileConnectionControl();
            control.SetServer(ModuleKit.Server("Excel Data File", "path", folder));
            return control.GetServer();
        }

        [Fact]
        public void LdsTableExportsIntoANewWorkbookWhoseSheetCopiesAndAppendsIntoLds()
        {
            string folder = ModuleKit.NewFolder();
            // Two rows; the null Born of Id 1 must come back as DBNull after passing through the
            // workbook.
            IDataTable grid = ModuleKit.Lds("sales", new object[] { 1, "Pen", DBNull.Value }, new object[] { 2, "Ink", new DateTime(2024, 1, 2) });
            // Exporting to "sales.xls" under the folder creates the workbook with a single sheet
            // named "sales".
            ModuleKit.Copy(new ExportCopyMode(), grid, new VirtualTable((ITableParent)Folder(folder), "sales.xls"));

            var control = Excel().GetConnectionControl();
            // With firstLineHeader set to True, the first row gives the column names, so Id and
            // Born can be used for sorting and lookup.
            control.SetServer(ModuleKit.Server("Excel Data File", "path", folder, "file", "sales.xls", "firstLineHeader", "True"));
            IServer workbook = control.GetServer();
            INode sheet = workbook.GetChilds(false).Single();
            Assert.Equal("sales", sheet.ToString());
            // Sorted descending by Id, row 0 is Id 2 with its date and row 1 is Id 1 with no Born.
            DataTable data = ModuleKit.Browse(sheet, new Filter { SortColumn = "Id", SortMode = Filter.SortingMode.Desc });
            Assert.Equal(new object[] { 2, "Ink", new DateTime(2024, 1, 2) }, data.Rows[0].ItemArray);
            Assert.Equal(DBNull.Value, data.Rows[1]["Born"]);

            ITableParent lds = (ITableParent)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            // The first copy creates a "sales" table in a new in-memory LDS server holding the two
            // rows. Transfer then adds the same two rows again, so RowsChanged is 2 and the table
            // ends with 4 rows.
            ModuleKit.Copy(new CopyCopyMode(), (IDataTable)sheet, new VirtualTable(lds, "sales"));
            INode copy = lds.GetChilds(false).Single();
            CopyMode.CopyResults appended = ModuleKit.Copy(CopyCopyMode.GetTransferCopyMode(), (IDataTable)sheet, (IDataTable)copy);
            Assert.Equal(2, appended.RowsChanged);
            Assert.Equal(4, ((IDataTable)copy).GetSchemaTable().Rows.Count);
        }

        [Fact]
        public void FileConnectionControlRefusesAFolderThatDoesNotExist()
        {
            string folder = ModuleKit.NewFolder();
            var control = Excel().GetFileConnectionControl();

            // A path that does not exist leaves the control incomplete. The existing folder then
            // completes it.
            control.SetServer(ModuleKit.Server("Excel Data File", "path", Path.Combine(folder, "missing")));
            Assert.False(control.IsComplete());
            control.SetServer(ModuleKit.Server("Excel Data File", "path", folder));
            Assert.True(control.IsComplete());
        }

        [Fact]
        public void ANewWorkbookInAMissingFolderReportsItsOwnCause()
        {
            ITableParent folder = (ITableParent)ModuleKit.Server("Excel Data File", "path", Path.Combine(ModuleKit.NewFolder(), "missing"));

            // Creating a workbook in a missing folder fails, and the error does not claim that the
            // file already exists.
            Exception error = Assert.ThrowsAny<Exception>(() => folder.CreateTable(new DataTable("new.xls")));
            Assert.DoesNotContain("already exist", error.Message);
        }
    }
}
