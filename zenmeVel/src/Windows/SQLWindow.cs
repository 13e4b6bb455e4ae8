/*
 * Gives a window for editing SQL text in a rich text box, running it through an ISQLExecutable set
 * by the caller, and showing the result table in a ViewerControl beneath it. The caller sets
 * SQLExecutable, which also sets the window title, and may fill in the text with setQuery. The run
 * handler passes the text and an empty DataTable to ExecuteSQL, then passes that same table to the
 * viewer. The file handlers keep actualFileName so that Save can rewrite the last opened or saved
 * file, and Open and Save As also store the folder in user settings. Both export handlers put grid
 * data into a table on a new LDSServer and open a QuickExportWindow on it.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.Controls;
using zenmeVel.Controls.Special;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.Properties;

#endregion

namespace zenmeVel.Windows
{
    public class SQLWindow : BaseWindow
    {
        #region Properties

        /// <summary>
        /// Target that runs the query text. It is null until the SQLExecutable setter assigns one,
        /// and while it is null the run handler returns at once.
        /// </summary>
        protected ISQLExecutable sqlExecutable;
        /// <summary>
        /// Path of the file last opened or written through Save As. It is null after construction
        /// and after New, which makes Save fall through to Save As.
        /// </summary>
        private string actualFileName;
        /// <summary>
        /// Owns components created with this container, such as extraWindowImageList, and is
        /// disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ToolStripContainer sqlToolStripContainer;
        private MenuStrip sqlMenuStrip;
        private ImageList extraWindowImageList;
        private ToolStripMenuItem dateiToolStripMenuItem;
        private ToolStripMenuItem neuToolStripMenuItem;
        private ToolStripMenuItem öffnenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem speichernToolStripMenuItem;
        private ToolStripMenuItem speichernunterToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem beendenToolStripMenuItem;
        private ToolStripMenuItem bearbeitenToolStripMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem alleauswählenToolStripMenuItem;
        private ViewerControl viewerControl;
        private SplitContainer sqlSplitter;
        private RichTextBox sqlTextBox;
        private ToolStrip sqlToolStrip;
        private ToolStripButton neuToolStripButton;
        private ToolStripButton öffnenToolStripButton;
        private ToolStripButton speichernToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton ausschneidenToolStripButton;
        private ToolStripButton kopierenToolStripButton;
        private ToolStripButton einfügenToolStripButton;
        private ToolStripMenuItem sQLToolStripMenuItem;
        private ToolStripMenuItem executeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripDropDownButton exportButton;
        private ToolStripMenuItem quickExportSelectedcellsToolStripMenuItem;
        private ToolStripMenuItem exportDisplayedRecordsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton runButton;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem reportAbugToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        #endregion

        #region Constructors

        public SQLWindow()
        {
            InitializeComponent();
            // Called only after InitializeComponent, so it runs against the fully built form.
            RestorePositions();
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Setting the target also retitles the window. With null the title is just the SQL
        /// resource text; otherwise it is the target's string form, then " : ", then that text. In
        /// both cases the status line is reset to Ready.
        /// </summary>
        public ISQLExecutable SQLExecutable
        {
            get { return (sqlExecutable); }
            set
            {
                sqlExecutable = value;
                if (sqlExecutable == null)
                {
                    Text = Resources.SQL;
                }

                else
                {
                    Text = sqlExecutable + " : " + Resources.SQL;
                }

                SetStatusText(Resources.Ready);
            }
        }

        #endregion

        #region Event Handlers

        private void viewerControl_ViewerError(Exception exception)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the whole editor text but leaves actualFileName alone, so a later Save still
        /// writes to the file opened or saved before, if any.
        /// </summary>
        public void setQuery(string query)
        {
            sqlTextBox.Text = query;
        }

        /// <summary>
        /// Shared by the Run toolbar button and the Execute item of the SQL menu. Only null or
        /// empty text is skipped; text made only of whitespace is still sent to ExecuteSQL.
        /// </summary>
        private void runButton_Click(object sender, EventArgs e)
        {
            if (sqlExecutable == null || string.IsNullOrEmpty(sqlTextBox.Text))
            {
                return;
            }

            try
            {
                // Handed to ExecuteSQL while still empty and then passed to the viewer, so result
                // rows reach the grid through this table and not through SQLResult.
                DataTable sqlSelectResultSchemaTable = new DataTable();
                // Elapsed milliseconds come from two TickCount readings. For example, 120450
                // before and 120730 after gives 280, which becomes the third value in the status
                // text.
                int ticks = Environment.TickCount;
                SQLResult sqlSelectResult = sqlExecutable.ExecuteSQL(sqlSelectResultSchemaTable, sqlTextBox.Text);
                ticks = Environment.TickCount - ticks;
                // DataReturned is checked first, so the row count is read only for results that
                // returned data. Above 10000 rows the user must confirm. Answering No
                // leaves the previous grid contents in place, but the status line below is still
                // updated.
                if (sqlSelectResult.DataReturned && sqlSelectResult.Selected > 10000)
                {
                    if (MessageBox.Show(Resources.MoreThan10000,
                                        Resources.Information, MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The viewer also gets the query text cut to at most 500 characters. A
                        // 1200-character query passes its first 500, and a 40-character one passes
                        // all 40.
                        viewerControl.SetExternalDataSchemaTable(sqlSelectResultSchemaTable,
                            sqlTextBox.Text.Substring(0, Math.Min(500, sqlTextBox.Text.Length)));
                    }
                }

                else
                {
                    // Results of 10000 rows or fewer, and results that returned no data, go
                    // straight to the viewer.
                    viewerControl.SetExternalDataSchemaTable(sqlSelectResultSchemaTable,
                    sqlTextBox.Text.Substring(0, Math.Min(500, sqlTextBox.Text.Length)));
                }

                // The SQLResult format string receives the selected rows, the affected rows and
                // the elapsed milliseconds, in that order.
                SetStatusText(string.Format(Resources.SQLResult, sqlSelectResult.Selected,
                    sqlSelectResult.Affected, ticks));
            }

            catch (Exception exception)
            {
                // An exception from execution or display ends up here, so the status line is not
                // set to a new result.
                MessageBox.Show(exception.Message, Resources.Information, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Used by both the Open menu item and the Open toolbar button. The dialog starts in the
        /// folder stored in settings, or in the user's documents folder when none is stored.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "SQL Script (*.sql)|*.sql|All Files (*.*)|*.*";
            dialog.InitialDirectory = string.IsNullOrEmpty(Settings.Default.LastSQLTextFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastSQLTextFolder;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The folder is saved before the file is read, so it is kept even when reading
                    // fails. actualFileName is set only after the read succeeds.
                    Settings.Default.LastSQLTextFolder = Path.GetDirectoryName(dialog.FileName);
                    Settings.Default.Save();
                    this.sqlTextBox.Text = File.ReadAllText(dialog.FileName);
                    actualFileName = dialog.FileName;
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, Resources.Openfileerror);
                }
            }
        }

        /// <summary>
        /// Also called by Save when no file name is known yet. The folder setting is stored before
        /// writing, and actualFileName changes only if the write succeeds.
        /// </summary>
        private void saveasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "SQL Script (*.sql)|*.sql|All Files (*.*)|*.*";
            dialog.InitialDirectory = string.IsNullOrEmpty(Settings.Default.LastSQLTextFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastSQLTextFolder;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Settings.Default.LastSQLTextFolder = Path.GetDirectoryName(dialog.FileName);
                    Settings.Default.Save();
                    File.WriteAllText(dialog.FileName, this.sqlTextBox.Text);
                    actualFileName = dialog.FileName;
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, Resources.Savefileerror);
                }
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Null means this text has not been opened or saved since the window opened or since
            // New, so the user is asked for a file name.
            if (actualFileName == null)
            {
                saveasToolStripMenuItem_Click(sender, e);
            }

            else
            {
                try
                {
                    // Writes back to the stored path without a dialog and overwrites the file. If
                    // the write fails, actualFileName stays as it was.
                    File.WriteAllText(actualFileName, this.sqlTextBox.Text);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, Resources.Savefileerror);
                }
            }
        }

        /// <summary>
        /// Clears the editor and forgets the file name, so the next Save asks for one. The result
        /// grid is left as it is.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actualFileName = null;
            this.sqlTextBox.Text = "";
        }

        private void quickExportSelectedcellsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExportSelectedCells();
        }

        /// <summary>
        /// Reached from the export drop-down and from the viewer's ExportSelectedCellsEvent. A null
        /// table from the viewer means nothing is selected, and then only a message is shown.
        /// </summary>
        private void ExportSelectedCells()
        {
            DataTable dataTable = this.viewerControl.GetSelectedCellsDataTable();
            if (dataTable == null)
            {
                MessageBox.Show(Resources.TherearenocellsselectedP);
            }

            else
            {
                // Each call asks the LDS module for a new server and casts it to LDSServer; the
                // cast throws if a server of another type comes back.
                LDSServer lDSServer = (LDSServer)dbEngine.ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
                // The selected-cells table is handed to the server as returned by the viewer, with
                // no Copy() as in the displayed-records export.
                DataTable tableToCopy = dataTable;
                ITable table = lDSServer.AddTableToServer(tableToCopy);
                // Only a table the server returns as IReadableDataTable can be opened in
                // QuickExportWindow; any other type gets a message.
                if (table is IReadableDataTable)
                {
                    QuickExportWindow quickExportWindow = new QuickExportWindow(lDSServer, (IReadableDataTable)table);
                    quickExportWindow.Show();
                }

                else
                {
                    MessageBox.Show(Resources.ThistabledoesnotsupportexportfunctionalityP);
                }
            }
        }

        private void exportDisplayedRecordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataTable currentDataTable = this.viewerControl.GetCurrentDataTable();
            if (currentDataTable == null)
            {
                MessageBox.Show(Resources.ThereisnotabledisplayedP);
            }

            else
            {
                LDSServer lDSServer = (LDSServer)dbEngine.ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
                // Copy() gives the server a separate DataTable with the same schema and rows, so
                // the server is not handed the table object the viewer holds.
                DataTable tableToCopy = currentDataTable.Copy();
                ITable table = lDSServer.AddTableToServer(tableToCopy);
                if (table is IReadableDataTable)
                {
                    QuickExportWindow quickExportWindow = new QuickExportWindow(lDSServer, (IReadableDataTable)table);
                    quickExportWindow.Show();
                }

                else
                {
                    MessageBox.Show(Resources.ThistabledoesnotsupportexportfunctionalityP);
                }
            }
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void alleauswählenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.sqlTextBox.SelectAll();
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.sqlTextBox.Cut();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.sqlTextBox.Copy();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.sqlTextBox.Paste();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            // Modal, with this window as owner.
            aboutBox.ShowDialog(this);
        }

        private void reportAbugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReportErrorForm reportErrorForm = new ReportErrorForm();
            // Shown modally, without an owner being passed.
            reportErrorForm.ShowDialog();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Opens the support page in a browser through BrowserOpener.
            BrowserOpener.OpenURL("http://www.product-site.example/support");
        }

        private void viewerControl_ExportSelectedCellsEvent(object sender, EventArgs e)
        {
            this.ExportSelectedCells();
        }

        #endregion

        /// <summary>
        /// Disposes the components container, which owns extraWindowImageList, only when disposing
        /// is true, then leaves the rest to the base class.
        /// </summary>
        protected override void  Dispose(bool disposing)
        {
 	 	    if (disposing && (components != null)) 
            {
				components.Dispose();
			}
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and applies texts and layout from this form's resource file. It
        /// wires the menu items and toolbar buttons to the handlers above, where several pairs
        /// share one handler. Layout stays suspended until all settings are in place.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLWindow));
            this.sqlToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.sqlSplitter = new System.Windows.Forms.SplitContainer();
            this.sqlTextBox = new System.Windows.Forms.RichTextBox();
            this.viewerControl = new zenmeVel.Controls.Special.ViewerControl();
            this.sqlToolStrip = new System.Windows.Forms.ToolStrip();
            this.neuToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.öffnenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.speichernToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ausschneidenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.kopierenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.einfügenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.exportButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.quickExportSelectedcellsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportDisplayedRecordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.runButton = new System.Windows.Forms.ToolStripButton();
            this.sqlMenuStrip = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.neuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.öffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.speichernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.speichernunterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.alleauswählenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sQLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.executeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportAbugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extraWindowImageList = new System.Windows.Forms.ImageList(this.components);
            this.sqlToolStripContainer.ContentPanel.SuspendLayout();
            this.sqlToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.sqlToolStripContainer.SuspendLayout();
            this.sqlSplitter.Panel1.SuspendLayout();
            this.sqlSplitter.Panel2.SuspendLayout();
            this.sqlSplitter.SuspendLayout();
            this.sqlToolStrip.SuspendLayout();
            this.sqlMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // sqlToolStripContainer
            // 
            resources.ApplyResources(this.sqlToolStripContainer, "sqlToolStripContainer");
            // 
            // sqlToolStripContainer.BottomToolStripPanel
            // 
            resources.ApplyResources(this.sqlToolStripContainer.BottomToolStripPanel, "sqlToolStripContainer.BottomToolStripPanel");
            this.sqlToolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // sqlToolStripContainer.ContentPanel
            // 
            resources.ApplyResources(this.sqlToolStripContainer.ContentPanel, "sqlToolStripContainer.ContentPanel");
            this.sqlToolStripContainer.ContentPanel.Controls.Add(this.sqlSplitter);
            // 
            // sqlToolStripContainer.LeftToolStripPanel
            // 
            resources.ApplyResources(this.sqlToolStripContainer.LeftToolStripPanel, "sqlToolStripContainer.LeftToolStripPanel");
            this.sqlToolStripContainer.LeftToolStripPanelVisible = false;
            this.sqlToolStripContainer.Name = "sqlToolStripContainer";
            // 
            // sqlToolStripContainer.RightToolStripPanel
            // 
            resources.ApplyResources(this.sqlToolStripContainer.RightToolStripPanel, "sqlToolStripContainer.RightToolStripPanel");
            this.sqlToolStripContainer.RightToolStripPanelVisible = false;
            // 
            // sqlToolStripContainer.TopToolStripPanel
            // 
            resources.ApplyResources(this.sqlToolStripContainer.TopToolStripPanel, "sqlToolStripContainer.TopToolStripPanel");
            this.sqlToolStripContainer.TopToolStripPanel.Controls.Add(this.sqlMenuStrip);
            this.sqlToolStripContainer.TopToolStripPanel.Controls.Add(this.sqlToolStrip);
            // 
            // sqlSplitter
            // 
            resources.ApplyResources(this.sqlSplitter, "sqlSplitter");
            this.sqlSplitter.Name = "sqlSplitter";
            // 
            // sqlSplitter.Panel1
            // 
            resources.ApplyResources(this.sqlSplitter.Panel1, "sqlSplitter.Panel1");
            this.sqlSplitter.Panel1.Controls.Add(this.sqlTextBox);
            // 
            // sqlSplitter.Panel2
            // 
            resources.ApplyResources(this.sqlSplitter.Panel2, "sqlSplitter.Panel2");
            this.sqlSplitter.Panel2.Controls.Add(this.viewerControl);
            // 
            // sqlTextBox
            // 
            resources.ApplyResources(this.sqlTextBox, "sqlTextBox");
            this.sqlTextBox.Name = "sqlTextBox";
            // 
            // viewerControl
            // 
            resources.ApplyResources(this.viewerControl, "viewerControl");
            this.viewerControl.Name = "viewerControl";
            this.viewerControl.ViewerError += new zenmeVel.Controls.Special.ViewerControl.ViewerErrorHandler(this.viewerControl_ViewerError);
            this.viewerControl.ExportSelectedCellsEvent += new System.EventHandler(this.viewerControl_ExportSelectedCellsEvent);
            // 
            // sqlToolStrip
            // 
            resources.ApplyResources(this.sqlToolStrip, "sqlToolStrip");
            this.sqlToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.sqlToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuToolStripButton,
            this.öffnenToolStripButton,
            this.speichernToolStripButton,
            this.toolStripSeparator1,
            this.ausschneidenToolStripButton,
            this.kopierenToolStripButton,
            this.einfügenToolStripButton,
            this.toolStripSeparator7,
            this.exportButton,
            this.toolStripSeparator8,
            this.runButton});
            this.sqlToolStrip.Name = "sqlToolStrip";
            this.sqlToolStrip.Stretch = true;
            // 
            // neuToolStripButton
            // 
            resources.ApplyResources(this.neuToolStripButton, "neuToolStripButton");
            this.neuToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.neuToolStripButton.Name = "neuToolStripButton";
            this.neuToolStripButton.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // öffnenToolStripButton
            // 
            resources.ApplyResources(this.öffnenToolStripButton, "öffnenToolStripButton");
            this.öffnenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.öffnenToolStripButton.Name = "öffnenToolStripButton";
            this.öffnenToolStripButton.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // speichernToolStripButton
            // 
            resources.ApplyResources(this.speichernToolStripButton, "speichernToolStripButton");
            this.speichernToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.speichernToolStripButton.Name = "speichernToolStripButton";
            this.speichernToolStripButton.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // ausschneidenToolStripButton
            // 
            resources.ApplyResources(this.ausschneidenToolStripButton, "ausschneidenToolStripButton");
            this.ausschneidenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ausschneidenToolStripButton.Name = "ausschneidenToolStripButton";
            this.ausschneidenToolStripButton.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // kopierenToolStripButton
            // 
            resources.ApplyResources(this.kopierenToolStripButton, "kopierenToolStripButton");
            this.kopierenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.kopierenToolStripButton.Name = "kopierenToolStripButton";
            this.kopierenToolStripButton.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // einfügenToolStripButton
            // 
            resources.ApplyResources(this.einfügenToolStripButton, "einfügenToolStripButton");
            this.einfügenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.einfügenToolStripButton.Name = "einfügenToolStripButton";
            this.einfügenToolStripButton.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // exportButton
            // 
            resources.ApplyResources(this.exportButton, "exportButton");
            this.exportButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quickExportSelectedcellsToolStripMenuItem,
            this.exportDisplayedRecordsToolStripMenuItem});
            this.exportButton.Image = global::zenmeVel.Properties.Resources.newRecordHS;
            this.exportButton.Name = "exportButton";
            // 
            // quickExportSelectedcellsToolStripMenuItem
            // 
            resources.ApplyResources(this.quickExportSelectedcellsToolStripMenuItem, "quickExportSelectedcellsToolStripMenuItem");
            this.quickExportSelectedcellsToolStripMenuItem.Name = "quickExportSelectedcellsToolStripMenuItem";
            this.quickExportSelectedcellsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.quickExportSelectedcellsToolStripMenuItem.Click += new System.EventHandler(this.quickExportSelectedcellsToolStripMenuItem_Click);
            // 
            // exportDisplayedRecordsToolStripMenuItem
            // 
            resources.ApplyResources(this.exportDisplayedRecordsToolStripMenuItem, "exportDisplayedRecordsToolStripMenuItem");
            this.exportDisplayedRecordsToolStripMenuItem.Name = "exportDisplayedRecordsToolStripMenuItem";
            this.exportDisplayedRecordsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.exportDisplayedRecordsToolStripMenuItem.Click += new System.EventHandler(this.exportDisplayedRecordsToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // runButton
            // 
            resources.ApplyResources(this.runButton, "runButton");
            this.runButton.Image = global::zenmeVel.Properties.Resources.start;
            this.runButton.Name = "runButton";
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // sqlMenuStrip
            // 
            resources.ApplyResources(this.sqlMenuStrip, "sqlMenuStrip");
            this.sqlMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.bearbeitenToolStripMenuItem,
            this.sQLToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.sqlMenuStrip.Name = "sqlMenuStrip";
            // 
            // dateiToolStripMenuItem
            // 
            resources.ApplyResources(this.dateiToolStripMenuItem, "dateiToolStripMenuItem");
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuToolStripMenuItem,
            this.öffnenToolStripMenuItem,
            this.toolStripSeparator,
            this.speichernToolStripMenuItem,
            this.speichernunterToolStripMenuItem,
            this.toolStripSeparator2,
            this.beendenToolStripMenuItem});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            this.dateiToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // neuToolStripMenuItem
            // 
            resources.ApplyResources(this.neuToolStripMenuItem, "neuToolStripMenuItem");
            this.neuToolStripMenuItem.Name = "neuToolStripMenuItem";
            this.neuToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.neuToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // öffnenToolStripMenuItem
            // 
            resources.ApplyResources(this.öffnenToolStripMenuItem, "öffnenToolStripMenuItem");
            this.öffnenToolStripMenuItem.Name = "öffnenToolStripMenuItem";
            this.öffnenToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.öffnenToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            this.toolStripSeparator.Name = "toolStripSeparator";
            // 
            // speichernToolStripMenuItem
            // 
            resources.ApplyResources(this.speichernToolStripMenuItem, "speichernToolStripMenuItem");
            this.speichernToolStripMenuItem.Name = "speichernToolStripMenuItem";
            this.speichernToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.speichernToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // speichernunterToolStripMenuItem
            // 
            resources.ApplyResources(this.speichernunterToolStripMenuItem, "speichernunterToolStripMenuItem");
            this.speichernunterToolStripMenuItem.Name = "speichernunterToolStripMenuItem";
            this.speichernunterToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.speichernunterToolStripMenuItem.Click += new System.EventHandler(this.saveasToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // beendenToolStripMenuItem
            // 
            resources.ApplyResources(this.beendenToolStripMenuItem, "beendenToolStripMenuItem");
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // bearbeitenToolStripMenuItem
            // 
            resources.ApplyResources(this.bearbeitenToolStripMenuItem, "bearbeitenToolStripMenuItem");
            this.bearbeitenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator5,
            this.alleauswählenToolStripMenuItem});
            this.bearbeitenToolStripMenuItem.Name = "bearbeitenToolStripMenuItem";
            this.bearbeitenToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // cutToolStripMenuItem
            // 
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // alleauswählenToolStripMenuItem
            // 
            resources.ApplyResources(this.alleauswählenToolStripMenuItem, "alleauswählenToolStripMenuItem");
            this.alleauswählenToolStripMenuItem.Name = "alleauswählenToolStripMenuItem";
            this.alleauswählenToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.alleauswählenToolStripMenuItem.Click += new System.EventHandler(this.alleauswählenToolStripMenuItem_Click);
            // 
            // sQLToolStripMenuItem
            // 
            resources.ApplyResources(this.sQLToolStripMenuItem, "sQLToolStripMenuItem");
            this.sQLToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.executeToolStripMenuItem});
            this.sQLToolStripMenuItem.Name = "sQLToolStripMenuItem";
            this.sQLToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // executeToolStripMenuItem
            // 
            resources.ApplyResources(this.executeToolStripMenuItem, "executeToolStripMenuItem");
            this.executeToolStripMenuItem.Image = global::zenmeVel.Properties.Resources.start;
            this.executeToolStripMenuItem.Name = "executeToolStripMenuItem";
            this.executeToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.executeToolStripMenuItem.Click += new System.EventHandler(this.runButton_Click);
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reportAbugToolStripMenuItem,
            this.toolStripMenuItem6,
            this.toolStripMenuItem1,
            this.toolStripSeparator3,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // reportAbugToolStripMenuItem
            // 
            resources.ApplyResources(this.reportAbugToolStripMenuItem, "reportAbugToolStripMenuItem");
            this.reportAbugToolStripMenuItem.Name = "reportAbugToolStripMenuItem";
            this.reportAbugToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.reportAbugToolStripMenuItem.Click += new System.EventHandler(this.reportAbugToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // aboutToolStripMenuItem
            // 
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // extraWindowImageList
            // 
            this.extraWindowImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("extraWindowImageList.ImageStream")));
            this.extraWindowImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.extraWindowImageList.Images.SetKeyName(0, "text.png");
            this.extraWindowImageList.Images.SetKeyName(1, "image.png");
            this.extraWindowImageList.Images.SetKeyName(2, "html.png");
            // 
            // SQLWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sqlToolStripContainer);
            this.MainMenuStrip = this.sqlMenuStrip;
            this.Name = "SQLWindow";
            this.ShowInTaskbar = true;
            this.Controls.SetChildIndex(this.sqlToolStripContainer, 0);
            this.sqlToolStripContainer.ContentPanel.ResumeLayout(false);
            this.sqlToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.sqlToolStripContainer.TopToolStripPanel.PerformLayout();
            this.sqlToolStripContainer.ResumeLayout(false);
            this.sqlToolStripContainer.PerformLayout();
            this.sqlSplitter.Panel1.ResumeLayout(false);
            this.sqlSplitter.Panel2.ResumeLayout(false);
            this.sqlSplitter.ResumeLayout(false);
            this.sqlToolStrip.ResumeLayout(false);
            this.sqlToolStrip.PerformLayout();
            this.sqlMenuStrip.ResumeLayout(false);
            this.sqlMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
