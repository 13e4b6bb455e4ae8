using System;
using System.Globalization;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.MySQL.Nodes;
using zenmeVel.Modules.MySQL.Properties;

namespace zenmeVel.Modules.MySQL.Controls
{
    /// <summary>
    /// A connection control user control for MySQL server connections.
    /// </summary>
    public partial class MySQLConnectionControl : ConnectionControl
    {
        /// <summary>
        /// The MySQL server node for the connection.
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
        public MySQLConnectionControl(Module module)
        {
            this.InitializeComponent();
            this.server = new Server(module);
            this.module = module;
            this.findDatabasesButton.Text = Resource.FindDatabases;
            // The first entry of each list stands for "nothing set": no database (all databases are
            // listed) and the driver's own connection timeout.
            this.databaseComboBox.Items.Add(Resource.NoDatabases);
            this.timeoutComboBox.Items.Insert(0, Resource.Standard);
        }

        #region Events
        /// <summary>
        /// Event executed on load of the control. Loads the data.
        /// </summary>
        private void ConnectionControl_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Event executed when the host, user or database changes.
        /// </summary>
        private void endpoint_TextChanged(object sender, EventArgs e)
        {
            BuildBookmarkText();
        }

        /// <summary>
        /// Event executed when the password changes: an empty password is shown as such.
        /// </summary>
        private void passwordTextBox_TextChanged(object sender, EventArgs e)
        {
            this.passwordStateLabel.Text = this.passwordTextBox.Text == "" ? Resource.NoPassword : "";
        }

        /// <summary>
        /// Connects with the entered settings to list the databases of the server.
        /// </summary>
        private void findDatabasesButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Resource.DoYouConnectToFindDatabases, Resource.FindDatabases,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // A temporary server without a database, because a server with a database lists only
            // that one.
            Server temporaryServer = (Server)GetServer();
            temporaryServer.Database = "";
            temporaryServer.GetChildsCompleted += new GetChildsCompletedEventHandler(temporaryServer_GetChildsCompleted);
            this.findDatabasesButton.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            temporaryServer.GetChildsAsync(false, new object());
        }

        /// <summary>
        /// Fills the database list with the names found, raised on the thread of the control.
        /// </summary>
        private void temporaryServer_GetChildsCompleted(object sender, GetChildsAsyncCompletedEventArgs e)
        {
            ((Server)sender).GetChildsCompleted -= new GetChildsCompletedEventHandler(temporaryServer_GetChildsCompleted);
            this.findDatabasesButton.Enabled = true;
            this.Cursor = Cursors.Default;
            if (e.Error != null)
            {
                MessageBox.Show(this, string.Format(Resource.ErrorWhileConnecting, e.Error.Message), Resource.FindDatabases,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string selected = this.databaseComboBox.Text;
            this.databaseComboBox.Items.Clear();
            this.databaseComboBox.Items.Add(Resource.NoDatabases);
            foreach (INode node in e.Childs)
            {
                this.databaseComboBox.Items.Add(node.ToString());
            }
            this.databaseComboBox.Text = selected;
            if (e.Childs.Count == 0)
            {
                MessageBox.Show(this, Resource.NoDatabasesFound, Resource.FindDatabases,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this.databaseComboBox.DroppedDown = true;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Loads the server data and updates the user interface.
        /// </summary>
        private void LoadData()
        {
            this.hostTextBox.Text = this.server.Host;
            this.portNumericUpDown.Value = Math.Max(this.portNumericUpDown.Minimum, Math.Min(this.portNumericUpDown.Maximum, this.server.Port));
            this.userTextBox.Text = this.server.User;
            this.passwordTextBox.Text = this.server.Password ?? "";
            this.encryptPasswordCheckBox.Checked = this.server.EncryptPassword;
            this.databaseComboBox.Text = this.server.Database == "" ? Resource.NoDatabases : this.server.Database;
            this.compressionCheckBox.Checked = this.server.UseCompression;
            this.encryptedCheckBox.Checked = this.server.Encrypted;
            this.convertDateTimeCheckBox.Checked = this.server.ConvertInvalidDateTimeToMin;
            this.timeoutComboBox.Text = this.server.Timeout == 0 ? Resource.Standard : this.server.Timeout.ToString(CultureInfo.InvariantCulture);
            passwordTextBox_TextChanged(this, EventArgs.Empty);
            BuildBookmarkText();
        }

        /// <summary>
        /// Database name entered, "" for none.
        /// </summary>
        private string GetDatabase()
        {
            string database = this.databaseComboBox.Text.Trim();
            return database == Resource.NoDatabases ? "" : database;
        }

        /// <summary>
        /// Builds the suggested connection bookmark name (user@host/database) and raises the BookmarkNameChanged event.
        /// </summary>
        private void BuildBookmarkText()
        {
            String h = "";
            if (this.hostTextBox.Text.Trim() != "")
            {
                h = this.hostTextBox.Text.Trim();
                if (this.userTextBox.Text.Trim() != "") h = this.userTextBox.Text.Trim() + "@" + h;
                if (GetDatabase() != "") h += "/" + GetDatabase();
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
        /// Gets a new server node configured by the user interface.
        /// </summary>
        public override IServer GetServer()
        {
            uint timeout;
            if (!uint.TryParse(this.timeoutComboBox.Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out timeout))
            {
                // "Standard" (or anything that is no number) leaves the timeout to the driver.
                timeout = 0;
            }
            return new Server(this.module)
            {
                Host = this.hostTextBox.Text.Trim(),
                Port = (int)this.portNumericUpDown.Value,
                User = this.userTextBox.Text.Trim(),
                Password = this.passwordTextBox.Text,
                EncryptPassword = this.encryptPasswordCheckBox.Checked,
                Database = GetDatabase(),
                UseCompression = this.compressionCheckBox.Checked,
                Encrypted = this.encryptedCheckBox.Checked,
                ConvertInvalidDateTimeToMin = this.convertDateTimeCheckBox.Checked,
                Timeout = timeout
            };
        }

        /// <summary>
        /// Checks if the endpoint is properly configured: a host is needed.
        /// </summary>
        public override bool IsComplete()
        {
            return this.hostTextBox.Text.Trim() != "";
        }

        /// <summary>
        /// Raises the BookmarkNameChanged event.
        /// </summary>
        public override void RequestBookmarkName()
        {
            BuildBookmarkText();
        }
        #endregion
    }
}
