/*
 * The main window routes ribbon and menu commands to the copy wizard, the Viewer and helper
 * dialogs. The constructor gives each ApplicationCommands entry one handler and passes the
 * wizard's error and info text to the status bar. Each handler starts a wizard job in a chosen
 * copy mode, loads or saves a job file, or opens another window. A path given to the constructor
 * is kept until the window is first shown, then opened by the routine that checks the job and
 * bookmark extensions held in the settings. The recent-jobs pane is built on load and rebuilt on
 * the UI thread whenever the recent folder raises FolderInvalid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Elegant.Ui;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.dbEngine.Profiles;
using zenmeVel.ModuleInterface.Classes.CopyProcess.Export;
using zenmeVel.ModuleInterface.Classes.Server;
using zenmeVel.Windows;

namespace zenmeVel
{
    /// <summary>
    /// The main window: a ribbon and application menu whose buttons carry the ApplicationCommands,
    /// around the copy wizard (CopyControl).
    /// </summary>
    public partial class AppWindow : ModernBaseMainWindow
    {
        /// <summary>
        /// Path handed to the constructor; it may be null or empty, and then OpenZenmeVelFile
        /// returns at once. It is opened in the Shown handler, not here, so the profile loads into
        /// a window that is already on screen.
        /// </summary>
        private string fileToOpen;

        /// <summary>
        /// Same signature as the FolderInvalid handler, so that handler can post itself back
        /// through BeginInvoke.
        /// </summary>
        delegate void folder_FolderInvalidDelegate(object sender, EventArgs e);

        public AppWindow(string fileToOpen)
        {
            InitializeComponent();
            // The wizard fills what the ribbon and the status bar of the base window leave free.
            copyControl.BringToFront();
            this.fileToOpen = fileToOpen;
            this.Text = App.AssemblyProduct + " " + App.AssemblyVersion;

            // The wizard's sender argument is dropped; only its message data reaches the base
            // window's status bar.
            copyControl.SetErrorTextEvent += (s, c, t) => SetErrorText(c, t);
            copyControl.SetInfoTextEvent += (s, t) => SetStatusText(t);

            // The handlers below are reached only through these subscriptions, so a new command
            // needs a line here as well as its handler.
            ApplicationCommands.NewCopyJob.Executed += new CommandExecutedEventHandler(NewCopyJob_Executed);
            ApplicationCommands.NewTransferCopyJob.Executed += new CommandExecutedEventHandler(NewTransferCopyJob_Executed);
            ApplicationCommands.NewUpdateCopyJob.Executed += new CommandExecutedEventHandler(NewUpdateCopyJob_Executed);
            ApplicationCommands.NewDeleteCopyCopyJob.Executed += new CommandExecutedEventHandler(NewDeleteCopyCopyJob_Executed);
            ApplicationCommands.NewUpdateExistingCopyJob.Executed += new CommandExecutedEventHandler(NewUpdateExistingCopyJob_Executed);
            ApplicationCommands.NewAppendCopyJob.Executed += new CommandExecutedEventHandler(NewAppendCopyJob_Executed);
            ApplicationCommands.NewExportCopyJob.Executed += new CommandExecutedEventHandler(NewExportCopyJob_Executed);
            ApplicationCommands.SaveJobAsFile.Executed += new CommandExecutedEventHandler(SaveJobAsFile_Executed);
            ApplicationCommands.OpenCopyJobFile.Executed += new CommandExecutedEventHandler(OpenCopyJobFile_Executed);
            ApplicationCommands.OpenConnectionFile.Executed += new CommandExecutedEventHandler(OpenConnectionFile_Executed);
            ApplicationCommands.OpenFileDatabase.Executed += new CommandExecutedEventHandler(OpenFileDatabase_Executed);
            ApplicationCommands.ConversionOptions.Executed += new CommandExecutedEventHandler(ConversionOptions_Executed);
            ApplicationCommands.ViewViewer.Executed += new CommandExecutedEventHandler(ViewViewer_Executed);
            ApplicationCommands.Exit.Executed += new CommandExecutedEventHandler(Exit_Executed);
            ApplicationCommands.About.Executed += new CommandExecutedEventHandler(About_Executed);
            ApplicationCommands.BugReport.Executed += new CommandExecutedEventHandler(BugReport_Executed);
            ApplicationCommands.ViewApplicationLog.Executed += new CommandExecutedEventHandler(ViewApplicationLog_Executed);
            ApplicationCommands.ViewOpenLogDir.Executed += new CommandExecutedEventHandler(ViewOpenLogDir_Executed);
            ApplicationCommands.Help.Executed += new CommandExecutedEventHandler(Help_Executed);
            ApplicationCommands.UpdateCheck.Executed += new CommandExecutedEventHandler(UpdateCheck_Executed);
        }

        #region new jobs

        private void NewCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            // No mode is passed here, unlike the other new-job handlers, which all go through the
            // overload below.
            copyControl.NewJob();
        }

        /// <summary>
        /// Starts a new job in the given mode, which goes on to the connection step as the mode
        /// buttons do.
        /// </summary>
        private void NewJob(CopyMode mode)
        {
            copyControl.NewJob(mode);
        }

        private void NewTransferCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            NewJob(CopyCopyMode.GetTransferCopyMode());
        }

        private void NewUpdateCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            NewJob(UpdateCopyMode.GetUpdateMode());
        }

        private void NewDeleteCopyCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            NewJob(CopyCopyMode.GetDeleteAndCopyCopyMode());
        }

        private void NewUpdateExistingCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            NewJob(UpdateCopyMode.GetUpdateExisitingMode());
        }

        private void NewAppendCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            NewJob(CopyCopyMode.GetAppendCopyMode());
        }

        private void NewExportCopyJob_Executed(object sender, CommandExecutedEventArgs e)
        {
            // No factory method builds the export mode, so its two flags are set here by hand
            // before the job starts.
            CopyCopyMode export = new ExportCopyMode();
            export.DeleteDestinationData = false;
            export.AddMode = false;
            NewJob(export);
        }

        #endregion

        #region files

        private void SaveJobAsFile_Executed(object sender, CommandExecutedEventArgs e)
        {
            copyControl.SaveProfile();
        }

        private void OpenCopyJobFile_Executed(object sender, CommandExecutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Copy Job File (*.dbp)|*.dbp";
            // Falls back to the user's Personal (Documents) folder when the saved folder setting
            // is null or empty.
            ofd.InitialDirectory = String.IsNullOrEmpty(Properties.Settings.Default.LastJobSaveFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Properties.Settings.Default.LastJobSaveFolder;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // The extension check in OpenZenmeVelFile decides how the picked file is loaded,
                // just as for a file given at startup.
                OpenZenmeVelFile(ofd.FileName);
            }
        }

        private void OpenConnectionFile_Executed(object sender, CommandExecutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Connection files (*.dbb)|*.dbb";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // A connection file goes straight to the Viewer, without the connection window
                // used for database files.
                App.StartViewer(ofd.FileName);
            }
        }

        /// <summary>
        /// Opens a database file of one of the file modules, as a dropped file is opened: the
        /// connection is confirmed in the connection window and then shown in the Viewer.
        /// </summary>
        private void OpenFileDatabase_Executed(object sender, CommandExecutedEventArgs e)
        {
            // Builds one filter entry from every module's extensions, which come without a dot.
            // For example, "mdb" and "sqlite" give "Database files|*.mdb;*.sqlite|All files
            // (*.*)|*.*".
            List<string> patterns = new List<string>();
            foreach (string extension in ModuleManager.GetModuleManager().GetAllFileExtensions())
            {
                patterns.Add("*." + extension);
            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Database files|" + String.Join(";", patterns.ToArray()) + "|All files (*.*)|*.*";
            if (ofd.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // GetExtension keeps the leading dot: "a.MDB" gives ".mdb" and then "mdb" after
            // Substring(1). A length under 2 means there is nothing after the dot to look up, and
            // Substring(1) on an empty string would throw.
            string extension2 = Path.GetExtension(ofd.FileName).ToLower();
            if (extension2.Length < 2)
            {
                return;
            }
            // A module whose server is not a FileServer yields null here, and the command then
            // stops without a message.
            FileServer server = ModuleManager.GetModuleManager().GetServerFromFileExtension(extension2.Substring(1)) as FileServer;
            if (server == null)
            {
                return;
            }
            server.InitServerFromFilePath(ofd.FileName);
            ConnectionManagerWindow cmw = new ConnectionManagerWindow(server, false, true, null, "", false, true);
            if (cmw.ShowDialog(this) == DialogResult.OK)
            {
                // The Viewer is given a clone rather than the connection window's own server
                // object.
                App.StartViewer((FileServer)((ICloneable)cmw.Server).Clone(), null);
            }
        }

        /// <summary>
        /// Copy jobs (.dbp) are loaded into the wizard and listed as recent; bookmarks (.dbb) open
        /// in the Viewer.
        /// </summary>
        protected override void OpenZenmeVelFile(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return;
            }
            // The extension is lowercased before the comparison, so ".DBP" matches only if the
            // setting holds ".dbp". Any other extension is ignored.
            string extension = Path.GetExtension(path).ToLower();
            if (extension == Properties.Settings.Default.zenmeVelProfile)
            {
                StoredProfile profile = ProfileManager.Load(path);
                // The wizard gets the loaded result even when it is null; only the recent-list
                // entry is skipped in that case.
                copyControl.LoadStoredProfile(profile);
                if (profile != null)
                {
                    ProfileManager.GetRecentFolder().AddStoredProfile(profile, true);
                }
            }
            else if (extension == Properties.Settings.Default.zenmeVelBookmark)
            {
                App.StartViewer(path);
            }
        }

        #endregion

        #region tools

        private void ConversionOptions_Executed(object sender, CommandExecutedEventArgs e)
        {
            // The window edits the profile object held by the config manager. The whole config
            // file is saved whatever the dialog returns.
            ConvertOptionsWindow window = new ConvertOptionsWindow((ConverterProfile)ConfigManager.GetConfigManager().GetProfile("converterProfile", typeof(ConverterProfile)));
            window.ShowDialog(this);
            ConfigManager.GetConfigManager().SaveConfigFile();
            // When no copy mode is chosen yet, a blank job is started again after the options
            // change.
            if (copyControl.GetCurrentCopyProfile().CopyMode == null)
            {
                copyControl.NewJob();
            }
        }

        private void ViewViewer_Executed(object sender, CommandExecutedEventArgs e)
        {
            App.StartViewer();
        }

        private void Exit_Executed(object sender, CommandExecutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region help

        private void About_Executed(object sender, CommandExecutedEventArgs e)
        {
            new AboutBox().ShowDialog(this);
        }

        private void BugReport_Executed(object sender, CommandExecutedEventArgs e)
        {
            new ReportErrorForm().ShowDialog();
        }

        private void ViewApplicationLog_Executed(object sender, CommandExecutedEventArgs e)
        {
            try
            {
                // If the log file cannot be opened, Process.Start throws; the empty catch leaves
                // the command doing nothing.
                OpenWithDesktop(App.logger.File);
            }
            catch { }
        }

        /// <summary>
        /// Opens the copy process log folder with the desktop's opener for folders.
        /// </summary>
        private void ViewOpenLogDir_Executed(object sender, CommandExecutedEventArgs e)
        {
            try
            {
                // Checking the folder first keeps the opener from being started for a missing
                // folder; any other failure is caught below.
                if (Directory.Exists(zenmeVel.dbEngine.CopyProcess.CopyProcess.copyProcessLog))
                {
                    OpenWithDesktop(zenmeVel.dbEngine.CopyProcess.CopyProcess.copyProcessLog);
                }
            }
            catch { }
        }

        /// <summary>
        /// Hands a file or folder to the desktop's opener. The configured folders are written with
        /// '\\'; the opener gets the path with this system's separator. Mono's shell execute
        /// does not reach the desktop's opener (xdg-open), so it is called by name there.
        /// </summary>
        private static void OpenWithDesktop(string path)
        {
            // On Unix, "logs\\copy" becomes "logs/copy". On Windows the separator is already '\\',
            // so the path stays the same.
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The path is quoted so a folder name with spaces reaches xdg-open as one
                // argument. Turning off shell execute makes the named program run directly.
                ProcessStartInfo info = new ProcessStartInfo("xdg-open", "\"" + path + "\"");
                info.UseShellExecute = false;
                Process.Start(info);
            }
            else
            {
                // With the framework's default of shell execute, Windows opens the file or folder
                // with its registered handler.
                Process.Start(path);
            }
        }

        private void Help_Executed(object sender, CommandExecutedEventArgs e)
        {
            BrowserOpener.OpenURL("http://www.vendor.example/support");
        }

        private void ribbon_HelpButtonClick(object sender, EventArgs e)
        {
            // The ribbon's help button goes through the command, so it runs the same handler as
            // the Help menu entry.
            ApplicationCommands.Help.Execute();
        }

        private void UpdateCheck_Executed(object sender, CommandExecutedEventArgs e)
        {
            new UpdaterInfoWindow().ShowDialog(this);
        }

        #endregion

        #region window

        private void AppWindow_Load(object sender, EventArgs e)
        {
            RestorePositions();

            // FolderInvalid may be raised off the UI thread, which is why its handler checks
            // InvokeRequired.
            ProfileManager.GetRecentFolder().FolderInvalid += new EventHandler(AppWindow_FolderInvalid);
            CreateRecentMenu();
        }

        private void AppWindow_Shown(object sender, EventArgs e)
        {
            OpenZenmeVelFile(fileToOpen);
        }

        private void AppWindow_FolderInvalid(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke posts the call to the UI thread and returns at once, so the raising
                // thread does not wait for the menu rebuild.
                BeginInvoke(new folder_FolderInvalidDelegate(AppWindow_FolderInvalid), sender, e);
            }
            else
            {
                CreateRecentMenu();
            }
        }

        /// <summary>
        /// Lists the recent copy jobs in the right pane of the application menu.
        /// </summary>
        private void CreateRecentMenu()
        {
            // A new control is made on every rebuild and replaces the old one in the right pane,
            // so stale items never need removing. The click handler is attached to the new control
            // each time.
            RecentDocumentsControl recentControl = new RecentDocumentsControl();
            foreach (StoredProfile profile in ProfileManager.GetRecentFolder().GetProfileEnumerator())
            {
                recentControl.Items.Add(profile);
            }
            recentControl.ItemClick += new EventHandler<RecentDocumentsControlItemClickEventArgs>(recentControl_ItemClick);
            this.applicationMenu.RightPaneControl = recentControl;
        }

        private void recentControl_ItemClick(object sender, RecentDocumentsControlItemClickEventArgs e)
        {
            // Only StoredProfile objects are added to the list, so the cast yields the clicked
            // job.
            copyControl.LoadStoredProfile(e.Item as StoredProfile);
        }

        #endregion
    }
}
