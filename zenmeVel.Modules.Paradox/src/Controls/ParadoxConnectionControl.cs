using System;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.Paradox.Nodes;

namespace zenmeVel.Modules.Paradox.Controls
{
    /// <summary>
    /// A connection control user control for Paradox connections: the folder that holds the tables,
    /// the table format, the password and the character set.
    /// </summary>
    public partial class ParadoxConnectionControl : ConnectionControl
    {
        /// <summary>
        /// The Paradox server node for the connection.
        /// </summary>
        private Server server;
        /// <summary>
        /// Module reference.
        /// </summary>
        private Module module;

        private EventHandler<BookmarkNameChangedEventArgs> m_BookmarkNameChanged;
        /// <summary>
        /// Raised when the suggested bookmark name of the connection should change. Use RequestBookmarkName() to raise this event.
        /// </summary>
        public override event EventHandler<BookmarkNameChangedEventArgs> BookmarkNameChanged
        {
            add
            {
                m_BookmarkNameChanged = (EventHandler<BookmarkNameChangedEventArgs>)Delegate.Combine(m_BookmarkNameChanged, value);
            }
            remove
            {
                m_BookmarkNameChanged = (EventHandler<BookmarkNameChangedEventArgs>)Delegate.Remove(m_BookmarkNameChanged, value);
            }
        }

        /// <summary>
        /// Constructor. Initializes the new instance of the class, creates the server node and saves the reference to the module.
        /// </summary>
        /// <param name="module">The module containing this connection control</param>
        public ParadoxConnectionControl(Module module)
        {
            this.InitializeComponent();
            this.server = new Server(module);
            this.module = module;
        }

        private void ConnectionControl_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Loads the server data and updates the user interface. The format items are in the order
        /// of Server.ParadoxFormat.
        /// </summary>
        private void LoadData()
        {
            this.folder.Text = this.server.File;
            this.formatComboBox.SelectedIndex = (int)this.server.CurrentParadoxFormat;
            this.pwdTextBox.Text = this.server.Password;
            this.charSetCheckBox.Checked = this.server.CharSet1252;
            BuildBookmarkText();
        }

        /// <summary>
        /// Builds the suggested bookmark name, the name the server node shows, and raises the BookmarkNameChanged event.
        /// </summary>
        private void BuildBookmarkText()
        {
            String h = "";
            if (this.folder.Text != "")
                h = new Server(this.module) { File = this.folder.Text }.ToString();

            if (this.m_BookmarkNameChanged != null)
            {
                this.m_BookmarkNameChanged(this, new BookmarkNameChangedEventArgs(h));
            }
        }

        public override void SetServer(IServer server)
        {
            this.server = server as Server;
            if (this.server == null) throw new ArgumentException();
            LoadData();
        }

        private void folder_TextChanged(object sender, EventArgs e)
        {
            BuildBookmarkText();
        }

        public override IServer GetServer()
        {
            return new Server(this.module)
            {
                File = this.folder.Text,
                CurrentParadoxFormat = (Server.ParadoxFormat)this.formatComboBox.SelectedIndex,
                Password = this.pwdTextBox.Text,
                CharSet1252 = this.charSetCheckBox.Checked
            };
        }

        /// <summary>
        /// Only the folder is required; the password may stay empty.
        /// </summary>
        public override bool IsComplete()
        {
            return !String.IsNullOrEmpty(this.folder.Text);
        }

        public override void RequestBookmarkName()
        {
            BuildBookmarkText();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.folder.Text;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.folder.Text = dialog.SelectedPath;
            }
        }
    }
}
