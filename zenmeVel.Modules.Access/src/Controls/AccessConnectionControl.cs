using System;
using System.Collections.Generic;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.Access.Nodes;
using zenmeVel.Modules.Access.Properties;

namespace zenmeVel.Modules.Access.Controls
{
    /// <summary>
    /// A connection control user control for Access server connections.
    /// </summary>
    public partial class AccessConnectionControl : ConnectionControl
    {
        /// <summary>
        /// THe Access server node for the connection.
        /// </summary>
        private Server server;
        /// <summary>
        /// Module reference.
        /// </summary>
        private Module module;

        private EventHandler<BookmarkNameChangedEventArgs> m_BookmarkNameChanged;
        /// <summary>
        /// Raised when the suggested bookmark name of the connection should change based on the change of the current connection endpoint. Use RequestBookmarkName() to raise this event.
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
        public AccessConnectionControl(Module module)
        {
            this.InitializeComponent();
            // A default node is created so the Load handler has data to show even when SetServer
            // is never called. SetServer replaces it.
            this.server = new Server(module);
            this.module = module;
        }

        #region Events
        /// <summary>
        /// Event executed on load of the control. Loads the data.
        /// </summary>
        private void ConnectionControl_Load(object sender, EventArgs e)
        {
            LoadData();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Loads the server data and updates the user interface.
        /// </summary>
        private void LoadData()
        {
            this.file.Text = this.server.File;
            // Index 0 means MDB and index 1 means ACCDB. GetServer and browseButton_Click use the
            // same mapping, so the combo items must keep this order.
            if (this.server.CurrentAccessFormat == Server.AccessFormat.Access2000)
                this.accessFormatComboBox.SelectedIndex = 0;
            else
                this.accessFormatComboBox.SelectedIndex = 1;
            this.usernameTextBox.Text = this.server.Username;
            this.pwdTextBox.Text = this.server.Password;
            BuildBookmarkText();
        }

        /// <summary>
        /// Builds the suggested connection bookmark name and raises the BookmarkNameChanged event.
        /// </summary>
        private void BuildBookmarkText()
        {
            String h = "";
            if (this.file.Text != "")
            {
                h = System.IO.Path.GetFileName(this.file.Text);
                if (this.usernameTextBox.Text != "") h = this.usernameTextBox.Text + "@" + h;
            }

            if (this.m_BookmarkNameChanged != null)
            {
                this.m_BookmarkNameChanged(this, new BookmarkNameChangedEventArgs(h));
            }
        }
        #endregion

        #region Methods overrided from ConnectionControl
        /// <summary>
        /// Sets the server node and loads the server data.
        /// </summary>
        /// <param name="server">The server node to use</param>
        public override void SetServer(IServer server)
        {
            this.server = server as Server;
            // Anything other than this module's Server node, including null, is rejected.
            if (this.server == null) throw new ArgumentException();
            LoadData();
        }

        /// <summary>
        /// Event executed when the user interface value changes.
        /// </summary>
        private void file_TextChanged(object sender, EventArgs e)
        {
            BuildBookmarkText();
        }

        /// <summary>
        /// Event executed when the user interface value changes.
        /// </summary>
        private void usernameTextBox_TextChanged(object sender, EventArgs e)
        {
            BuildBookmarkText();
        }

        /// <summary>
        /// Gets the server node configured by the user interface.
        /// </summary>
        /// <returns></returns>
        public override IServer GetServer()
        {
            // A new node is built from the current field values on each call. The node held in the
            // server field is not changed by edits.
            return new Server(this.module)
            {
                File = this.file.Text,
                CurrentAccessFormat = this.accessFormatComboBox.SelectedIndex == 0 ? Server.AccessFormat.Access2000 : Server.AccessFormat.Access2007,
                Username = this.usernameTextBox.Text,
                Password = this.pwdTextBox.Text
            };
        }

        /// <summary>
        /// Checks if the endpoint is properly configured.
        /// </summary>
        /// <returns></returns>
        public override bool IsComplete()
        {
            // Only the file is required; username and password may stay empty.
            return !String.IsNullOrEmpty(this.file.Text);
        }

        /// <summary>
        /// Raises the BookmarkNameChanged event.
        /// </summary>
        public override void RequestBookmarkName()
        {
            BuildBookmarkText();
        }
        #endregion

        private void browseButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "Access Files (*.accdb;*.mdb)|*.accdb;*.mdb|All Files (*.*)|*.*";
            if (String.IsNullOrEmpty(Settings.Default.LastOpenFolder))
                openFileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else
                openFileDialog.InitialDirectory = Settings.Default.LastOpenFolder;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The folder is saved so the next dialog opens where the last file was chosen.
                Settings.Default.LastOpenFolder = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                Settings.Default.Save();
                // Setting the text raises file_TextChanged, which rebuilds the suggested bookmark
                // name.
                this.file.Text = openFileDialog.FileName;
                try
                {
                    // ToLower makes the check case-insensitive. Every extension other than
                    // ".accdb" selects MDB, including files picked with the All Files filter.
                    String extension = System.IO.Path.GetExtension(this.file.Text).ToLower();
                    if (extension == ".accdb")
                    {
                        this.accessFormatComboBox.SelectedIndex = 1;
                    }
                    else
                    {
                        this.accessFormatComboBox.SelectedIndex = 0;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
