using System;
using System.IO;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.Excel.Nodes;
using zenmeVel.Modules.Excel.Properties;

namespace zenmeVel.Modules.Excel.Controls
{
    /// <summary>
    /// Component for configuring the connection to a Excel file.
    /// </summary>
    public partial class ExcelConnectionControl: ConnectionControl
    {
        #region Private Variables

        /// <summary>
        /// Server information.
        /// </summary>
        private Server server;
        /// <summary>
        /// The module.
        /// </summary>
        private Module module;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="ExcelConnectionControl"/>.
        /// </summary>
        public ExcelConnectionControl(Module module)
        {
            // Starts with a default server, so LoadData has values to show before SetServer
            // supplies a configured one.
            InitializeComponent();
            this.server = new Server(module);
            this.module = module;
        }

        #endregion

        #region Load Info

        /// <summary>
        /// Loads the information.
        /// </summary>
        private void LoadData()
        {
            // The server keeps the folder and file name apart. The box shows them joined, and
            // GetServer splits them again. A folder of C:\Data and a name of Book.xls read as
            // C:\Data\Book.xls.
            file.Text = Path.Combine(server.FilePath, server.FileName);
            fieldHeaderBox.Checked = server.FirstLineHeader;
            interpretAsTextCheckBox.Checked = server.IntermixedAsText;
            // Index 0 stands for Excel97XP and every other format maps to index 1. GetServer and
            // the browse handler rely on the same order of the two items.
            excelFormatComboBox.SelectedIndex = (server.CurrentExcelFormat == Server.ExcelFormat.Excel97XP ? 0 : 1);
            BuildBookmarkText();
        }

        #endregion

        #region Event Handlers

        private void ConnectionControl_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        #endregion

        #region Server Functions

        /// <summary>
        /// Builds the bookmark name from path.
        /// </summary>
        private void BuildBookmarkText()
        {
            // With no path the bookmark name is empty. Otherwise it is the file name alone,
            // without its folder.
            string newName = "";
            if (file.Text != "")
                newName = Path.GetFileName(file.Text);
            if (BookmarkNameChanged != null)
                BookmarkNameChanged(this, new BookmarkNameChangedEventArgs(newName));
        }

        /// <summary>
        /// Initializes the connection with a existing server.
        /// </summary>
        /// <param name="server">Server to get data from.</param>
        public override void SetServer(IServer server)
        {
            // Only this module's Server type is accepted; null or any other type throws
            // ArgumentException.
            this.server = server as Server;
            if (this.server == null)
                throw new ArgumentException();
            LoadData();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Fires when someone modifies the text in the 'file' box since we loaded or configured it.
        /// </summary>
        private void file_TextChanged(object sender, EventArgs e)
        {
            // The box is read-only, so only LoadData and the browse handler change it. Each change
            // sends a new bookmark name.
            BuildBookmarkText();
        }

        #endregion

        #region Server Functions

        /// <summary>
        /// Gets the server created from the UI.
        /// </summary>
        /// <returns></returns>
        public override IServer GetServer()
        {
            // Builds a fresh server from the controls rather than returning the one passed to
            // SetServer.
            return new Server(module)
            {
                FilePath = Path.GetDirectoryName(file.Text),
                FileName = Path.GetFileName(file.Text),
                FirstLineHeader = fieldHeaderBox.Checked,
                IntermixedAsText = interpretAsTextCheckBox.Checked,
                CurrentExcelFormat = (excelFormatComboBox.SelectedIndex == 0 ? Server.ExcelFormat.Excel97XP : Server.ExcelFormat.Excel2007)
            };
        }

        /// <summary>
        /// Determines if this control contains all of the necessary information to create a connection.
        /// </summary>
        /// <returns>True if it does, false otherwise.</returns>
        public override bool IsComplete()
        {
            // Existence is not checked here, since the browse dialog only accepts files that
            // exist.
            return !string.IsNullOrEmpty(file.Text);
        }

        /// <summary>
        /// Requests a bookmark name in the event of a name change without it requesting one itself.
        /// </summary>
        public override void RequestBookmarkName()
        {
            BuildBookmarkText();
        }

        #endregion

        #region Custom Events

        /// <summary>
        /// Fires when the name of the bookmark should be changed.
        /// </summary>
        public override event EventHandler<BookmarkNameChangedEventArgs> BookmarkNameChanged;

        #endregion

        private void browseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "Excel Files (*.xls;*.xlsx;*.xlsb;*.xlsm)|*.xls;*.xlsx;*.xlsb;*.xlsm|All Files (*.*)|*.*";
            // The last folder is kept in user settings across sessions. Without one the dialog
            // opens in the Personal folder.
            dlg.InitialDirectory = (string.IsNullOrEmpty(Settings.Default.LastOpenFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastOpenFolder);
            
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Settings.Default.LastOpenFolder = Path.GetDirectoryName(dlg.FileName);
                Settings.Default.Save();
                file.Text = dlg.FileName;
                try
                {
                    // ToLower makes the match case-insensitive, so Book.XLSX selects index 1
                    // (Excel2007). A .xls file, or anything picked through All Files, selects
                    // index 0.
                    string ext = Path.GetExtension(file.Text).ToLower();
                    if (ext == ".xlsx" || ext == ".xlsb" || ext == ".xlsm")
                    {
                        excelFormatComboBox.SelectedIndex = 1;
                    }
                    else
                    {
                        excelFormatComboBox.SelectedIndex = 0;
                    }
                }
                catch { }
            }
        }
    }
}
