using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using zenmeVel.dbEngine;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Controls;

namespace zenmeVel.Tests
{
    public class LDSModuleTests
    {
        [Fact]
        public void AMissingDataFileIsCreatedSoThatASecondServerCanReadIt()
        {
            string file = DbEngineTests.TempFile("new.xml");
            LDSServer first = DbEngineTests.NewStore(file);
            Assert.Empty(first.GetChilds(false));
            Assert.True(first.TestConnection());
            Assert.Empty(DbEngineTests.NewStore(file).GetChilds(false));

            DataTable table = new DataTable("notes");
            table.Columns.Add("Text", typeof(string));
            table.Rows.Add("kept");
            first.AddTableToServer(table);
            first.Dispose();
            Assert.Equal("notes", DbEngineTests.NewStore(file).GetChilds(false).Single().ToString());
        }

        [Fact]
        public void ConnectionControlPicksTheDataFile()
        {
            ConnectionControl control = ModuleManager.GetModuleManager().GetLDSModule().GetConnectionControl();
            List<string> names = new List<string>();
            control.BookmarkNameChanged += (s, e) => names.Add(e.Name);
            Assert.False(control.IsComplete());

            string file = DbEngineTests.TempFile("store.xml");
            control.SetServer(DbEngineTests.NewStore(file));
            Assert.True(control.IsComplete());
            Assert.Equal(DbEngineTests.NewStore(file), control.GetServer());
            Assert.Equal(Path.GetFileName(file), names.Last());
        }
    }
}
