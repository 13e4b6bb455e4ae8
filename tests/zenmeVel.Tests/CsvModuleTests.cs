/*
 * Tests the CSV module that ModuleManager loads, using semicolon-delimited files in fresh temp
 * folders. NewFolder writes people.csv with quoted fields and an empty field, plus a non-CSV file.
 * CsvServer opens a single file as a dropped file does, or a folder through saved connection XML.
 * Browse reads a table's rows through its browse interface, and Copy runs a one-table CopyProcess
 * and returns the results that TableMappingCompleted reported during StartProcess. The tests cover
 * listing, parsing, copying into a local data store, export to a new CSV file, short rows and the
 * connection control.
 */
using System;
using System.Collections.ObjectModel;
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
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using CopyProcess = zenmeVel.dbEngine.CopyProcess.CopyProcess;

namespace zenmeVel.Tests
{
    /// <summary>
    /// The CSV module as ModuleManager loads it from build/modules.
    /// </summary>
    public class CsvModuleTests
    {
        // A header line, a quoted field holding the delimiter and an empty field.
        private const string People = "Name;City;Note\r\n\"Smith; John\";Berlin;\r\nDoe;\"Say \"\"hi\"\"\";friend\r\n";

        private static string NewFolder()
        {
            // The Guid in "N" format gives each test its own empty folder.
            string folder = Path.Combine(Path.GetTempPath(), "csvtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "people.csv"), People);
            // A file without the .csv extension, which listings are expected to leave out.
            File.WriteAllText(Path.Combine(folder, "notes.md"), "not a table");
            return folder;
        }

        private static IModule CsvModule()
        {
            return ModuleManager.GetModuleManager().GetModule("CSV Data File");
        }

        // A file as a dropped file opens it, a folder as a saved connection loads it.
        private static FileServer CsvServer(string path)
        {
            // An existing file is opened directly; any other path is taken as a folder and loaded
            // from connection XML with that path in its file element.
            FileServer server = (FileServer)CsvModule().GetNewServer();
            if (File.Exists(path))
            {
                server.InitServerFromFilePath(path);
                return server;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<server><file/></server>");
            doc.DocumentElement.FirstChild.InnerText = path;
            server.LoadXML(doc.DocumentElement);
            return server;
        }

        private static DataTable Browse(INode table)
        {
            // The schema table is filled with all rows through a default Filter.
            DataTable data = ((IBrowseableDataTable)table).GetSchemaTable();
            ((IBrowseableDataTable)table).FillSchemaTableWithData(data, new Filter());
            return data;
        }

        private static CopyMode.CopyResults Copy(CopyMode mode, IDataTable source, IDataTable destination)
        {
            CopyProfile profile = new CopyProfile();
            profile.CopyMode = mode;
            TableMapping mapping = new TableMapping();
            mapping.DataSource = source;
            mapping.DataDestination = destination;
            DataTable schema = source.GetSchemaTable(true);
            // The source schema serves for both sides, so each column maps to a same-named column.
            mapping.SetupDefaultFieldMapping(mode, schema, schema);
            profile.AddTableMapping(mapping);
            CopyMode.CopyResults results = null;
            CopyProcess process = new CopyProcess(profile, null);
            // Results stay null if the event never fires before StartProcess returns.
            process.TableMappingCompleted += (sender, e) => results = e.CopyResults;
            process.StartProcess();
            return results;
        }

        [Fact]
        public void FileAndFolderConnectionsListAndShowTheirTables()
        {
            string folder = NewFolder();
            // The file type lookup finds the module by its extension, as a dropped file does.
            Assert.Equal(CsvModule(), ModuleManager.GetModuleManager().GetServerFromFileExtension("csv").Module);

            ReadOnlyCollection<INode> fileTables = CsvServer(Path.Combine(folder, "people.csv")).GetChilds(false);
            ReadOnlyCollection<INode> folderTables = CsvServer(folder).GetChilds(false);

            // Both connections list only people.csv; notes.md is not shown as a table.
            Assert.Equal(new[] { "people.csv" }, fileTables.Select(t => t.ToString()));
            Assert.Equal(new[] { "people.csv" }, folderTables.Select(t => t.ToString()));
            DataTable data = Browse(folderTables[0]);
            Assert.Equal(new[] { "Name", "City", "Note" }, data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The quoted field keeps its semicolon, and the empty last field reads as "", not as
            // null.
            Assert.Equal(new object[] { "Smith; John", "Berlin", "" }, data.Rows[0].ItemArray);
            // Doubled quotes inside a quoted field read back as one quote.
            Assert.Equal(new object[] { "Doe", "Say \"hi\"", "friend" }, data.Rows[1].ItemArray);
        }

        [Fact]
        public void CsvTableCopiesIntoALocalDataStoreTable()
        {
            INode csvTable = CsvServer(Path.Combine(NewFolder(), "people.csv")).GetChilds(false)[0];
            ITableParent lds = (ITableParent)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();

            CopyMode.CopyResults results = Copy(new CopyCopyMode(), (IDataTable)csvTable, new VirtualTable(lds, "people"));

            // Two data rows; the header line is not counted.
            Assert.Equal(2, results.RowsChanged);
            Assert.Equal(2, results.RowsCount);
            DataTable copied = ((IDataTable)lds.GetChilds(false).Single(t => t.ToString() == "people")).GetSchemaTable();
            Assert.Equal(new object[] { "Smith; John", "Berlin", "" }, copied.Rows[0].ItemArray);
        }

        [Fact]
        public void LocalDataStoreTableExportsToANewCsvFileThatReadsBack()
        {
            string folder = NewFolder();
            DataTable grid = new DataTable("grid");
            grid.Columns.Add("Name", typeof(string));
            grid.Columns.Add("Note", typeof(string));
            // DBNull is expected to be written as an empty field and read back as "".
            grid.Rows.Add("Roe; Jane", DBNull.Value);
            grid.Rows.Add("Poe", "a \"quote\"");
            LDSServer lds = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            FileServer csv = CsvServer(folder);

            CopyMode.CopyResults results = Copy(new ExportCopyMode(), lds.AddTableToServer(grid), new VirtualTable(csv, "grid.csv"));

            Assert.Equal(2, results.RowsChanged);
            // Fields holding the delimiter or quotes are quoted, with inner quotes doubled; other
            // fields are written bare.
            Assert.Equal("Name;Note\r\n\"Roe; Jane\";\r\nPoe;\"a \"\"quote\"\"\"\r\n", File.ReadAllText(Path.Combine(folder, "grid.csv")));
            DataTable back = Browse(csv.GetChilds(false).Single(t => t.ToString() == "grid.csv"));
            Assert.Equal(new object[] { "Roe; Jane", "" }, back.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Poe", "a \"quote\"" }, back.Rows[1].ItemArray);
        }

        [Fact]
        public void ShortRowsKeepTheirPlaceInACsvToCsvExport()
        {
            string folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "short.csv"), "Name;City\r\nRoe\r\nPoe;Rome\r\n");
            FileServer csv = CsvServer(folder);
            INode source = csv.GetChilds(false).Single(t => t.ToString() == "short.csv");

            // The reader gives null for the missing City; the writer writes it as an empty field.
            Copy(new ExportCopyMode(), (IDataTable)source, new VirtualTable(csv, "copy.csv"));

            // The short row keeps its place, with an empty City field after the delimiter.
            Assert.Equal("Name;City\r\nRoe;\r\nPoe;Rome\r\n", File.ReadAllText(Path.Combine(folder, "copy.csv")));
        }

        [Fact]
        public void ConnectionControlRefusesAConnectionWithoutFile()
        {
            var control = CsvModule().GetConnectionControl();

            // A new control has no file set, so it is not complete.
            Assert.False(control.IsComplete());
            control.SetServer(CsvServer(Path.Combine(NewFolder(), "people.csv")));
            Assert.True(control.IsComplete());
        }
    }
}
