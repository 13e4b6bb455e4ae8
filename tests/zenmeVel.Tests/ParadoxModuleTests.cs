/*
 * Drives the Paradox module through its connection control on new folders from ModuleKit. In the
 * main test an export creates a table, SQL INSERTs fill it, the viewer pages through it and a copy
 * moves it into a Local Data Store. The other two tests check the control's completeness rule, and
 * that a not-yet-created destination table round-trips through SaveDataTable and LoadDataTable.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using Xunit;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;

namespace zenmeVel.Tests
{
    /// <summary>
    /// The Paradox module as ModuleManager loads it from build/modules, on a folder of tables.
    /// </summary>
    public class ParadoxModuleTests
    {
        private static IServer Folder(string folder)
        {
            // The server is set on the control and read back from it, so each test works with the
            // server as the control returns it.
            var control = ModuleManager.GetModuleManager().GetModule("Paradox").GetConnectionControl();
            control.SetServer(ModuleKit.Server("Paradox", "file", folder));
            return control.GetServer();
        }

        [Fact]
        public void ExportMakesATableThatListsPagesAndCopiesIntoLds()
        {
            IServer paradox = Folder(ModuleKit.NewFolder());
            // Paradox tables take no rows from the copy engine: the export makes the table, rows come by SQL.
            ModuleKit.Copy(new ExportCopyMode(), ModuleKit.Lds("people"), new VirtualTable((ITableParent)paradox, "people"));
            // Inserts ids 1 to 4 named P1 to P4.
            for (int i = 1; i <= 4; i++)
                ((ISQLExecutable)paradox).ExecuteSQL(new DataTable(), "INSERT INTO [people] ([Id], [Name]) VALUES (" + i + ", 'P" + i + "')");

            INode people = paradox.GetChilds(false).Single();
            Assert.Equal("people", people.ToString());
            // Sorted by Id ascending with Position 2, the browse returns the rows after the first
            // two, P3 and P4.
            DataTable page = ModuleKit.Browse(people, new Filter(2, true) { Position = 2, SortColumn = "Id", SortMode = Filter.SortingMode.Asc });
            Assert.Equal(new object[] { "P3", "P4" }, page.Rows.Cast<DataRow>().Select(r => r["Name"]));

            ITableParent lds = (ITableParent)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            CopyMode.CopyResults copied = ModuleKit.Copy(new CopyCopyMode(), (IDataTable)people, new VirtualTable(lds, "people"));
            // RowsChanged counts all four copied rows.
            Assert.Equal(4, copied.RowsChanged);
            Assert.Equal("P4", ((IDataTable)lds.GetChilds(false).Single()).GetSchemaTable().Rows[3]["Name"]);
        }

        [Fact]
        public void ConnectionControlRefusesAnEmptyFolderName()
        {
            var control = ModuleManager.GetModuleManager().GetModule("Paradox").GetConnectionControl();

            // A new control with no server set is incomplete until one with a file setting is
            // given.
            Assert.False(control.IsComplete());
            control.SetServer(ModuleKit.Server("Paradox", "file", ModuleKit.NewFolder()));
            Assert.True(control.IsComplete());
        }

        [Fact]
        public void AnExportDestinationIsSavedAndLoadedAgain()
        {
            IServer paradox = Folder(ModuleKit.NewFolder());
            XmlElement element = new XmlDocument().CreateElement("mapping");

            // The destination is not yet created; loading it back has to give a VirtualTable with
            // the same name.
            paradox.SaveDataTable(element, new VirtualTable((ITableParent)paradox, "new"));

            Assert.Equal("new", Assert.IsType<VirtualTable>(paradox.LoadDataTable(element)).ToString());
        }
    }
}
