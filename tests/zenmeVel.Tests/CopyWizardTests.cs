using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.Controls.Special;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.Windows;
using FM = zenmeVel.dbEngine.Profiles.FieldMapping;
using Rule = zenmeVel.dbEngine.Profiles.FieldMapping.ReplacementSource.SingleReplacement;

namespace zenmeVel.Tests
{
    /// <summary>
    /// The copy wizard of zenmeVel.exe: connections, table and field mappings, a saved job run to its log.
    /// </summary>
    public class CopyWizardTests
    {
        [Fact]
        public void ConnectionWindowRefusesAnIncompleteConnectionAndSavesACompleteOneAsBookmark()
        {
            string file = DbEngineTests.TempFile("wizard-source.xml");
            ConnectionManagerWindow window = new ConnectionManagerWindow(zenmeVel.dbEngine.ModuleManager.GetModuleManager().GetLDSModule().GetNewServer(), false, true);
            window.Show();
            TextBox fileBox = Find<TextBox>(window, "file");
            fileBox.Text = "";
            Find<Button>(window, "okButton").PerformClick();
            Assert.True(window.Visible);
            Assert.NotEqual(DialogResult.OK, window.DialogResult);

            fileBox.Text = file;
            Find<CheckBox>(window, "bookmarkBox").Checked = true;
            Assert.Equal("wizard-source.xml", Find<TextBox>(window, "bookmarkNameBox").Text);
            Find<Button>(window, "okButton").PerformClick();
            Assert.Equal(DialogResult.OK, window.DialogResult);
            Assert.Equal(DbEngineTests.NewStore(file), window.Server);
            StoredBookmark saved = BookmarkManager.GetRoot().GetBookmarkEnumerator().Single(b => b.Name == "wizard-source.xml");
            Assert.Equal(DbEngineTests.NewStore(file), saved.Server);
            // The bookmark list rebuilds itself from the files and finds the chosen bookmark again.
            Assert.Equal(saved, BookmarkManager.GetRoot().GetBookmarkEnumerator().Single(b => b.Name == "wizard-source.xml"));
            BookmarkManager.GetRoot().DeleteBookmark("wizard-source.xml");
        }

        [Fact]
        public void ChangingTheSourceConnectionDropsTheTableMappings()
        {
            LDSServer[] stores = Stores();
            using (Host host = new Host())
            {
                CopyControl wizard = host.Wizard;
                wizard.LoadStoredProfile(new StoredProfile("job", Job(stores, CopyCopyMode.GetTransferCopyMode())));
                Assert.Equal(1, wizard.GetCurrentCopyProfile().GetTableMappingCount());

                LDSServer other = DbEngineTests.NewStore(DbEngineTests.TempFile("other.xml"));
                Call(wizard, "serverDatabaseSelectionControlA_ConnectionChanged", null, other, other.Module, null, true);
                Assert.Equal(0, wizard.GetCurrentCopyProfile().GetTableMappingCount());
                // The grid's rows would write the old mappings back into the job at the next step.
                Assert.Empty(((DataGridView)Get(wizard, "mappingGridView")).Rows);
            }
        }

        [Fact]
        public void NewJobInAModeTakesSourceAndDestinationFromTheBookmarkList()
        {
            LDSServer[] stores = Stores();
            string source = "source " + Guid.NewGuid(), destination = "destination " + Guid.NewGuid();
            BookmarkManager.GetRoot().AddStoredBookmark(new StoredBookmark(source, stores[0]));
            // The destination's bookmark lies in a sub folder of the bookmark root.
            BookmarkFolder team = new BookmarkFolder(BookmarkManager.GetRoot().FullPath + "team " + Guid.NewGuid());
            team.AddStoredBookmark(new StoredBookmark(destination, stores[1]));
            try
            {
                using (Host host = new Host())
                {
                    CopyControl wizard = host.Wizard;
                    CopyMode mode = CopyCopyMode.GetTransferCopyMode();
                    wizard.NewJob(mode);
                    Assert.Same(mode, wizard.GetCurrentCopyProfile().CopyMode);
                    Assert.True(Find<Panel>(wizard, "connectionPanel").Visible);

                    Pick((Control)Get(wizard, "serverDatabaseSelectionControlA"), source);
                    Pick((Control)Get(wizard, "serverDatabaseSelectionControlB"), destination);
                    Assert.Equal(stores[0], wizard.GetCurrentCopyProfile().ServerA.Server);
                    Assert.Equal(stores[1], wizard.GetCurrentCopyProfile().ServerB.Server);
                    Call(wizard, "nextButton_Click", null, EventArgs.Empty);
                    Assert.Equal("Mapping", Get(wizard, "currentStep").ToString());
                }
            }
            finally
            {
                BookmarkManager.GetRoot().DeleteBookmark(source);
                team.Dispose();
                Directory.Delete(team.FullPath, true);
            }
        }

        [Fact]
        public void JobFileDroppedOnTheMainWindowIsLoadedIntoTheWizard()
        {
            string folder;
            LDSServer[] stores = Stores(out folder);
            string name = "dropped " + Guid.NewGuid(), path = Path.Combine(folder, name + ".dbp");
            ProfileManager.SaveWithCompletePath(path, new StoredProfile(name, Job(stores, CopyCopyMode.GetTransferCopyMode())));
            AppWindow main = new AppWindow("");
            try
            {
                main.Show();
                DataObject files = new DataObject();
                files.SetFileDropList(new System.Collections.Specialized.StringCollection { path });
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(main, new object[] { new DragEventArgs(files, 0, 0, 0, DragDropEffects.Link, DragDropEffects.None) });
                CopyProfile job = ((CopyControl)main.Controls["copyControl"]).GetCurrentCopyProfile();
                Assert.Equal(stores[0], job.ServerA.Server);
                Assert.Equal(1, job.GetTableMappingCount());
                Assert.Contains(ProfileManager.GetRecentFolder().GetProfileEnumerator(), p => p.Name == name);
            }
            finally
            {
                ProfileManager.GetRecentFolder().DeleteProfile(name);
                Detach(main);
                main.Dispose();
            }
        }

        [Fact]
        public void ConversionOptionsFromTheRibbonReachAJobWhoseModeIsPickedOnTheFirstPage()
        {
            BoolConverterProfile defaults = ((ConverterProfile)ConfigManager.GetConfigManager().GetProfile("converterProfile", typeof(ConverterProfile))).BoolConverterProfile;
            List<BoolConverterProfile.BoolStringPair> before = defaults.GetBoolStringEnumerator().ToList();
            AppWindow main = new AppWindow("");
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form window = Application.OpenForms.OfType<ConvertOptionsWindow>().FirstOrDefault();
                if (window == null) return;
                timer.Stop();
                ((TextBox)Get(window, "trueBox")).Text = "ja";
                ((TextBox)Get(window, "falseBox")).Text = "nein";
                ((Button)Get(window, "okButton")).PerformClick();
            };
            try
            {
                main.Show();
                timer.Start();
                ApplicationCommands.ConversionOptions.Execute();
                CopyControl wizard = (CopyControl)main.Controls["copyControl"];
                Find<Button>(Find<Control>(wizard, "transferButton"), "oldButton").PerformClick();
                Assert.True(Find<Panel>(wizard, "connectionPanel").Visible);
                Assert.Equal("ja", wizard.GetCurrentCopyProfile().CopyConverterProfile.BoolConverterProfile.DefaultBoolStringPair.True);
            }
            finally
            {
                timer.Dispose();
                defaults.ReplaceAllBoolStringPairs(before);
                Detach(main);
                main.Dispose();
            }
        }

        /// <summary>
        /// The window's handlers stay on the static commands after it is gone: takes them off.
        /// </summary>
        internal static void Detach(AppWindow main)
        {
            FieldInfo executed = typeof(Elegant.Ui.Command).GetField("Executed", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo field in typeof(ApplicationCommands).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                Delegate handlers = (Delegate)executed.GetValue(field.GetValue(null));
                foreach (Delegate handler in handlers.GetInvocationList().Where(h => h.Target == main))
                    handlers = Delegate.Remove(handlers, handler);
                executed.SetValue(field.GetValue(null), handlers);
            }
        }

        [Fact]
        public void SavedTransferJobWithValueReplacementsSplitAndMergeRunsToItsLog()
        {
            string folder;
            LDSServer[] stores = Stores(out folder);
            CopyProfile job = Job(stores, CopyCopyMode.GetTransferCopyMode());
            TableMapping mapping = job.First();
            Set(mapping, "first", new FM.SplitSource { SourceField = "fullname", UseStandardSplit = false, RegexInputString = @"^(\S+) (\S+)$", RegexOutputString = "{1}" });
            Set(mapping, "last", new FM.SplitSource { SourceField = "fullname", UseStandardSplit = false, RegexInputString = @"^(\S+) (\S+)$", RegexOutputString = "{2}" });
            FM.MergeSource merge = new FM.MergeSource();
            merge.ReplaceAllMerges(new List<FM.MergeSource.SingleMerge> { new FM.MergeSource.SingleFieldMerge("id"), new FM.MergeSource.SingleTextMerge("-"), new FM.MergeSource.SingleFieldMerge("fullname") }.AsReadOnly());
            Set(mapping, "fullname", merge);
            Set(mapping, "origin", new FM.ValueSource { Value = "imported" });
            Rule isNull = new Rule { Operator = FM.ReplacementSource.Operators.IsNull, Destination = "none" };
            isNull.SetNull();
            FM.ReplacementSource replacement = new FM.ReplacementSource { SourceField = "code" };
            replacement.ReplaceAllReplacements(new List<Rule>
            {
                new Rule { Text = "vip", Operator = FM.ReplacementSource.Operators.Equal, Destination = "VIP" },
                new Rule { Text = "^x-", Operator = FM.ReplacementSource.Operators.Regex, Destination = "external" },
                new Rule { Interval = new Pair<decimal>(10, 50), Operator = FM.ReplacementSource.Operators.Intervall, Destination = "mid" },
                isNull
            }.AsReadOnly());
            Set(mapping, "code_text", replacement);
            Set(mapping, "active_text", new FM.FieldSource("active"));
            job.CopyConverterProfile.BoolConverterProfile.ReplaceAllBoolStringPairs(new List<BoolConverterProfile.BoolStringPair> { new BoolConverterProfile.BoolStringPair("yes", "no") });
            string path = Path.Combine(folder, "job.dbp");
            ProfileManager.SaveWithCompletePath(path, new StoredProfile("job", job));

            using (Host host = new Host())
            {
                CopyControl wizard = host.Wizard;
                wizard.LoadStoredProfile(ProfileManager.Load(path));
                Assert.Equal("Mapping", Get(wizard, "currentStep").ToString());
                Call(wizard, "nextButton_Click", null, EventArgs.Empty);
                Call(wizard, "nextButton_Click", null, EventArgs.Empty);
                CopyStatusReportControl progress = (CopyStatusReportControl)Get(wizard, "copyStatusReportControl");
                Stopwatch watch = Stopwatch.StartNew();
                while (progress.Started != CopyStatusReportControl.CopyStatus.NotStarted && watch.ElapsedMilliseconds < 20000)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Equal(CopyStatusReportControl.CopyStatus.NotStarted, progress.Started);
                string log = ((LogButton)Get(progress, "logButton")).LogFile;
                Assert.Contains("5 records written", File.ReadAllText(log));
            }

            DataSet target = new DataSet();
            target.ReadXml(Path.Combine(folder, "target.xml"));
            string[] rows = target.Tables["customers"].Rows.Cast<DataRow>().OrderBy(r => r["id"])
                .Select(r => String.Join("|", r["first"], r["last"], r["fullname"], r["code_text"], r["origin"], r["active_text"])).ToArray();
            Assert.Equal(new[]
            {
                "Ada|Lovelace|1-Ada Lovelace|VIP|imported|yes",
                "Alan|Turing|2-Alan Turing|external|imported|no",
                "Grace|Hopper|3-Grace Hopper|mid|imported|yes",
                "Edsger|Dijkstra|4-Edsger Dijkstra|none|imported|no",
                "Barbara|Liskov|5-Barbara Liskov|other|imported|yes"
            }, rows);
        }

        [Fact]
        public void SelectingAllExportRowsKeepsTheMappedRowsFieldSettings()
        {
            LDSServer[] stores = Stores();
            CopyProfile job = ExportJob(stores);
            TableMapping mapping = job.First();
            using (Host host = new Host())
            {
                CopyControl wizard = host.Wizard;
                wizard.LoadStoredProfile(new StoredProfile("job", job));
                DataGridView grid = (DataGridView)Get(wizard, "mappingGridView");
                Assert.Same(mapping, grid.Rows[0].Tag);
                Call(wizard, "selectAllToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Same(mapping, grid.Rows[0].Tag);
            }
        }

        [Fact]
        public void SavedExportJobIntoANewLdsTableOpensAgainAndRuns()
        {
            string folder;
            LDSServer[] stores = Stores(out folder);
            CopyProfile job = ExportJob(stores);
            string path = Path.Combine(folder, "export.dbp");
            ProfileManager.SaveWithCompletePath(path, new StoredProfile("export", job));
            StoredProfile loaded = ProfileManager.Load(path);
            // The wizard takes the destination connection from the new table's parent.
            Assert.Equal<object>(stores[1], ((CopyProfile)loaded.Profile).ServerBTableParent);

            using (Host host = new Host())
            {
                CopyControl wizard = host.Wizard;
                wizard.LoadStoredProfile(loaded);
                Find<Button>(wizard, "nextButton").PerformClick();
                Find<Button>(wizard, "nextButton").PerformClick();
                CopyStatusReportControl progress = (CopyStatusReportControl)Get(wizard, "copyStatusReportControl");
                Stopwatch watch = Stopwatch.StartNew();
                while (progress.Started != CopyStatusReportControl.CopyStatus.NotStarted && watch.ElapsedMilliseconds < 20000)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }

            DataSet target = new DataSet();
            target.ReadXml(Path.Combine(folder, "target.xml"));
            Assert.Equal(5, target.Tables["customers_copy"].Rows.Count);
        }

        [Fact]
        public void FieldMappingWindowKeepsTheStatusItSaved()
        {
            LDSServer[] stores = Stores();
            CopyProfile job = Job(stores, CopyCopyMode.GetTransferCopyMode());
            using (CopySingleTableMappingWindow window = new CopySingleTableMappingWindow(job, job.First()))
            {
                window.Show();
                Assert.Equal(TableMapping.FieldStatus.Some, window.Save());
                Assert.Equal(TableMapping.FieldStatus.Some, window.FieldStatus);
            }
            // Only the last destination field mapped: the unmapped ones before it still count.
            job.First().RemoveAllFieldMappings();
            Set(job.First(), "active_text", new FM.FieldSource("active"));
            using (CopySingleTableMappingWindow window = new CopySingleTableMappingWindow(job, job.First()))
            {
                window.Show();
                Assert.Equal(TableMapping.FieldStatus.Some, window.Save());
            }
        }

        [Fact]
        public void OperatorListHeadersHaveAHashCode()
        {
            ReplacementTableWindow.SpecialOperator header = new ReplacementTableWindow.SpecialOperator(FM.ReplacementSource.SourceTypes.Null);
            Assert.Equal(new ReplacementTableWindow.SpecialOperator(FM.ReplacementSource.SourceTypes.Null).GetHashCode(), header.GetHashCode());
            Assert.True(header.IsHeader);
        }

        /// <summary>
        /// A shop store with five customers and a target store whose customers table is empty, in one folder.
        /// </summary>
        private static LDSServer[] Stores()
        {
            string folder;
            return Stores(out folder);
        }

        private static LDSServer[] Stores(out string folder)
        {
            string shopFile = DbEngineTests.TempFile("shop.xml");
            folder = Path.GetDirectoryName(shopFile);
            string targetFile = Path.Combine(folder, "target.xml");
            DataTable customers = new DataTable("customers");
            customers.Columns.Add("id", typeof(int));
            customers.Columns.Add("fullname", typeof(string));
            customers.Columns.Add("code", typeof(string));
            customers.Columns.Add("active", typeof(bool));
            customers.PrimaryKey = new[] { customers.Columns["id"] };
            customers.Rows.Add(1, "Ada Lovelace", "vip", true);
            customers.Rows.Add(2, "Alan Turing", "x-17", false);
            customers.Rows.Add(3, "Grace Hopper", "25", true);
            customers.Rows.Add(4, "Edsger Dijkstra", null, false);
            customers.Rows.Add(5, "Barbara Liskov", "other", true);
            DataTable target = new DataTable("customers");
            foreach (string column in new[] { "id", "first", "last", "fullname", "code_text", "origin", "active_text" })
                target.Columns.Add(column, column == "id" ? typeof(int) : typeof(string));
            target.PrimaryKey = new[] { target.Columns["id"] };
            LDSServer shop = DbEngineTests.NewStore(shopFile), store = DbEngineTests.NewStore(targetFile);
            shop.AddTableToServer(customers);
            store.AddTableToServer(target);
            shop.Dispose();
            store.Dispose();
            return new[] { DbEngineTests.NewStore(shopFile), DbEngineTests.NewStore(targetFile) };
        }

        /// <summary>
        /// A job from the shop's customers to the target's, its fields mapped by name.
        /// </summary>
        private static CopyProfile Job(LDSServer[] stores, CopyMode mode)
        {
            CopyProfile job = new CopyProfile();
            job.CopyMode = mode;
            job.ServerA.Server = stores[0];
            job.ServerA.Module = stores[0].Module;
            job.ServerB.Server = stores[1];
            job.ServerB.Module = stores[1].Module;
            TableMapping mapping = new TableMapping();
            mapping.DataSource = (IDataTable)stores[0].GetChilds(false)[0];
            mapping.DataDestination = (IDataTable)stores[1].GetChilds(false)[0];
            mapping.SetupDefaultFieldMapping(mode, mapping.DataSource.GetSchemaTable(true), mapping.DataDestination.GetSchemaTable(true));
            job.AddTableMapping(mapping);
            return job;
        }

        /// <summary>
        /// An export job from the shop's customers into the new table customers_copy of the target.
        /// </summary>
        private static CopyProfile ExportJob(LDSServer[] stores)
        {
            ExportCopyMode mode = new ExportCopyMode { DeleteDestinationData = false, AddMode = false };
            CopyProfile job = Job(stores, mode);
            TableMapping mapping = job.First();
            mapping.DataDestination = new VirtualTable(stores[1], "customers_copy");
            DataTable schema = mapping.DataSource.GetSchemaTable(true);
            mapping.SetupDefaultFieldMapping(mode, schema, schema);
            return job;
        }

        private static void Set(TableMapping mapping, string destination, FM.SourceObject source)
        {
            FM field = mapping.GetFieldMapping(destination);
            if (field == null)
            {
                field = new FM { Destination = destination };
                mapping.AddFieldMapping(field);
            }
            field.Source = source;
        }

        /// <summary>
        /// A window with the wizard; the copy process reports its end to it (see <see cref="WindowContext"/>).
        /// </summary>
        private sealed class Host : IDisposable
        {
            private readonly Form form = new Form { Size = new System.Drawing.Size(1000, 700) };
            public readonly CopyControl Wizard = new CopyControl { Dock = DockStyle.Fill };
            private readonly WindowContext context;

            public Host()
            {
                form.Controls.Add(Wizard);
                form.Show();
                Application.DoEvents();
                context = WindowContext.Install(form);
            }

            public void Dispose()
            {
                context.Dispose();
                form.Dispose();
            }
        }

        private static void Pick(Control selection, string bookmark)
        {
            ComboBox list = Find<ComboBox>(Find<BookmarkDropDownControl>(selection, "bookmarkDropDownControl"), "comboBox");
            list.SelectedItem = list.Items.Cast<object>().Single(item => item.ToString() == bookmark);
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First();
        }

        private static object Get(object owner, string field)
        {
            return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Call(object owner, string method, params object[] arguments)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);
        }

        [Fact]
        public void JobFileOpenedAgainAndFromTheRecentListKeepsASplitAtASpace()
        {
            string folder;
            CopyProfile job = Job(Stores(out folder), CopyCopyMode.GetTransferCopyMode());
            Set(job.First(), "first", new FM.SplitSource { SourceField = "fullname", NewlineSplit = false, StringSplit = true, StdInputString = " ", StdOutputString = "{0}" });
            string name = "job " + Guid.NewGuid();
            string path = Path.Combine(folder, "job.dbp");
            ProfileManager.SaveWithCompletePath(path, new StoredProfile(name, job));
            ProfileManager.GetRecentFolder().AddStoredProfile(ProfileManager.Load(path), true);
            StoredProfile recent = ProfileManager.GetRecentFolder().GetProfileEnumerator().First();
            ProfileManager.GetRecentFolder().DeleteProfile(name);
            Assert.Equal(name, recent.Name);
            Assert.Equal(" ", ((FM.SplitSource)((CopyProfile)recent.Profile).First().GetFieldMapping("first").Source).StdInputString);
        }

        [Fact]
        public void ConversionOptionsWindowRefusesAnUnknownCultureAndWritesTheOptionsOnOk()
        {
            ConverterProfile options = new ConverterProfile();
            using (ConvertOptionsWindow window = new ConvertOptionsWindow(options))
            {
                window.Show();
                ((TextBox)Get(window, "trueBox")).Text = "yes";
                ((TextBox)Get(window, "falseBox")).Text = "no";
                ((ComboBox)Get(window, "dateInputBox")).Text = "no-such-culture";
                ((Button)Get(window, "okButton")).PerformClick();
                Assert.NotEqual("yes", options.BoolConverterProfile.DefaultBoolStringPair.True);
                ((ComboBox)Get(window, "dateInputBox")).Text = "de-DE";
                ((Button)Get(window, "okButton")).PerformClick();
            }
            Assert.Equal("yes", options.BoolConverterProfile.DefaultBoolStringPair.True);
            Assert.Equal("no", options.BoolConverterProfile.DefaultBoolStringPair.False);
            Assert.Equal("de-DE", options.DateTimeConverterProfile.InputCulture.Name);
        }
    }
}
