using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;
using zenmeVel.ActivationClient.Manager;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.Logging;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using CopyJob = zenmeVel.dbEngine.CopyProcess.CopyProcess;

[assembly: TestFramework("zenmeVel.Tests.ModulesTestFramework", "zenmeVel.Tests")]

namespace zenmeVel.Tests
{
    /// <summary>
    /// Under dotnet test the program folder (Application.StartupPath) is the test host's, not build/: before
    /// any test runs, dbEngine's module folder setting is pointed at build/modules, from where ModuleManager
    /// then loads the modules as the program does.
    /// </summary>
    public class ModulesTestFramework : XunitTestFramework
    {
        public static readonly string ModuleFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modules");

        public ModulesTestFramework(IMessageSink messageSink) : base(messageSink)
        {
            PointModulePath();
        }

        public static void PointModulePath()
        {
            Type settings = typeof(ModuleManager).Assembly.GetType("zenmeVel.dbEngine.Properties.Settings");
            settings.GetProperty("Item", new[] { typeof(string) })
                .SetValue(settings.GetProperty("Default").GetValue(null), ModuleFolder, new object[] { "ModulePath" });
        }
    }

    public class DbEngineTests
    {
        /// <summary>
        /// An LDS server (the module that ModuleManager loads from build/modules) on a data file of its own.
        /// </summary>
        internal static LDSServer NewStore(string file)
        {
            LDSServer server = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            XmlDocument doc = new XmlDocument();
            XmlElement element = doc.CreateElement("server");
            element.AppendChild(doc.CreateElement("file")).InnerText = file;
            server.LoadXML(element);
            return server;
        }

        internal static string TempFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "dbengine-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        static DataTable People(int rows)
        {
            DataTable t = new DataTable("people");
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Born", typeof(DateTime));
            t.Columns.Add("Active", typeof(bool));
            t.Columns.Add("City", typeof(string));
            t.Columns.Add("Phone", typeof(string));
            t.PrimaryKey = new[] { t.Columns["Id"] };
            string[] cities = { "B", "M", "X" };
            for (int i = 1; i <= rows; i++)
                t.Rows.Add(i, "P" + i, new DateTime(1970, 1, 1).AddDays(i), i % 2 == 1, cities[i % 3], "49-" + (30 + i));
            return t;
        }

        static DataTable ReadTable(string file, string table)
        {
            DataSet data = new DataSet();
            data.ReadXml(file);
            return data.Tables[table];
        }

        static FieldMapping Map(string destination, FieldMapping.SourceObject source, bool primary = false)
        {
            return new FieldMapping { Destination = destination, Source = source, Primary = primary, ComparisonColumn = false };
        }

        static string Run(CopyProfile profile)
        {
            Logger run = new Logger("run");
            string log = "";
            run.AddWriterToAllLogEvents((m, e, l, s) => log += l + ":" + m + (e == null ? "" : " " + e.Message) + "\n");
            new CopyJob(profile, run).StartProcess();
            return log;
        }

        static CopyProfile Profile(LDSServer a, LDSServer b, CopyMode mode, TableMapping mapping)
        {
            IModule lds = ModuleManager.GetModuleManager().GetLDSModule();
            CopyProfile profile = new CopyProfile { CopyMode = mode };
            profile.ServerA.Module = lds;
            profile.ServerA.Server = a;
            profile.ServerB.Module = lds;
            profile.ServerB.Server = b;
            profile.AddTableMapping(mapping);
            return profile;
        }

        public class ModuleProbe : MarshalByRefObject
        {
            public string[] Load()
            {
                ModulesTestFramework.PointModulePath();
                string log = "";
                RootLogger.GetRootLogger().AddWriterToAllLogEvents((m, e, l, s) => log += m + (e == null ? "" : " " + e.Message) + "\n");
                ModuleManager manager = ModuleManager.GetModuleManager();
                return manager.GetModules().Select(m => m.ToString()).Concat(new[] { manager.GetLDSModule() + "", log }).ToArray();
            }
        }

        [Fact]
        public void ModuleManagerLoadsEveryModuleAndSkipsAFileThatFails()
        {
            string broken = Path.Combine(ModulesTestFramework.ModuleFolder, "broken-" + Guid.NewGuid() + ".dll");
            File.WriteAllText(broken, "not an assembly");
            // a new application domain is a new start of the program
            AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                ModuleProbe probe = (ModuleProbe)domain.CreateInstanceAndUnwrap(typeof(ModuleProbe).Assembly.FullName, typeof(ModuleProbe).FullName);
                string[] result = probe.Load();
                string log = result[result.Length - 1];
                Assert.True(Directory.GetFiles(ModulesTestFramework.ModuleFolder, "zenmeVel.Modules.*.dll").Length == result.Length - 2, log);
                Assert.Contains("Local Data Store", result.Take(result.Length - 2));
                Assert.Equal("Local Data Store", result[result.Length - 2]);
                Assert.Contains("Cannot load module " + broken, log);
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(broken);
            }
        }

        [Fact]
        public void BookmarkIsSavedListedAndLoadedBackAndTheRecentListsKeepTheirLimits()
        {
            string file = TempFile("store.xml");
            LDSServer server = NewStore(file);
            IDataTable table = server.AddTableToServer(People(2));
            string name = "bookmark " + Guid.NewGuid();
            BookmarkManager.GetRoot().AddStoredBookmark(new StoredBookmark(name, server, table));
            try
            {
                StoredBookmark loaded = BookmarkManager.GetRoot().GetBookmarkEnumerator().Single(b => b.Name == name);
                Assert.Equal(server, loaded.Server);
                Assert.Equal("people", loaded.Table.ToString());
                Assert.Throws<BookmarkAddedTwiceException>(() => BookmarkManager.GetRoot().AddStoredBookmark(new StoredBookmark(name, server)));
            }
            finally
            {
                BookmarkManager.GetRoot().DeleteBookmark(name);
            }
            Assert.DoesNotContain(BookmarkManager.GetRoot().GetBookmarkEnumerator(), b => b.Name == name);

            BookmarkFolder recentBookmarks = BookmarkManager.GetRecentFolder();
            ProfileFolder recentProfiles = ProfileManager.GetRecentFolder();
            for (int i = 0; i < 22; i++)
            {
                recentBookmarks.AddStoredBookmark(new StoredBookmark("recent " + i, server));
                recentProfiles.AddStoredProfile(new StoredProfile("recent " + i, new CopyProfile { CopyMode = new CopyCopyMode() }));
            }
            // the same name again replaces its file
            recentBookmarks.AddStoredBookmark(new StoredBookmark("recent 21", server));
            Assert.Equal(20, Directory.GetFiles(recentBookmarks.FullPath, "*.dbb").Length);
            Assert.Equal(20, Directory.GetFiles(recentProfiles.FullPath, "*.dbp").Length);
            Assert.Equal("recent 21", recentProfiles.GetProfileEnumerator().First().Name);
        }

        [Fact]
        public void CopyJobIsSavedLoadedBackAndRunsEveryKindOfFieldMapping()
        {
            string fileA = TempFile("a.xml"), fileB = TempFile("b.xml");
            LDSServer a = NewStore(fileA), b = NewStore(fileB);
            IDataTable people = a.AddTableToServer(People(3));
            DataTable contacts = new DataTable("contacts");
            contacts.Columns.Add("Id", typeof(int));
            contacts.Columns.Add("BornTs", typeof(long));
            contacts.Columns.Add("Active", typeof(string));
            contacts.Columns.Add("Town", typeof(string));
            contacts.Columns.Add("Area", typeof(string));
            contacts.Columns.Add("Label", typeof(string));
            contacts.Columns.Add("Origin", typeof(string));
            IDataTable destination = b.AddTableToServer(contacts);
            a.Dispose();
            b.Dispose();

            TableMapping mapping = new TableMapping { DataSource = people, DataDestination = destination };
            mapping.AddFieldMapping(Map("Id", new FieldMapping.FieldSource("Id"), true));
            mapping.AddFieldMapping(Map("BornTs", new FieldMapping.FieldSource("Born")));
            mapping.AddFieldMapping(Map("Active", new FieldMapping.FieldSource("Active")));
            FieldMapping.ReplacementSource towns = new FieldMapping.ReplacementSource { SourceField = "City" };
            towns.ReplaceAllReplacements(new List<FieldMapping.ReplacementSource.SingleReplacement> {
                new FieldMapping.ReplacementSource.SingleReplacement { Text = "B", Destination = "Berlin" },
                new FieldMapping.ReplacementSource.SingleReplacement { Text = "M", Destination = "Munich" } }.AsReadOnly());
            mapping.AddFieldMapping(Map("Town", towns));
            mapping.AddFieldMapping(Map("Area", new FieldMapping.SplitSource { SourceField = "Phone", NewlineSplit = false, StringSplit = true, StdInputString = "-", StdOutputString = "{1}" }));
            FieldMapping.MergeSource label = new FieldMapping.MergeSource();
            label.ReplaceAllMerges(new List<FieldMapping.MergeSource.SingleMerge> {
                new FieldMapping.MergeSource.SingleFieldMerge("Name"), new FieldMapping.MergeSource.SingleTextMerge(" is "),
                new FieldMapping.MergeSource.SingleFieldMerge("Active") }.AsReadOnly());
            mapping.AddFieldMapping(Map("Label", label));
            mapping.AddFieldMapping(Map("Origin", new FieldMapping.ValueSource { Value = "import" }));
            CopyProfile profile = Profile(a, b, CopyCopyMode.GetTransferCopyMode(), mapping);

            string name = "job " + Guid.NewGuid();
            ProfileManager.GetRoot().AddStoredProfile(new StoredProfile(name, profile));
            CopyProfile loaded;
            try
            {
                loaded = (CopyProfile)ProfileManager.GetRoot().GetProfileEnumerator().Single(p => p.Name == name).Profile;
            }
            finally
            {
                ProfileManager.GetRoot().DeleteProfile(name);
            }
            Assert.Equal("Transfer", string.Format("{0}", loaded.CopyMode));
            Assert.Equal(7, loaded.Single().GetFieldMappingCount());

            XMLLogWriter xml = CopyJob.GetRevolvingCopyProcessLogger();
            Logger run = new Logger("run");
            run.AddWriterToAllLogEvents(xml.Write);
            new CopyJob(loaded, run).StartProcess();

            DataTable written = ReadTable(fileB, "contacts");
            Assert.Equal(new[] {
                "1|86400|True|Munich|31|P1 is True|import",
                "2|172800|False|X|32|P2 is False|import",
                "3|259200|True|Berlin|33|P3 is True|import" },
                written.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
            XmlDocument log = new XmlDocument();
            log.Load(xml.File);
            Assert.Contains("Copying people to contacts started.", log.InnerText);
            Assert.Contains("Finished: 3 records read, 3 records written.", log.InnerText);
        }

        [Fact]
        public void ExportCopyModeCreatesTheNewTableFromTheSource()
        {
            // grid data in a store without a file, as the SQL window and the Viewer export it
            LDSServer grid = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            IDataTable people = grid.AddTableToServer(People(3));
            Assert.True(people is IReadableDataTable);
            string file = TempFile("store.xml");
            LDSServer store = NewStore(file);
            VirtualTable target = new VirtualTable(store, "people_[yyyy]");
            TableMapping mapping = new TableMapping { DataSource = people, DataDestination = target };
            ExportCopyMode export = new ExportCopyMode();
            mapping.Setup1On1FieldMapping(export, people.GetSchemaTable(), people.GetSchemaTable());
            CopyJob job = new CopyJob(Profile(grid, store, export, mapping), null);
            IDataTable created = null;
            job.TableCreated += (s, e) => created = e.CreatedTable;
            job.StartProcess();

            string name = "people_" + DateTime.Now.Year;
            Assert.Equal(name, created.ToString());
            store.Dispose();
            Assert.Equal(3, ReadTable(file, name).Rows.Count);
            Assert.Equal("P2", ReadTable(file, name).Rows[1]["Name"]);
        }

        [Fact]
        public void CopyModesThatNeedMoreThanInsertingAreRefusedForAnLDSTable()
        {
            LDSServer store = NewStore(TempFile("store.xml"));
            IDataTable people = store.AddTableToServer(People(2));
            DataTable copy = People(0);
            copy.TableName = "copy";
            IDataTable destination = store.AddTableToServer(copy);
            foreach (CopyMode mode in new CopyMode[] { CopyCopyMode.GetAppendCopyMode(), CopyCopyMode.GetDeleteAndCopyCopyMode(),
                UpdateCopyMode.GetUpdateMode(), UpdateCopyMode.GetUpdateExisitingMode() })
            {
                Assert.False(mode.CheckDestinationTableForCompatibility(destination));
                TableMapping mapping = new TableMapping { DataSource = people, DataDestination = destination };
                mapping.SetupDefaultFieldMapping(mode, people.GetSchemaTable(), destination.GetSchemaTable());
                string log = Run(Profile(store, store, mode, mapping));
                Assert.Contains("Tables incompatible with this copy mode.", log);
                Assert.Empty(destination.GetSchemaTable().Rows);
            }
            Assert.True(CopyCopyMode.GetTransferCopyMode().CheckDestinationTableForCompatibility(destination));
        }

        [Fact]
        public void TheEvaluationLimitCapsTheCopiedRecords()
        {
            int limit = EvaluationManager.MaxCopiedDataRecords;
            LDSServer store = NewStore(TempFile("store.xml"));
            IDataTable people = store.AddTableToServer(People(limit + 2));
            DataTable copy = People(0);
            copy.TableName = "copy";
            IDataTable destination = store.AddTableToServer(copy);
            TableMapping mapping = new TableMapping { DataSource = people, DataDestination = destination };
            CopyMode mode = CopyCopyMode.GetTransferCopyMode();
            mapping.SetupDefaultFieldMapping(mode, people.GetSchemaTable(), destination.GetSchemaTable());

            string log = Run(Profile(store, store, mode, mapping));
            Assert.Contains("This evaluation version is limited to " + limit + " records.", log);
            Assert.Equal(limit, destination.GetSchemaTable().Rows.Count);
        }

        [Fact]
        public void AnInsertErrorLogsTheWrittenValuesByTheirColumnNames()
        {
            string file = Path.Combine(ModuleKit.NewFolder(), "people.mdb");
            File.WriteAllBytes(file, new byte[0]);
            IServer access = ModuleKit.Server("Access", "file", file);
            ModuleKit.Copy(new ExportCopyMode(), ModuleKit.Lds("people", new object[] { 2, "Bert", DBNull.Value }), new VirtualTable((ITableParent)access, "people"));
            IDataTable source = ModuleKit.Lds("more", new object[] { 2, "Carl", DBNull.Value });
            foreach (CopyMode mode in new CopyMode[] { CopyCopyMode.GetTransferCopyMode(), UpdateCopyMode.GetUpdateMode() })
            {
                // Keyed on the written Name, the update finds no record and inserts Id 2 a second time.
                TableMapping mapping = new TableMapping { DataSource = source, DataDestination = (IDataTable)ModuleKit.Child(access, "people") };
                mapping.AddFieldMapping(Map("Id", new FieldMapping.FieldSource("Id")));
                mapping.AddFieldMapping(Map("Name", new FieldMapping.ValueSource { Value = "imported" }, true));
                mapping.AddFieldMapping(new FieldMapping { Destination = "Born", Source = new FieldMapping.FieldSource("Born"), ComparisonColumn = true });
                CopyProfile profile = new CopyProfile { CopyMode = mode };
                profile.AddTableMapping(mapping);
                Assert.Contains("Unable to insert the record Id=\"2\", Born=\"\", Name=\"imported\".", Run(profile));
            }
        }

        [Fact]
        public void ASplitRuleWithNoSeparatorKeepsTheWholeValueAsItsFirstPart()
        {
            zenmeVel.dbEngine.CopyProcess.Splitter splitter = new zenmeVel.dbEngine.CopyProcess.Splitter(0, new FieldMapping.SplitSource { NewlineSplit = false, StdOutputString = "<{0}>" });
            object[] row = { "a b\tc" };
            splitter.Split(ref row);
            Assert.Equal("<a b\tc>", row[0]);
        }

        [Fact]
        public void AnIsNullReplacementRuleTestsTheSourceValue()
        {
            FieldMapping.ReplacementSource.SingleReplacement isNull = new FieldMapping.ReplacementSource.SingleReplacement { Destination = "none" };
            isNull.SetNull();
            isNull.Operator = FieldMapping.ReplacementSource.Operators.IsNull;
            FieldMapping.ReplacementSource rules = new FieldMapping.ReplacementSource { SourceFieldAsDefault = false };
            rules.ReplaceAllReplacements(new List<FieldMapping.ReplacementSource.SingleReplacement> { isNull }.AsReadOnly());
            zenmeVel.dbEngine.CopyProcess.Replacer replacer = new zenmeVel.dbEngine.CopyProcess.Replacer(0, rules, new ConverterProfile(), false);
            object[] filled = { "x" }, empty = { DBNull.Value };
            replacer.Replace(ref filled);
            replacer.Replace(ref empty);
            Assert.Equal(new object[] { DBNull.Value, "none" }, new[] { filled[0], empty[0] });
        }

        [Fact]
        public void ACloneOfTheBoolConverterProfileHoldsOnlyTheCopiedPairs()
        {
            BoolConverterProfile bools = new BoolConverterProfile();
            bools.AddBoolStringPair(new BoolConverterProfile.BoolStringPair("yes", "no"));
            BoolConverterProfile clone = (BoolConverterProfile)bools.Clone();
            Assert.Equal(new[] { "True", "yes" }, clone.GetBoolStringEnumerator().Select(p => p.True));
            Assert.Equal("True", clone.DefaultBoolStringPair.True);

            // Loaded pairs of which none is marked as default take the first as default.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<bool><boolStrings><pair true='ja' false='nein'/><pair true='yes' false='no'/></boolStrings><defaultValue>True</defaultValue></bool>");
            bools.LoadXML(doc.DocumentElement);
            Assert.Equal("ja", bools.DefaultBoolStringPair.True);
        }
    }
}
