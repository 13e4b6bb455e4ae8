using System;
using System.IO;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.Excel.Nodes;

namespace zenmeVel.Modules.Excel.Controls
{
    /// <summary>
    /// Component for configuring the connection to a Excel file.
    /// </summary>
    public partial class ExcelFileConnectionControl : FileConnectionControl
    {
        #region Private Variables

        /// <summary>
        /// The module.
        /// </summary>
        private Module module;
        /// <summary>
        /// Server information.
        /// </summary>
        private Server server;
        /// <summary>
        /// Where the user last opened or saved a file from.
        /// </summary>
        private string lastOpenPath = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="ExcelFileConnectionControl"/>.
        /// </summary>
        public ExcelFileConnectionControl(Module module)
        {
            // This variant points at a folder rather than a workbook. The server's FilePath holds
            // the folder and no file name is set.
            InitializeComponent();
            this.module = module;
            this.server = new Server(module);
        }

        #endregion

        #region Load Info

        /// <summary>
        /// Loads the information.
        /// </summary>
        private void LoadData()
        {
            file.Text = server.FilePath;
            fieldHeaderBox.Checked = server.FirstLineHeader;
            interpretAsTextCheckBox.Checked = server.IntermixedAsText;
            // Index 0 is Excel97XP and any other format is index 1, matching the mapping in
            // GetServer.
            excelFormatComboBox.SelectedIndex = (server.CurrentExcelFormat == Server.ExcelFormat.Excel97XP ? 0 : 1);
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
        /// Initializes the connection with a existing server.
        /// </summary>
        /// <param name="server">Server to get data from.</param>
        public override void SetServer(IServer server)
        {
            // Throws ArgumentException for null or for a server of another type.
            this.server = server as Server;
            if (this.server == null)
                throw new ArgumentException();
            LoadData();
        }

        #endregion

        #region Server Functions

        /// <summary>
        /// Gets the server created from the UI.
        /// </summary>
        /// <returns></returns>
        public override IServer GetServer()
        {
            return new Server(module)
            {
                FilePath = file.Text,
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
            // Complete only while the folder exists at the time of the call. A folder removed
            // after browsing makes the control incomplete again.
            return !string.IsNullOrEmpty(file.Text) && Directory.Exists(file.Text);
        }

        /// <summary>
        /// Handles the Click event of the browseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void browseButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // lastOpenPath lives only in this instance and starts empty, so the first dialog opens
            // at its default location.
            dlg.SelectedPath = lastOpenPath;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lastOpenPath = dlg.SelectedPath;
                file.Text = lastOpenPath;
            }
        }

        #endregion
    }
}
