/*
 * Main viewer window that browses a server's tables in tabs and pages through their rows. Ribbon
 * buttons and keyboard shortcuts both go through shared ApplicationCommands, whose Executed
 * handlers are attached in the constructor and act on the ViewerControl of the selected tab. The
 * fields table, filter and tableRows always describe the selected tab. Loading a table, switching
 * tabs and reloading refresh them, then LoadFilter copies the filter into the input boxes and
 * SaveLimitInput copies the boxes back before a reload. Bookmarks, recent entries and module menus
 * are rebuilt from BookmarkManager and ModuleManager whenever a bookmark folder reports
 * FolderInvalid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using zenmeVel.Controls.Special;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.Windows;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.Viewer.Properties;
using Elegant.Ui;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Classes.Support;
using zenmeVel.dbEngine.CopyProcess;
using zenmeVel.ModuleInterface.Classes.Support.Results;
using zenmeVel.ModuleInterface.Classes.Server;
using System.Drawing;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.CommonUtils.Utilities;
using Button = Elegant.Ui.Button;
using ContextMenu = Elegant.Ui.ContextMenu;
using Control = System.Windows.Forms.Control;
using TabPage = System.Windows.Forms.TabPage;
using MessageBox = System.Windows.Forms.MessageBox;
using Application = System.Windows.Forms.Application;

namespace zenmeVel.Viewer
{
    public partial class Viewer : ModernBaseMainWindow
    {

        /// <summary>
        /// Path given at construction; it is only opened in Viewer_Shown, so the window is already
        /// visible when a profile or bookmark loads.
        /// </summary>
        private string fileToOpen;

        /// <summary>
        /// The server currently opened.
        /// </summary>
        protected IServer server;

        /// <summary>
        /// Paging state (limit, position, limit on/off) of the selected tab. CreateViewerControl
        /// and LoadTable replace it with a new Filter, and a tab switch takes it from the tab's
        /// control.
        /// </summary>
        private Filter filter = null;
        /// <summary>
        /// Total row count reported by the last SelectResult, or null when the count is unknown.
        /// MoveToLast does nothing while it is null, and MoveFwd then has no end check.
        /// </summary>
        private ulong? tableRows = 0;
        /// <summary>
        /// Holds the table of the selected tab. Switching tabs updates it, together with the filter
        /// and the row count.
        /// </summary>
        private IBrowseableDataTable table;

        /// <summary>
        /// Matches the FolderInvalid handler so that Viewer_FolderInvalid can marshal itself onto
        /// the UI thread with BeginInvoke.
        /// </summary>
        delegate void folder_FolderInvalidDelegate(object sender, EventArgs e);


        /// <summary>
        /// Initializes a new instance of the <see cref="Viewer"/> class.
        /// </summary>
        public Viewer(string fileToOpen)
        {
            // The designer must run first, because every later line uses controls it creates.
            InitializeComponent();

            // The three application-menu separators show their captions. Their height of 27 is the
            // same offset at which CreateModuleMenus places the first module button beneath
            // connectSeparator.
            saveAsSeparator.InformativenessFixedLevel = connectSeparator.InformativenessFixedLevel = bookmarksSeparator.InformativenessFixedLevel = "Elegant.Ui.ApplicationMenuSeparatorInformativenessLevel:SeparatorWithText";
            saveAsSeparator.Height = connectSeparator.Height = bookmarksSeparator.Height = 27;

            // Kept until Viewer_Shown, which passes it to OpenZenmeVelFile; null or empty means
            // nothing is opened.
            this.fileToOpen = fileToOpen;

           

            // The designer gives ribbon buttons CommandNames such as MoveFwd and Reload, and
            // ProcessCmdKey maps keys onto the same commands, so these handlers serve both buttons
            // and shortcuts.
            ApplicationCommands.SaveAsBookmark.Executed += new CommandExecutedEventHandler(SaveAsBookmark_Executed);
            ApplicationCommands.Copy.Executed += new CommandExecutedEventHandler(Copy_Executed);
            ApplicationCommands.Paste.Executed += new CommandExecutedEventHandler(Paste_Executed);
            ApplicationCommands.SelectAll.Executed += new CommandExecutedEventHandler(SelectAll_Executed);
            ApplicationCommands.SaveChanges.Executed += new CommandExecutedEventHandler(SaveChanges_Executed);
            ApplicationCommands.Open.Executed += new CommandExecutedEventHandler(Open_Executed);
            ApplicationCommands.Reload.Executed += new CommandExecutedEventHandler(Reload_Executed);
            ApplicationCommands.MoveToFirst.Executed += new CommandExecutedEventHandler(MoveToFirst_Executed);
            ApplicationCommands.MoveBwd.Executed += new CommandExecutedEventHandler(MoveBwd_Executed);
            ApplicationCommands.MoveFwd.Executed += new CommandExecutedEventHandler(MoveFwd_Executed);
            ApplicationCommands.MoveToLast.Executed += new CommandExecutedEventHandler(MoveToLast_Executed);
            ApplicationCommands.OpenSQLEditor.Executed += new CommandExecutedEventHandler(OpenSQLEditor_Executed);

            // The designer's first tab has no grid yet; it gets a ViewerControl here, which also
            // gives the window its first Filter.
            tabPage1.Controls.Add(CreateViewerControl());
            tableTabControl.SelectedIndexChanged += new EventHandler(tableTabControl_SelectedIndexChanged);

            // Until a table is loaded, the commands that act on it stay off.
            EnableToolbar(false);
            EnableLimitCommands(false);
        }

        /// <summary>
        /// The commands act on the selected tab: its table, its filter and its row count.
        /// </summary>
        private void tableTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns null when the selected tab holds no control named viewerControl; in that
            // case, or before any table is loaded, the previous tab's state stays in place.
            ViewerControl viewControl = getActiveViewerControl();
            if (viewControl == null || viewControl.BrowseableTable == null)
                return;
            table = viewControl.BrowseableTable;
            filter = viewControl.Filter;
            // The Tag holds the SelectResult that RefreshTableRowInformation stored when this tab
            // last loaded, so the row count and status text can be restored without querying
            // again.
            if (tableTabControl.SelectedTab.Tag is SelectResult)
                RefreshTableRowInformation(tableTabControl.SelectedTab.Tag as SelectResult);
            LoadFilter();
            EnableToolbar(true);
            EnableLimitCommands(filter.LimitEnabled);
        }

        /// <summary>
        /// Looks for the nearest node, starting with the table itself and then its ancestors, that
        /// can run SQL, and opens an editor bound to it. Nothing opens when no ancestor qualifies,
        /// including when no table is loaded.
        /// </summary>
        private void OpenSQLEditor_Executed(object sender, CommandExecutedEventArgs e)
        {
            //Get first ancestor with SQL feature
            INode node = table;
            bool found = false;
            while (node != null)
            {
                if (node is ISQLExecutable)
                {
                    found = true;
                    break;
                }
                node = node.ParentNode;
            }
            //Abort if not found/not SQL
            if (!found) return;

            //Query
            SQLWindow query = new SQLWindow();
            query.SQLExecutable = node as ISQLExecutable;
            query.Show();
        }

        /// <summary>
        /// Moves so that the last Limit rows are shown. With 120 rows and a limit of 50, the
        /// position becomes 70 and rows 70 to 119 appear; with 30 rows the position becomes 0.
        /// </summary>
        private void MoveToLast_Executed(object sender, CommandExecutedEventArgs e)
        {
            // Each navigation command first asks the active control whether reloading is allowed
            // and stops otherwise, before any filter value changes.
            if (!getActiveViewerControl().CheckAndAskIfReloadAllowed())
                return;

            //Abort if not activated/wrong input
            if (!limitBox.Checked || !SaveLimitInput() || tableRows == null)
                return;

            //Sets in position so the view will jump last limit parts
            if (tableRows < filter.Limit && tableRows != null)
                filter.Position = 0;
            else
                filter.Position = tableRows.Value - filter.Limit;

            //Load filter settings to input fields
            LoadFilter();

            //Open view in control with new filter front end
            if (getActiveViewerControl().ReloadTable(filter) != null)
            {
                // Removes a trailing " *" change marker from the tab text.
                RemoveChangeMarker();
            }
        }

        /// <summary>
        /// Advances by one page. With limit 50 and 120 rows, position 50 moves to 100; at 100,
        /// since 100 + 50 &gt;= 120, the command stops. When the row count is unknown, it keeps
        /// advancing.
        /// </summary>
        private void MoveFwd_Executed(object sender, CommandExecutedEventArgs e)
        {
            if (!getActiveViewerControl().CheckAndAskIfReloadAllowed())
                return;

            //Abort if not activated/wrong input
            if (!limitBox.Checked || !SaveLimitInput())
                return;

            //Abort if table end reached
            if (tableRows != null && filter.Position + filter.Limit >= tableRows)
                return;

            //Remove limit number of resultsets from control
            filter.Position += filter.Limit;

            //Load filter settings to input fields
            LoadFilter();

            //Open view in control with new filter front end
            if (getActiveViewerControl().ReloadTable(filter) != null)
            {
                // A successful reload replaces the grid contents, so the unsaved-changes marker on
                // the tab no longer applies.
                RemoveChangeMarker();
            }
        }

        /// <summary>
        /// Goes back one page without going below zero: position 30 with limit 50 becomes 0, and
        /// position 120 becomes 70.
        /// </summary>
        private void MoveBwd_Executed(object sender, CommandExecutedEventArgs e)
        {
            if (!getActiveViewerControl().CheckAndAskIfReloadAllowed())
                return;

            //Abort if not activated/wrong input
            if (!limitBox.Checked || !SaveLimitInput())
                return;

            //Abort if one is still at first resultset
            if (filter.Position == 0)
                return;

            //Remove limit number of resultsets from control
            if (filter.Position <= filter.Limit)
                filter.Position = 0;
            else
                filter.Position -= filter.Limit;

            //Load filter settings to input fields
            LoadFilter();

            //Open view in control with new filter front end
            if (getActiveViewerControl().ReloadTable(filter) != null)
            {
                // Cleared only when ReloadTable returned a result; after a failed reload the
                // marker stays.
                RemoveChangeMarker();
            }
        }

        /// <summary>
        /// Jumps to position 0. It still runs SaveLimitInput first so that an edited limit takes
        /// effect and invalid input stops the command.
        /// </summary>
        private void MoveToFirst_Executed(object sender, CommandExecutedEventArgs e)
        {
            if (!getActiveViewerControl().CheckAndAskIfReloadAllowed())
                return;

            //Abort if not activated/wrong input
            if (!limitBox.Checked || !SaveLimitInput())
                return;

            // Set after SaveLimitInput, which has just copied the position box into the filter;
            // this overrides that value.
            filter.Position = 0;

            //Load filter settings to input fields
            LoadFilter();

            // LoadFilter has already shown position 0, even if the reload below returns null.
            if (getActiveViewerControl().ReloadTable(filter) != null)
            {
                RemoveChangeMarker();
            }
        }

        /// <summary>
        /// Shared by the Reload command, the F5 key, Enter in the limit and position boxes, and the
        /// ReloadRequired event of viewer controls.
        /// </summary>
        private void Reload_Executed(object sender, CommandExecutedEventArgs e)
        {
            Reload();
        }

        /// <summary>
        /// Asks for a .dbb connection file, starting in the last folder used or in the user's
        /// documents folder, and opens it through OpenZenmeVelFile.
        /// </summary>
        private void Open_Executed(object sender, CommandExecutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Connection files (*.dbb)|*.dbb";
            dialog.InitialDirectory = String.IsNullOrEmpty(zenmeVel.Viewer.Properties.Settings.Default.LastOpenConnectionFolder) ?
                Environment.GetFolderPath(Environment.SpecialFolder.Personal) : zenmeVel.Viewer.Properties.Settings.Default.LastOpenConnectionFolder;
            if (dialog.ShowDialog() == DialogResult.OK)
            {

                // The folder is saved to user settings before the file opens, so it is kept even
                // when loading the file fails.
                zenmeVel.Viewer.Properties.Settings.Default.LastOpenConnectionFolder = Path.GetDirectoryName(dialog.FileName);
                zenmeVel.Viewer.Properties.Settings.Default.Save();
                
                // The dialog filter offers only .dbb files; OpenZenmeVelFile acts only when the
                // extension matches the bookmark or profile extension from settings.
                OpenZenmeVelFile(dialog.FileName);
            }
        }

        /// <summary>
        /// Saves the active grid's edits and then clears the tab's " *" marker.
        /// </summary>
        private void SaveChanges_Executed(object sender, CommandExecutedEventArgs e)
        {
            getActiveViewerControl().SaveChanges();
            RemoveChangeMarker();
        }

        /// <summary>
        /// The grid commands below forward to the ViewerControl of the selected tab.
        /// </summary>
        private void SelectAll_Executed(object sender, CommandExecutedEventArgs e)
        {
            getActiveViewerControl().GridSelectAll();
        }

        private void Paste_Executed(object sender, CommandExecutedEventArgs e)
        {
            getActiveViewerControl().GridPaste();
        }

        private void Copy_Executed(object sender, CommandExecutedEventArgs e)
        {
            getActiveViewerControl().GridCopy();
        }

        /// <summary>
        /// Stores the current server and table as a bookmark in the root folder under a name the
        /// user enters. The dialog reopens until a save succeeds, the user agrees to overwrite, or
        /// the dialog is cancelled.
        /// </summary>
        private void SaveAsBookmark_Executed(object sender, CommandExecutedEventArgs e)
        {
            InputBox AnyName = new InputBox(zenmeVel.Viewer.Properties.Resources.Bookmark, zenmeVel.Viewer.Properties.Resources.NameOfThisBookmark, "", false);
            // Each failed attempt reaches continue, which shows the same InputBox again; break
            // ends the loop after a successful save.
            while (AnyName.ShowDialog() == DialogResult.OK)
            {
                //Update with server and table
                StoredBookmark bookmark = new StoredBookmark(AnyName.Value, Server, table);
                // When the name already exists, a Yes answer overwrites it and ends the loop, and
                // No returns to the name prompt.
                try
                {
                    (BookmarkManager.GetRoot() as BookmarkFolder).AddStoredBookmark(bookmark);
                }
                catch (BookmarkAddedTwiceException)
                {
                    // Overwrite prompt; the bookmark is written again with the overwrite flag only
                    // on Yes.
                    if (MessageBox.Show(String.Format(zenmeVel.Viewer.Properties.Resources.DoYouWantToOverwriteTheExistingBookmark0, AnyName.Value),
                        Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        (BookmarkManager.GetRoot() as BookmarkFolder).AddStoredBookmark(bookmark, true);
                        break;
                    }
                    continue;
                }
                catch (DirectoryNotFoundException ex)
                {
                    // A DirectoryNotFoundException is shown as a bad-characters warning together
                    // with the exception text, and the user can enter another name.
                    MessageBox.Show(zenmeVel.Viewer.Properties.Resources.BadCharacters + "\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    continue;
                }
                catch
                {
                    // Any other failure shows a generic warning, and the prompt appears again.
                    MessageBox.Show(zenmeVel.Viewer.Properties.Resources.CannotSaveBookmark, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    continue;
                }
                // Reached only when the first AddStoredBookmark call succeeded.
                break;
            }
        }


        /// <summary>
        /// Gets the filename to open.
        /// </summary>
        /// <value>The filename to open.</value>
        public string FileToOpen
        {
            // The path passed to the constructor; Viewer_Shown opens it.
            get { return fileToOpen; }
        }


        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>The server.</value>
        /// <remarks>Tries to pre-select the table used the last time. If there is no previous table then it selects the first one in the tree.</remarks>
        public IServer Server
        {
            // The server most recently given to OpenTable.
            get { return server; }
            set
            {
                // Setting the server opens it with no preselected table, which for a FileServer
                // means its first browseable child is chosen.
                OpenTable(value, null);
            }
        }

        /// <summary>
        /// Opens the table.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="table">The table.</param>
        public void OpenTable(IServer server, IBrowseableDataTable table)
        {
            // A file server with no table requested opens on its first child, provided that child
            // is browseable; otherwise the tree is refreshed with no table selected.
            if (server is FileServer && table == null)
            {
                // Only element 0 is checked; a browseable table further down the list is not
                // chosen.
                ReadOnlyCollection<INode> list = server.GetChilds(true);
                if (list.Count >= 1)
                {
                    if (list[0] is IBrowseableDataTable)
                        table = list[0] as IBrowseableDataTable;
                }
            }
            // The field is assigned before the tree refresh, so any selection events raised during
            // RefreshTree see the new server.
            this.server = server;
            // Selecting a table in the tree raises BrowseableTableSelected, which loads it into
            // the active tab through LoadTable.
            this.serverBrowserTreeView.RefreshTree(server, table);
            // The title shows the server followed by the viewer's name, or just the viewer's name
            // when the server is null.
            if (this.server == null)
                this.Text = Resources.Viewer;
            else
                this.Text = server.ToString() + " : " + Resources.Viewer;
            // Status is reset to ready; the row count text appears once a table actually loads.
            SetStatusText(Resources.Ready);
        }

        /// <summary>
        /// A plain tree selection reuses the selected tab; a null table is ignored.
        /// </summary>
        private void serverBrowserTreeView_BrowseableTableSelected(ServerBrowserTreeView treeView, ServerBrowserTreeView.BrowseableTableSelectedEventArgs eventArgs)
        {
            if (eventArgs.BrowseableDataTable != null)
            {
                LoadTable(eventArgs.BrowseableDataTable);
            }
        }

        /// <summary>
        /// Tree request to show the table in a new tab instead of replacing the current one.
        /// </summary>
        private void serverBrowserTreeView_BrowseableTableSelectedNewTab(ServerBrowserTreeView treeView, ServerBrowserTreeView.BrowseableTableSelectedEventArgs eventArgs)
        {
            if (eventArgs.BrowseableDataTable != null)
            {
                LoadTableInNewTab(eventArgs.BrowseableDataTable);
            }
        }

        /// <summary>
        /// Loads a table opening a new tab.
        /// </summary>
        /// <param name="browseableTable">The browseable table.</param>
        private void LoadTableInNewTab(IBrowseableDataTable browseableTable)
        {
            // The table is set first, so the window state follows the new tab even when the load
            // below fails.
            table = browseableTable;
            // Clears any error text left from an earlier load.
            SetErrorText(null, "");
            TabPage tabPage = new TabPage(browseableTable.ToString());
            tabPage.Padding = new Padding(3);
            tabPage.UseVisualStyleBackColor = true;
            // Also replaces this.filter, so the new tab starts with its own fresh paging state.
            ViewerControl newViewerControl = CreateViewerControl();
            //Add the viewer control to the tab
            tabPage.Controls.Add(newViewerControl);
            //Attach the tab to the tab control
            this.tableTabControl.TabPages.Add(tabPage);
            // The tab is selected before loading, because RefreshTableRowInformation writes its
            // result into SelectedTab.Tag and ChangesOccured marks SelectedTab.
            this.tableTabControl.SelectedTab = tabPage;
            //Load the data and display it
            SelectResult result = newViewerControl.LoadTable(browseableTable, this.filter);
            if (result == null)
                return;

            // Same follow-up as LoadTable: row count, filter boxes, toolbar, then paging commands
            // enabled according to the filter.
            RefreshTableRowInformation(result);
            LoadFilter();
            EnableToolbar(true);
            EnableLimitCommands(this.filter.LimitEnabled);
        }

        /// <summary>
        /// Creates a new <see cref="ViewerControl"/> and resets the filter.
        /// </summary>
        private ViewerControl CreateViewerControl()
        {
            // Wires the window's handlers to the new control; the name viewerControl that
            // getActiveViewerControl looks up is not set here.
            ViewerControl newViewerControl = new ViewerControl();
            // Export requests from the control go to ExportSelectedCells, the same path as the
            // ribbon button.
            newViewerControl.ExportSelectedCellsEvent += new EventHandler(viewerControl_ExportSelectedCellsEvent);
            newViewerControl.ReloadRequired += new EventHandler(newViewerControl_ReloadRequired);
            newViewerControl.ChangesOccured += new EventHandler(newViewerControl_ChangesOccured);
            // Fill docking lets the grid take the whole tab page.
            newViewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // The window holds the filter of the selected tab. Every new viewer control, including
            // the one in a new tab, starts paging from a fresh Filter.
            this.filter = new Filter();
            return newViewerControl;
        }

        /// <summary>
        /// Appends " *" to the selected tab once; EndsWith keeps a second change from adding a
        /// second marker.
        /// </summary>
        void newViewerControl_ChangesOccured(object sender, EventArgs e)
        {
            //Inform that changes occured if not already done
            if (!tableTabControl.SelectedTab.Text.EndsWith(" *"))
                tableTabControl.SelectedTab.Text += " *";
        }

        /// <summary>
        /// The control asks for a reload; it goes through Reload, so the current input boxes are
        /// checked and applied first.
        /// </summary>
        void newViewerControl_ReloadRequired(object sender, EventArgs e)
        {
            Reload();
        }

        /// <summary>
        /// Loads a table in the default <see cref="ViewerControl"/>.
        /// </summary>
        /// <param name="browseableTable">The browseable table.</param>
        private void LoadTable(IBrowseableDataTable browseableTable)
        {
            // A fresh filter replaces the previous tab state, so a newly selected table starts at
            // the default position and limit.
            this.filter = new Filter();
            ViewerControl viewControl = getActiveViewerControl();
            SetErrorText(null, "");
            // The control receives this.filter, the same object the move commands later change.
            SelectResult result = viewControl.LoadTable(browseableTable, this.filter);
            // Set even when loading fails, so the SQL and export commands then refer to this
            // table.
            table = browseableTable;
            if (result == null)
                return;

            // Renaming the tab also drops any " *" marker of the table shown before.
            this.tableTabControl.SelectedTab.Text = browseableTable.ToString();

            RefreshTableRowInformation(result);
            LoadFilter();
            EnableToolbar(true);
            EnableLimitCommands(this.filter.LimitEnabled);
        }

        /// <summary>
        /// Shows the selected-row count in the status bar and the total in recordsBox, and keeps
        /// the result on the selected tab for tab switches.
        /// </summary>
        private void RefreshTableRowInformation(SelectResult result)
        {
            SetStatusText(String.Format(Resources._0rowsselectedP, result.Selected));
            // Read back in tableTabControl_SelectedIndexChanged when this tab is selected again.
            tableTabControl.SelectedTab.Tag = result;
            // A null total disables the end check of MoveFwd and makes MoveToLast do nothing.
            tableRows = result.TableRows;
            if (tableRows != null)
            {
                recordsBox.Text = result.TableRows.ToString();
            }
            else
            {
                // Shown when the total row count is unknown.
                recordsBox.Text = "N/A";
            }
        }

        /// <summary>
        /// Turns the table-dependent ribbon groups and their shortcut commands on or off together,
        /// so a disabled button's shortcut is also disabled.
        /// </summary>
        private void EnableToolbar(bool enable)
        {
            navigationRibbonGroup.Enabled = clipboardRibbonGroup.Enabled = quickExportRibbonGroup.Enabled = saveAsDropDown.Enabled = enable;

            //Enable corresponding shortcuts
            ApplicationCommands.Paste.Enabled = ApplicationCommands.SelectAll.Enabled = ApplicationCommands.Copy.Enabled = ApplicationCommands.Reload.Enabled =
                ApplicationCommands.SaveChanges.Enabled = enable;

            //Get first ancestor with SQL feature
            INode node = table;
            bool found = false;
            while (node != null)
            {
                if (node is ISQLExecutable)
                {
                    found = true;
                    break;
                }
                node = node.ParentNode;
            }

            sqlRibbonGroup.Enabled = found;
            ApplicationCommands.OpenSQLEditor.Enabled = found;
        }

        /// <summary>
        /// Loads the filter settings into the GUI input fields.
        /// </summary>
        private void LoadFilter()
        {
            // Every caller sets the filter before this runs; a null filter points to a call order
            // that skipped CreateViewerControl or LoadTable.
            if (filter == null)
                throw new NullReferenceException();
            // Limit is converted to the up-down's decimal value; the designer allows only 1 to
            // 5000.
            this.limitUpDown.Value = filter.Limit;
            // Setting Checked raises CheckedChanged, which calls limitButton_Changes and so
            // enables or disables the paging inputs.
            this.limitBox.Checked = filter.LimitEnabled;
            this.positionBox.Text = filter.Position.ToString();
        }

        /// <summary>
        /// Reacts only in the UI; the filter learns the new state the next time SaveLimitInput
        /// runs.
        /// </summary>
        private void limitButton_Changes(object sender, EventArgs e)
        {
            EnableLimitCommands(this.limitBox.Checked);
        }

        /// <summary>
        /// Disables the limit and position boxes together with the four paging commands, which also
        /// blocks their keyboard shortcuts.
        /// </summary>
        private void EnableLimitCommands(bool enable)
        {
            this.limitUpDown.Enabled = this.positionBox.Enabled = enable;

            ApplicationCommands.MoveFwd.Enabled = ApplicationCommands.MoveBwd.Enabled = ApplicationCommands.MoveToFirst.Enabled = ApplicationCommands.MoveToLast.Enabled = enable;
        }

        /// <summary>
        /// Reloads the view, according to filter parameters.
        /// </summary>
        private void Reload()
        {
            //Insert changes to filter
            if (SaveLimitInput())
            {
                // Nothing reloads when the input is invalid; SaveLimitInput has already shown a
                // message.
                SelectResult result = getActiveViewerControl().Reload(filter);
                if (result != null)
                {
                    // The tab's Tag and the total count are refreshed, because rows may have been
                    // added or removed since the last load.
                    RefreshTableRowInformation(result);

                    //Inform about open changes
                    RemoveChangeMarker();
                }
            }
        }

        /// <summary>
        /// Removes a trailing " *" change marker from the selected tab's text.
        /// </summary>
        private void RemoveChangeMarker()
        {
            // Example: "Orders *" becomes "Orders"; text without the marker is left unchanged.
            TabPage tab = this.tableTabControl.SelectedTab;
            if (tab.Text.EndsWith(" *"))
                tab.Text = tab.Text.Substring(0, tab.Text.Length - 2);
        }

        /// <summary>
        /// Saves the GUI input fields into the filter.
        /// </summary>
        /// <returns></returns>
        private bool SaveLimitInput()
        {
            //Abort if not activated/wrong input
            filter.LimitEnabled = this.limitBox.Checked;
            // The enabled flag is stored even when the numbers below fail to parse.
            if (this.limitBox.Checked)
            {
                try
                {
                    // Limit comes from the up-down, already kept between 1 and 5000, so only the
                    // position text can be invalid.
                    filter.Limit = Convert.ToUInt64(this.limitUpDown.Value);
                    // A negative number or non-numeric text in the position box throws here and is
                    // caught below.
                    filter.Position = Convert.ToUInt64(this.positionBox.Text);
                }
                catch
                {
                    // The filter is not rolled back: a valid limit assigned on the line before is
                    // kept even though the position failed.
                    MessageBox.Show(Resources.ThenumericvalueofthelimitorthepositionisnotvalidP, Resources.LimitPosition,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // False tells the callers to abort their navigation or reload.
                    return false;
                }
            }
            else
            {
                //user disabled filter -> there is no input and so no error
                return true;
            }
            // Both values parsed and were stored in the filter.
            return true;
        }

        /// <summary>
        /// Exports what the grid currently shows: a copy of its DataTable is placed on a new server
        /// from the LDS module and passed to the quick export window.
        /// </summary>
        private void exportDisplayedRecordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Data.DataTable dataTable = getActiveViewerControl().GetCurrentDataTable();
            // Null means no table is displayed in the active tab.
            if (dataTable == null)
            {
                MessageBox.Show(Resources.ThereisnotabledisplayedP);
                return;
            }
            
            //Make DataTable Exportable via time by creating a ServerObject
            LDSServer server = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            // DataTable.Copy duplicates structure and rows, so edits in the grid after this point
            // do not change the export.
            System.Data.DataTable table = dataTable.Copy();
            ITable copyTable = server.AddTableToServer(table);

            //Make QuickExport available
            if (copyTable is IReadableDataTable)
            {
                // The export window works on the temporary server and table, not on the original
                // source.
                QuickExportWindow qExport = new QuickExportWindow(server, copyTable as IReadableDataTable);
                qExport.Show();
            }
            else
            {
                MessageBox.Show(Resources.ThistabledoesnotsupportexportfunctionalityP);
            }
        }

        private void quickExporttableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports the selected tab's table through its own server, not the grid contents.
            if (table is IReadableDataTable)
            {
                // Uses the window's server field and the selected tab's table object, so the
                // export reads the source table rather than the displayed page.
                QuickExportWindow qExport = new QuickExportWindow(server, table as IReadableDataTable);
                qExport.Show();
            }
            else
            {
                MessageBox.Show(Resources.ThistabledoesnotsupportexportfeatureP);
            }
        }

        private void quickExportSelectedcellsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ribbon entry point; the viewer control's ExportSelectedCellsEvent uses the same
            // method.
            ExportSelectedCells();
        }

        private void ExportSelectedCells()
        {
            // Null means no cells are selected in the active grid.
            System.Data.DataTable dataTable = getActiveViewerControl().GetSelectedCellsDataTable();
            if (dataTable == null)
            {
                MessageBox.Show(Resources.TherearenocellsselectedP);
                return;
            }

            //Make DataTable Exportable via time by creating a ServerObject
            LDSServer server = (LDSServer)ModuleManager.GetModuleManager().GetLDSModule().GetNewServer();
            // Unlike the displayed-records export, the DataTable built for the selection is handed
            // over without copying.
            System.Data.DataTable table = dataTable;
            ITable copyTable = server.AddTableToServer(table);

            //Make QuickExport available
            if (copyTable is IReadableDataTable)
            {
                // The temporary LDS server is the export source here as well.
                QuickExportWindow qExport = new QuickExportWindow(server, copyTable as IReadableDataTable);

                qExport.Show();
            }
            else
            {
                MessageBox.Show(Resources.ThistabledoesnotsupportexportfunctionalityP);
            }
        }

        /// <summary>
        /// When a server is open and the selected table has a usable name path, it is stored in the
        /// recent folder, overwriting an entry with the same name.
        /// </summary>
        private void Viewer_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (server != null)
            {
                // Empty when no table is selected, no server ancestor is found, or building the
                // path throws.
                string path = this.GetTableFileName(table);
                if (path != "")
                {
                    // The overwrite flag replaces an existing recent entry with the same path.
                    BookmarkManager.GetRecentFolder().AddStoredBookmark(new StoredBookmark(path, server, table), true);
                }
            }
        }

        /// <summary>
        /// Beginning copy action of viewer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void viewerControl_ExportSelectedCellsEvent(object sender, EventArgs e)
        {
            // Same export as the ribbon's selected-cells button.
            ExportSelectedCells();
        }

        /// <summary>
        /// Builds a readable path by prefixing each node name while climbing parents; the walk
        /// stops once a FileServer parent is reached, so its name is left out.
        /// </summary>
        private string GetTableFileName(IBrowseableDataTable table)
        {
            try
            {
                // Example: table T under S under server X gives " / X / S / T", returned as "X / S
                // / T"; if T's parent is a FileServer, the result is just "T".
                if (table != null)
                {
                    string result = "";
                    INode node = table;
                    IServer server = null;

                    // The walk ends at a FileServer or when a node has no parent; the last IServer
                    // seen is kept.
                    while (node != null)
                    {
                        result = @" / " + node.ToString() + result;
                        node = node.ParentNode;

                        if (node is IServer)
                            server = node as IServer;
                        if (node is FileServer)
                            break;
                    }

                    // Substring(3) drops the leading " / ". Without an IServer ancestor, an empty
                    // string is returned.
                    if (result.Length > 0 && server != null)
                        return result.Substring(3);
                }
            }
            catch { }
            // Exceptions while walking are swallowed and give the same empty result as no table.
            return "";
        }

        /// <summary>
        /// Enter in the limit or position box applies the inputs at once, like Reload.
        /// </summary>
        private void limitTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                Reload();
        }

        /// <summary>
        /// Opens the application log file with the program the system associates with it; errors,
        /// including a missing file, are ignored.
        /// </summary>
        private void viewApplicationLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(App.logger.File);
            }
            catch { }
        }

        /// <summary>
        /// Runs after the form is first shown, so dialogs raised by loading appear over a visible
        /// window.
        /// </summary>
        private void Viewer_Shown(object sender, EventArgs e)
        {
            //Open file if one was specified
            OpenZenmeVelFile(fileToOpen);
        }


        /// <summary>
        /// Starts zenmeVel.exe from the application folder. The path is wrapped in quotes unless it
        /// already starts with one, so paths with spaces stay a single argument, and -silent_eval
        /// is appended.
        /// </summary>
        private void OpenZenmeVel(string args)
        {
            if (!args.StartsWith(@"""")) args = @"""" + args + @"""";
            args += " -silent_eval";

            // The process is started without waiting; the viewer keeps running independently.
            System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, @"zenmeVel.exe"), args);
        }

        /// <summary>
        /// Opens the copy process log directory with Explorer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void openLogDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the copy-process log folder in Explorer only if it exists; errors are ignored.
            try
            {
                if (Directory.Exists(zenmeVel.dbEngine.CopyProcess.CopyProcess.copyProcessLog))
                {
                    System.Diagnostics.Process.Start("explorer", zenmeVel.dbEngine.CopyProcess.CopyProcess.copyProcessLog);
                }
            }
            catch { }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Bound to the application menu's exit button.
            Close();
        }

        private void openNewCopyJobStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new, empty CopyProfile is written to a temporary file and opened in zenmeVel.exe.
            OpenZenmeVelProfile(new CopyProfile());
        }

        private void reportAbugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal dialog without an owner window.
            ReportErrorForm dialog = new ReportErrorForm();
            dialog.ShowDialog();    
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal dialog owned by this window.
            AboutBox dialog = new AboutBox();
            dialog.ShowDialog(this);    
        }

        /// <summary>
        /// Opens the ZenmeVel file.
        /// </summary>
        /// <param name="path">The path.</param>
        protected override void OpenZenmeVelFile(string path)
        {
            // Null or empty paths are ignored, which is the normal case at startup without an
            // argument.
            if (!String.IsNullOrEmpty(path))
            {
                // The extension is lowercased, so FILE.DBB matches the same setting as file.dbb.
                string extension = Path.GetExtension(path).ToLower();
                // Profiles are not handled here; they are handed to the external zenmeVel.exe.
                if (extension.ToLower() == Properties.Settings.Default.zenmeVelProfile)
                {
                    OpenZenmeVel(path);
                    return;
                }
                // Bookmark files are loaded and open their server and table in this window; other
                // extensions do nothing.
                if (extension.ToLower() == Properties.Settings.Default.zenmeVelBookmark)
                {
                    try
                    {
                        // A null bookmark ends silently; load exceptions are shown with their
                        // message below.
                        StoredBookmark bookmark = BookmarkManager.Load(path);
                        if (bookmark == null)
                            return;
                        // Table may be null when the stored table is not browseable; OpenTable
                        // then handles it like a plain server.
                        OpenTable(bookmark.Server, bookmark.Table as IBrowseableDataTable);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, zenmeVel.Viewer.Properties.Resources.UnableToLoadBookmark, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the vendor support page in the default browser from the ribbon help button.
        /// </summary>
        private void ribbon_HelpButtonClick(object sender, EventArgs e)
        {
            BrowserOpener.OpenURL("http://www.vendor.example/support");
        }

        /// <summary>
        /// Opens the copyProfile in the window
        /// </summary>
        /// <param name="copyProfile">
        /// The copyProfile <see cref="CopyProfile"/>.
        /// </param>
        private void OpenZenmeVelProfile(CopyProfile copyProfile)
        {
            // Saves the profile under the name Copy Job in the temp folder; the returned path is
            // then launched.
            StoredProfile profile = new StoredProfile("Copy Job", copyProfile);
            string path = ProfileManager.Save(Path.GetTempPath(), profile);
            OpenZenmeVel(path);
        }

        /// <summary>
        /// Module menu is clicked -> open connection string window
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void moduleButton_Click(object sender, EventArgs e)
        {
            // The clicked button's Tag carries its module; other tags do nothing.
            Control sendingObject = (Control)sender;
            if (sendingObject.Tag is IModule)
            {
                // Opens the connection dialog for a new server of that module. On OK the chosen
                // server opens with no preselected table.
                ConnectionManagerWindow dialog = new ConnectionManagerWindow((sendingObject.Tag as IModule).GetNewServer(), true, true, BookmarkManager.GetRoot() as BookmarkFolder, "");
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenTable(dialog.Server, null);
            }
        }

        /// <summary>
        /// Builds the application menu after the window restores its positions, and subscribes to
        /// both bookmark folders so the menus rebuild when their contents become invalid.
        /// </summary>
        private void Viewer_Load(object sender, EventArgs e)
        {
            RestorePositions();

            (BookmarkManager.GetRoot() as BookmarkFolder).FolderInvalid += new EventHandler(Viewer_FolderInvalid);
            CreateModuleMenus();

            // The recent folder has its own subscription, so changes such as the entry written on
            // closing also rebuild the menus.
            BookmarkManager.GetRecentFolder().FolderInvalid += new EventHandler(Viewer_FolderInvalid);
            CreateRecentMenu();
        }

        /// <summary>
        /// FolderInvalid may be raised off the UI thread; the handler then re-posts itself with
        /// BeginInvoke and rebuilds the menus only on the UI thread.
        /// </summary>
        private void Viewer_FolderInvalid(object sender, EventArgs e)
        {
            //if thread is dead GUI will freeze completly

            if (this.InvokeRequired)
            {
                folder_FolderInvalidDelegate d = new folder_FolderInvalidDelegate(Viewer_FolderInvalid);
                // BeginInvoke returns at once, so the raising thread does not wait for the
                // rebuild.
                BeginInvoke(d, sender, e);
            }
            else
            {
                // Both menus are rebuilt regardless of which folder raised the event.
                CreateModuleMenus();
                CreateRecentMenu();
            }
        }

        /// <summary>
        /// Builds a new recent-documents list from the recent folder and replaces the application
        /// menu's right pane with it.
        /// </summary>
        private void CreateRecentMenu()
        {
            RecentDocumentsControl recentControl = new RecentDocumentsControl();
            foreach (StoredBookmark bookmark in BookmarkManager.GetRecentFolder().GetBookmarkEnumerator())
            {
                recentControl.Items.Add(bookmark);
            }
            // Clicking an entry opens its server and table through
            // recentDocumentsControl_ItemClick.
            recentControl.ItemClick += new EventHandler<RecentDocumentsControlItemClickEventArgs>(recentDocumentsControl_ItemClick);
            this.applicationMenu.RightPaneControl = recentControl;
        }

        /// <summary>
        /// Occurs, when an item in the recent documents panel is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Elegant.Ui.RecentDocumentsControlItemClickEventArgs"/> instance containing the event data.</param>
        private void recentDocumentsControl_ItemClick(object sender, RecentDocumentsControlItemClickEventArgs e)
        {
            // Items that are not StoredBookmark are ignored.
            StoredBookmark bookmark = e.Item as StoredBookmark;
            if (bookmark != null)
                OpenTable(bookmark.Server, bookmark.Table as IBrowseableDataTable);
        }

        /// <summary>
        /// Clears the module entries, then adds one connect button and one bookmark dropdown per
        /// module. Buttons are placed at 27 + i * 38, so the third module (i = 2) sits at 103,
        /// below the separator.
        /// </summary>
        private void CreateModuleMenus()
        {
            // Without this, each FolderInvalid would add a second set of entries.
            DeleteAllModuleMenus();

            int i = 0;
            foreach (IModule module in ModuleManager.GetModuleManager().GetModules())
            {
                moduleApplicationMenuRightPanePopupMenu.Items.Add(CreateButton(module.ToString(), module.Icon32, module, new EventHandler(moduleButton_Click), 27 + i * 38));
                DropDown newDropDown = CreateDropDown(module.ToString(), module.Icon32,
                          module, CreateModuleBookmarkPopUp(module));
                this.applicationMenu.Items.Add(newDropDown);
                i++;
            }
        }

        private void DeleteAllModuleMenus()
        {
            // Loops run backwards so removing an item does not shift the indices still to be
            // visited. Only buttons are removed, which keeps connectSeparator.
            for (int i = moduleApplicationMenuRightPanePopupMenu.Items.Count - 1; i >= 0; i--)
            {
                if (moduleApplicationMenuRightPanePopupMenu.Items[i] is Button)
                {
                    moduleApplicationMenuRightPanePopupMenu.Items.Remove(moduleApplicationMenuRightPanePopupMenu.Items[i]);
                }
            }
            for (int i = applicationMenu.Items.Count - 1; i >= 0; i--)
            {
                // Only items tagged with a module are removed; the fixed entries from the designer
                // stay.
                if (applicationMenu.Items[i].Tag is IModule)
                {
                    applicationMenu.Items.Remove(applicationMenu.Items[i]);
                }
            }
        }

        /// <summary>
        /// Builds a module's dropdown: a New button, a Bookmarks separator, then that module's
        /// bookmarks. After ModuleCount bookmarks, the rest go into a More submenu.
        /// </summary>
        private ApplicationMenuRightPanePopupMenu CreateModuleBookmarkPopUp(IModule module)
        {
            // Example: with 3 modules maxBookmarks is 5, so bookmarks j = 0, 1, 2 go into the main
            // list and the fourth onward into More.
            int maxBookmarks = ModuleManager.GetModuleManager().ModuleCount + 2;

            ApplicationMenuRightPanePopupMenu menu = CreatePopUpMenu();
            // ziel is the menu receiving bookmarks; it switches to the More submenu once, when j
            // reaches the threshold.
            ApplicationMenuRightPanePopupMenu ziel = menu;
            //New
            menu.Items.Add(CreateButton(Resources.MenuNewBookmark, Resources.New_Large, module, new EventHandler(newModulebookmark_Click), 0));
            //History
            menu.Items.Add(CreateSeperator(Resources.MenuBookmarks, (38)));

            int j = 0;
            foreach (StoredBookmark bookmark in (BookmarkManager.GetRoot() as BookmarkFolder).GetBookmarkEnumerator(module))
            {
                // Equality is reached only once, so only one More level is created.
                if (j == maxBookmarks - 2)
                {
                    ApplicationMenuRightPanePopupMenu more = new ApplicationMenuRightPanePopupMenu();
                    DropDown moreList = CreateDropDown(Resources.MenuMoreBookmarks, null, null, more);
                    // Same vertical rule as the bookmark buttons: 38 per row plus 65 for the New
                    // button and separator.
                    moreList.Location = new Point(2, 38 * j + 27 + 38);
                    ziel.Items.Add(moreList);
                    ziel = more;
                }

                // Bookmark j is placed at 38 * j + 65; j keeps counting inside More, so positions
                // there continue from the main list.
                Button newBookmark = CreateButton(bookmark.Name, module.Icon32, bookmark, new EventHandler(bookmark_Click), 38 * j + 27 + 38);
                // A right-click on the entry offers edit and delete.
                newBookmark.ContextPopupMenu = CreateBookmarkContextMenu(bookmark);
                ziel.Items.Add(newBookmark);
                j++;
            }
            return menu;
        }

        private ContextMenu CreateBookmarkContextMenu(StoredBookmark bookmark)
        {
            // Edit appears only when the bookmark has a server, since the dialog and the icon come
            // from it; Delete appears for every bookmark.
            ContextMenu menu = new ContextMenu();
            //Edit
            if (bookmark.Server != null)
                menu.Items.Add(CreateButton(Resources.MenuEditBookmark, bookmark.Server.Module.Icon16, bookmark, new EventHandler(editBookmark_Click), 0));
            //Delete
            menu.Items.Add(CreateButton(Resources.MenuDeleteBookmark, Resources.Delete_Small, bookmark, new EventHandler(deleteBookmark_Click), 23));
            return menu;
        }

        /// <summary>
        /// Edit bookmark action.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void editBookmark_Click(object sender, EventArgs e)
        {
            // The sender's Tag holds the bookmark that CreateBookmarkContextMenu passed to
            // CreateButton.
            if (!(sender is Control))
                return;

            StoredBookmark bookmark = (sender as Control).Tag as StoredBookmark;
            if (bookmark == null)
                return;

            // Opens the connection dialog on the bookmark's server under its existing name; on OK
            // the module menus are rebuilt to show the change.
            ConnectionManagerWindow dialog = new ConnectionManagerWindow(bookmark.Server, true, false, BookmarkManager.GetRoot() as BookmarkFolder, bookmark.Name);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                CreateModuleMenus();
            }
        }

        /// <summary>
        /// Delete bookmark action.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteBookmark_Click(object sender, EventArgs e)
        {
            // Deletes by name from the root folder; other bookmarks are not affected.
            if (!(sender is Control))
                return;

            StoredBookmark bookmark = (sender as Control).Tag as StoredBookmark;
            if (bookmark == null)
                return;

            (BookmarkManager.GetRoot() as BookmarkFolder).DeleteBookmark(bookmark.Name);
        }

        private void newModulebookmark_Click(object sender, EventArgs e)
        {
            if (!(sender is Control))
                return;

            // The New button's Tag holds its module; a missing module does nothing.
            IModule module = (sender as Control).Tag as IModule;
            if (module == null)
                return;

            // Same dialog as moduleButton_Click but with its third flag false; on OK the new
            // server is opened.
            ConnectionManagerWindow dialog = new ConnectionManagerWindow(module.GetNewServer(), true, false, BookmarkManager.GetRoot() as BookmarkFolder, "");
            if (dialog.ShowDialog(this) == DialogResult.OK)
                OpenTable(dialog.Server, null);
        }

        /// <summary>
        /// Opens the table
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bookmark_Click(object sender, EventArgs e)
        {
            if (!(sender is Control))
                return;

            // Opens the bookmarked server and preselects its table when that table is browseable.
            StoredBookmark bookmark = (sender as Control).Tag as StoredBookmark;
            if (bookmark == null)
                return;
            OpenTable(bookmark.Server, bookmark.Table as IBrowseableDataTable);
        }

        /// <summary>
        /// Saves the current server and table as a .dbb connection file, starting in the last save
        /// folder or the documents folder, and proposing the server's text as the file name.
        /// </summary>
        private void saveAsConnectionFileBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = Server.ToString();
            dialog.Filter = "Connection files (*.dbb)|*.dbb";
            dialog.InitialDirectory = String.IsNullOrEmpty(zenmeVel.Viewer.Properties.Settings.Default.LastSaveConnectionFolder) ?
                 Environment.GetFolderPath(Environment.SpecialFolder.Personal) : zenmeVel.Viewer.Properties.Settings.Default.LastSaveConnectionFolder;
            
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The folder setting is saved inside the try, so a failure here shows the same
                    // error box as a failed write.
                    zenmeVel.Viewer.Properties.Settings.Default.LastSaveConnectionFolder = Path.GetDirectoryName(dialog.FileName);
                    zenmeVel.Viewer.Properties.Settings.Default.Save();

                    // The bookmark is named after the chosen file name, extension included.
                    StoredBookmark bookmark = new StoredBookmark(Path.GetFileName(dialog.FileName), Server, table);
                    BookmarkManager.SaveWithCompletePath(dialog.FileName, bookmark);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, zenmeVel.Viewer.Properties.Resources.UnableToSaveFile, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Maps keys to application commands; Keys values combine as flags, so LButton | MButton |
        /// Space equals Left and adding RButton equals Right.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Command shortCut = null;
            //Check if more than one modifier is used

            if (keyData == (Keys.S | Keys.Control | Keys.Shift))
                shortCut = ApplicationCommands.SaveAsBookmark;
            //Single modifiers only now
            if(keyData == (Keys.S | Keys.Control))
                shortCut = ApplicationCommands.SaveChanges;
            else if(keyData == (Keys.C | Keys.Control))
                shortCut = ApplicationCommands.Copy;
            else if(keyData == (Keys.V | Keys.Control))
                shortCut = ApplicationCommands.Paste;
            else if(keyData == (Keys.A | Keys.Control))
                shortCut = ApplicationCommands.SelectAll;
            else if(keyData == (Keys.O | Keys.Control))
                shortCut = ApplicationCommands.Open;
            else if(keyData == (Keys.LButton | Keys.MButton | Keys.Space | Keys.Control | Keys.Shift))
                shortCut = ApplicationCommands.MoveToFirst;
            else if(keyData == (Keys.LButton | Keys.MButton | Keys.Space | Keys.Control))
                shortCut = ApplicationCommands.MoveBwd;
            else if(keyData == (Keys.LButton | Keys.MButton | Keys.Space | Keys.RButton | Keys.Control | Keys.Shift))
                shortCut = ApplicationCommands.MoveToLast;
            else if(keyData == (Keys.LButton | Keys.MButton | Keys.Space | Keys.RButton | Keys.Control))
                shortCut = ApplicationCommands.MoveFwd;
            else if(keyData == (Keys.F5))
                shortCut = ApplicationCommands.Reload;
            else if(keyData == (Keys.Q | Keys.Control))
                shortCut = ApplicationCommands.OpenSQLEditor;

            // A mapped key is reported as handled even when its command is disabled, so it never
            // reaches the focused control.
            if (shortCut != null)
            {
                if (shortCut.Enabled) //Disabled controls display shortcut usage, so a shortcut could be used where a control could not be used
                    shortCut.Execute();
                return true;
            }
            // Unmapped keys go through normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void autosizeButton_Changes(object sender, EventArgs e)
        {
            // Applies only to the selected tab's grid; other tabs keep their column sizing.
            getActiveViewerControl().AutoSizeColumns(this.autosizeBox.Checked);
        }

        /// <summary>
        /// Returns the <see cref="ViewerControl"/> of the currently active tabPage.
        /// </summary>
        /// <returns></returns>
        private ViewerControl getActiveViewerControl()
        {
            // Finds the grid by the control key viewerControl on the selected tab; returns null
            // when the tab has no such child.
            TabPage currenttabPage = tableTabControl.SelectedTab;
            ViewerControl viewControl = (ViewerControl)currenttabPage.Controls["viewerControl"];
            return viewControl;
        }
    }
}
