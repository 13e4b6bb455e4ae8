/*
 * Sets up and runs an export of one readable table from a source server to a destination the user
 * picks. The constructor fills the source side of a shared CopyProfile. The selection control's
 * ConnectionChanged event fills the destination side and suggests a name. The start/stop button
 * checks that name, puts a single table mapping into the profile and hands the profile to the
 * status control, which runs the copy. That control's start and completion events switch the
 * button between start and stop and show or hide the log button, and the save button writes a
 * clone of the profile to a job file.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.Controls.Special;
using zenmeVel.Properties;

namespace zenmeVel.Windows
{
    public class QuickExportWindow : ModernBaseWindow
    {
        private IServer sourceServer;
        private IReadableDataTable sourceTable;
        /// <summary>
        /// Destination container for the new table; null until ConnectionChanged fires, and the
        /// name check reads its children.
        /// </summary>
        protected ITableParent tableParent;
        private IContainer components;
        private TabControl tabControl;
        private TabPage destinationTabPage;
        private Button nextButton;
        private Label nameLabel;
        private TextBox tableNameBox;
        private ServerDatabaseSelectionControl serverDatabaseSelectionControl;
        private TabPage processtabPage;
        private CopyStatusReportControl copyStatusReportControl;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        private Label number3;
        private Label label7;
        private Button saveButton;
        private LogButton logButton;
        /// <summary>
        /// ServerA holds the source and ServerB the chosen destination; each start replaces its
        /// table mappings.
        /// </summary>
        protected CopyProfile copyProfile = new CopyProfile();

        public QuickExportWindow(IServer server, IReadableDataTable table)
        {
            if ((server == null) || (table == null))
            {
                throw new ArgumentNullException();
            }
            this.sourceServer = server;
            this.sourceTable = table;
            InitializeComponent();
            RestorePositions();
            // Set after InitializeComponent, because the designer code sets CurrentCopyMode to
            // null.
            serverDatabaseSelectionControl.CurrentCopyMode = new ExportCopyMode();
            this.copyProfile.ServerA.Server = server;
            this.copyProfile.ServerA.Module = zenmeVel.dbEngine.ModuleManager.GetModuleManager().GetModuleFromServer(server);
            this.copyProfile.CopyMode = new ExportCopyMode();
            this.copyStatusReportControl.ProcessStarted += new EventHandler(copyStatusReportControl_ProcessStarted);
            this.copyStatusReportControl.ProcessCompleted += new EventHandler<CopyStatusReportControl.ProcessCompletedEventArgs>(copyStatusReportControl_ProcessCompleted);
        }

        /// <summary>
        /// Restores the start look and exposes the XML log produced by the finished run.
        /// </summary>
        private void copyStatusReportControl_ProcessCompleted(object sender, CopyStatusReportControl.ProcessCompletedEventArgs e)
        {
            this.nextButton.Image = zenmeVel.Properties.Resources.start;
            this.nextButton.Text = Resources.StartButton;
            this.logButton.Visible = true;
            this.logButton.LogFile = e.XmlLogFile;
        }

        /// <summary>
        /// Hides the log button and clears its file while a run is active, so a previous run's log
        /// is not offered.
        /// </summary>
        private void copyStatusReportControl_ProcessStarted(object sender, EventArgs e)
        {
            this.nextButton.Image = zenmeVel.Properties.Resources.stop;
            this.nextButton.Text = Resources.StopButton;
            this.logButton.LogFile = "";
            this.logButton.Visible = false;
        }


        public IServer SourceServer
        {
            get
            {
                return this.sourceServer;
            }
        }

        public IReadableDataTable SourceTable
        {
            get
            {
                return this.sourceTable;
            }
        }

        /// <summary>
        /// Acts as a toggle: NotStarted begins a run, Started stops it, and any other status leaves
        /// the click with no effect.
        /// </summary>
        private void startButton_Click(object sender, EventArgs e)
        {
            if (this.copyStatusReportControl.Started == CopyStatusReportControl.CopyStatus.NotStarted)
            {
                // With AutoValidate disabled on the form, this call is where
                // tableNameBox_Validating runs, so a bad name blocks the start here.
                if (this.ValidateChildren())
                {
                    // One schema clone serves as both the source and destination schema, because
                    // the destination is only a VirtualTable named from the text box.
                    DataTable ssourceSchemaTable = this.sourceTable.GetSchemaTable().Clone();
                    VirtualTable vt = new VirtualTable(this.tableParent, this.tableNameBox.Text);
                    TableMapping tm = new TableMapping();
                    tm.DataSource = this.sourceTable;
                    tm.DataDestination = vt;
                    tm.SetupDefaultFieldMapping(this.copyProfile.CopyMode, ssourceSchemaTable, ssourceSchemaTable);
                    // Clearing first keeps repeated starts from piling up mappings in the shared
                    // profile.
                    copyProfile.RemoveAllTableMappings();
                    copyProfile.AddTableMapping(tm);
                    // Switches to the process tab before the profile is loaded and the run begins.
                    this.tabControl.SelectedIndex = 1;
                    this.copyStatusReportControl.Refresh(copyProfile);
                    this.copyStatusReportControl.StartProcess();
                }
            }
            else if (this.copyStatusReportControl.Started == CopyStatusReportControl.CopyStatus.Started)
            {
                this.copyStatusReportControl.StopProcess();
            }
        }

        /// <summary>
        /// Checks run in order: a missing destination fails with no error text, an empty name
        /// fails, and a name equal to an existing table's ToString fails. The comparison is exact
        /// and case-sensitive, so "orders" passes when "Orders" exists.
        /// </summary>
        private void tableNameBox_Validating(object sender, CancelEventArgs e)
        {
            // ConnectionChanged falls back to the server when it is an ITableParent, so this
            // mainly rejects a destination with no usable parent.
            if ((this.copyProfile.ServerB.Server == null) || ((!(this.copyProfile.ServerB.Server is ITableParent)) && (this.tableParent == null)))
            {
                e.Cancel = true;
                return;
            }
            if (this.tableNameBox.Text == "")
            {
                e.Cancel = true;
                this.SetErrorText(this.tableNameBox, Resources.ThetablenamecannotbeemptyP);
                return;
            }
            ReadOnlyCollection<INode> childs = this.tableParent.GetChilds(false, typeof(zenmeVel.ModuleInterface.Interfaces.Nodes.Flags.ITable));
            foreach (INode child in childs)
            {
                if (child.ToString() == this.tableNameBox.Text)
                {
                    e.Cancel = true;
                    this.SetErrorText(this.tableNameBox, Resources.PleasetypeinauniquetablefilenameP);
                    return;
                }
            }
            e.Cancel = false;
            this.SetErrorText(this.tableNameBox, "");
        }

        private void serverDatabaseSelectionControl_ConnectionChanged(object sender, IServer server, IModule module, ITableParent tableParent, bool valid)
        {
            // A null tableParent from the control falls back to the server if it can hold tables;
            // otherwise it stays null.
            this.tableParent = tableParent ?? (server as ITableParent);
            this.copyProfile.ServerB.Server = server;
            this.copyProfile.ServerB.Module = module;
            if (this.copyProfile.ServerB.Module is IFileModule)
            {
                this.nameLabel.Text = Resources.PleaseTypeInAUniqueFileName;
            }
            else
            {
                this.nameLabel.Text = Resources.PleaseTypeInAUniqueTableName;
            }
            // Each connection change resets the name to the source table's name, discarding any
            // edit already typed.
            this.tableNameBox.Text = this.sourceTable.ToString();

            if (this.copyProfile.ServerB.Server is FileServer)
            {
                // For a file destination the default extension is appended, e.g. source
                // "Customers" with extension "csv" gives "Customers.csv".
                this.tableNameBox.Text += "." + ((FileServer)this.copyProfile.ServerB.Server).DefaultFileExtension;
            }
        }
        private void serverDatabaseSelectionControl_SetErrorText(object sender, Control control, string text)
        {
            this.SetErrorText(control, text);
        }

        private void QuickExportWindow_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Numbers the name step after the control's own steps, e.g. LastNumber 2 shows "3.".
        /// </summary>
        private void serverDatabaseSelectionControl_LastNumberChanged(object sender, EventArgs e)
        {
            this.number3.Text = (this.serverDatabaseSelectionControl.LastNumber + 1).ToString() + ".";
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (this.copyProfile != null)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Copy Job File (*.dbp)|*.dbp";
                sfd.OverwritePrompt = true;
                // Uses the user's Personal folder when no earlier save folder was remembered.
                sfd.InitialDirectory = (string.IsNullOrEmpty(Settings.Default.LastJobSaveFolder)) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastJobSaveFolder;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The folder is remembered and saved before the write, so it is kept even if
                    // the save fails.
                    Settings.Default.LastJobSaveFolder = System.IO.Path.GetDirectoryName(sfd.FileName);
                    Settings.Default.Save();
                    try
                    {
                        // A clone is stored, named from the file name without extension, so
                        // "nightly.dbp" becomes profile "nightly".
                        CopyProfile profileClone = (CopyProfile)this.copyProfile.Clone();
                        zenmeVel.dbEngine.Configuration.StoredProfile sprofile = new zenmeVel.dbEngine.Configuration.StoredProfile(System.IO.Path.GetFileNameWithoutExtension(sfd.FileName), profileClone);
                        zenmeVel.dbEngine.Configuration.ProfileManager.SaveWithCompletePath(sfd.FileName, sprofile);
                    }
                    catch (Exception ex)
                    {
                        // Save failures are reported in a message box instead of propagating out
                        // of the click handler.
                        System.Windows.Forms.MessageBox.Show(ex.Message, Resources.Unabletosavefile, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: it creates and lays out the controls, wires the button, validation
        /// and selection-control handlers, and disables automatic validation; the status control's
        /// events are subscribed in the constructor instead.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuickExportWindow));
            this.tabControl = new TabControl();
            this.destinationTabPage = new TabPage();
            this.label7 = new Label();
            this.groupBox1 = new GroupBox();
            this.number3 = new Label();
            this.tableNameBox = new TextBox();
            this.nameLabel = new Label();
            this.serverDatabaseSelectionControl = new ServerDatabaseSelectionControl();
            this.pictureBox1 = new PictureBox();
            this.processtabPage = new TabPage();
            this.copyStatusReportControl = new CopyStatusReportControl();
            this.nextButton = new Button();
            this.saveButton = new Button();
            this.logButton = new LogButton();
            this.tabControl.SuspendLayout();
            this.destinationTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.processtabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.destinationTabPage);
            this.tabControl.Controls.Add(this.processtabPage);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // destinationTabPage
            // 
            this.destinationTabPage.Controls.Add(this.label7);
            this.destinationTabPage.Controls.Add(this.groupBox1);
            this.destinationTabPage.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.destinationTabPage, "destinationTabPage");
            this.destinationTabPage.Name = "destinationTabPage";
            this.destinationTabPage.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.number3);
            this.groupBox1.Controls.Add(this.tableNameBox);
            this.groupBox1.Controls.Add(this.nameLabel);
            this.groupBox1.Controls.Add(this.serverDatabaseSelectionControl);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // number3
            // 
            resources.ApplyResources(this.number3, "number3");
            this.number3.Name = "number3";
            // 
            // tableNameBox
            // 
            resources.ApplyResources(this.tableNameBox, "tableNameBox");
            this.tableNameBox.Name = "tableNameBox";
            this.tableNameBox.Validating += new CancelEventHandler(this.tableNameBox_Validating);
            // 
            // nameLabel
            // 
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // serverDatabaseSelectionControl
            // 
            this.serverDatabaseSelectionControl.BackColor = Color.Transparent;
            this.serverDatabaseSelectionControl.CurrentCopyMode = null;
            resources.ApplyResources(this.serverDatabaseSelectionControl, "serverDatabaseSelectionControl");
            this.serverDatabaseSelectionControl.Name = "serverDatabaseSelectionControl";
            this.serverDatabaseSelectionControl.StartNumber = 1;
            this.serverDatabaseSelectionControl.ConnectionChanged += new ServerDatabaseSelectionControl.ConnectionChangedHandler(this.serverDatabaseSelectionControl_ConnectionChanged);
            this.serverDatabaseSelectionControl.LastNumberChanged += new EventHandler(this.serverDatabaseSelectionControl_LastNumberChanged);
            this.serverDatabaseSelectionControl.SetErrorText += new ServerDatabaseSelectionControl.SetErrorTextHandler(this.serverDatabaseSelectionControl_SetErrorText);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = zenmeVel.Properties.Resources.export_source;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // processtabPage
            // 
            this.processtabPage.Controls.Add(this.copyStatusReportControl);
            resources.ApplyResources(this.processtabPage, "processtabPage");
            this.processtabPage.Name = "processtabPage";
            this.processtabPage.UseVisualStyleBackColor = true;
            // 
            // copyStatusReportControl
            // 
            resources.ApplyResources(this.copyStatusReportControl, "copyStatusReportControl");
            this.copyStatusReportControl.Name = "copyStatusReportControl";
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Image = zenmeVel.Properties.Resources.fwd;
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = false;
            this.nextButton.Click += new EventHandler(this.startButton_Click);
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Image = zenmeVel.Properties.Resources.save;
            this.saveButton.Name = "saveButton";
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // logButton
            // 
            resources.ApplyResources(this.logButton, "logButton");
            this.logButton.LogFile = "";
            this.logButton.Name = "logButton";
            // 
            // QuickExportWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.Disable;
            this.Controls.Add(this.logButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.nextButton);
            this.Name = "QuickExportWindow";
            this.ShowInTaskbar = true;
            this.Load += new EventHandler(this.QuickExportWindow_Load);
            this.Controls.SetChildIndex(this.nextButton, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.Controls.SetChildIndex(this.saveButton, 0);
            this.Controls.SetChildIndex(this.logButton, 0);
            this.tabControl.ResumeLayout(false);
            this.destinationTabPage.ResumeLayout(false);
            this.destinationTabPage.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.processtabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
