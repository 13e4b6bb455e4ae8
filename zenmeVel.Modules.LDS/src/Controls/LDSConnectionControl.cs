using System;
using System.IO;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.LDS.Nodes;
using zenmeVel.Modules.LDS.Properties;

namespace zenmeVel.Modules.LDS.Controls
{
    /// <summary>
    /// Picks the data file in which a Local Data Store server keeps its tables. The file need not
    /// exist yet: the server creates it on first use.
    /// </summary>
    public partial class LDSConnectionControl : ConnectionControl
    {
        private Server server;
        private Module module;

        public LDSConnectionControl(Module module)
        {
            InitializeComponent();
            this.module = module;
            this.server = new Server(module);
        }

        private void LoadData()
        {
            file.Text = server.DataFile;
            BuildBookmarkText();
        }

        private void ConnectionControl_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// The bookmark name is the data file's name without its folder.
        /// </summary>
        private void BuildBookmarkText()
        {
            string newName = "";
            if (file.Text != "")
                newName = Path.GetFileName(file.Text);
            if (BookmarkNameChanged != null)
                BookmarkNameChanged(this, new BookmarkNameChangedEventArgs(newName));
        }

        private void file_TextChanged(object sender, EventArgs e)
        {
            BuildBookmarkText();
        }

        public override void SetServer(IServer server)
        {
            this.server = server as Server;
            if (this.server == null)
                throw new ArgumentException();
            LoadData();
        }

        public override IServer GetServer()
        {
            return new Server(module) { DataFile = file.Text.Trim() };
        }

        public override bool IsComplete()
        {
            return file.Text.Trim() != "";
        }

        public override void RequestBookmarkName()
        {
            BuildBookmarkText();
        }

        public override event EventHandler<BookmarkNameChangedEventArgs> BookmarkNameChanged;

        private void browseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = false;
            dlg.Filter = "Local Data Store Files (*.xml)|*.xml|All Files (*.*)|*.*";
            // The last folder is kept in the user settings; without one the dialog opens in the
            // Personal folder.
            dlg.InitialDirectory = (string.IsNullOrEmpty(Settings.Default.LastOpenFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastOpenFolder);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Settings.Default.LastOpenFolder = Path.GetDirectoryName(dlg.FileName);
                Settings.Default.Save();
                file.Text = dlg.FileName;
            }
        }
    }
}
