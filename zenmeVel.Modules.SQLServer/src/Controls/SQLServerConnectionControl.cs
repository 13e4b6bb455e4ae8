using System;
using System.ComponentModel;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.SQLServer.Nodes;
using zenmeVel.Modules.SQLServer.Properties;

namespace zenmeVel.Modules.SQLServer.Controls
{
    /// <summary>
    /// A connection control user control for SQL Server connections: server, authentication, user,
    /// password and database.
    /// </summary>
    public partial class SQLServerConnectionControl : ConnectionControl
    {
        /// <summary>
        /// The SQL Server node for the connection.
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
        public SQLServerConnectionControl(Module module)
        {
            this.InitializeComponent();
            this.server = new Server(module);
            this.module = module;
            this.findDatabasesButton.Text = Resources.FindDatabases;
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
        /// Event executed when the server, user or database changes.
        /// </summary>
        private void endpoint_TextChanged(object sender, EventArgs e)
        {
            BuildBookmarkText();
        }

        /// <summary>
        /// User and password count only for SQL Server authentication.
        /// </summary>
        private void authentication_CheckedChanged(object sender, EventArgs e)
        {
            this.userTextBox.Enabled = this.sqlServerRadioButton.Checked;
            this.passwordTextBox.Enabled = this.sqlServerRadioButton.Checked;
            BuildBookmarkText();
        }

        /// <summary>
        /// Connects with the entered settings to list the databases of the server.
        /// </summary>
        private void findDatabasesButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Resources.DoYouConnectToFindDatabases, Resources.FindDatabases,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // A temporary server without a database, because a server with a database lists only
            // that one. FindDatabases connects and waits, so it runs off the control's thread.
            Server temporaryServer = (Server)GetServer();
            temporaryServer.SelectedDatabase = "";
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object s, DoWorkEventArgs args) { args.Result = temporaryServer.FindDatabases(); };
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(findDatabases_Completed);
            this.findDatabasesButton.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Fills the database list with the names found, raised on the thread of the control.
        /// </summary>
        private void findDatabases_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.findDatabasesButton.Enabled = true;
            this.Cursor = Cursors.Default;
            if (e.Error != null)
            {
                MessageBox.Show(this, string.Format(Resources.ErrorWhileConnecting, e.Error.Message), Resources.FindDatabases,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string[] databases = (string[])e.Result;
            string selected = this.databaseComboBox.Text;
            this.databaseComboBox.Items.Clear();
            this.databaseComboBox.Items.AddRange(databases);
            this.databaseComboBox.Text = selected;
            if (databases.Length == 0)
            {
                MessageBox.Show(this, Resources.NoDatabasesFound, Resources.FindDatabases,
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
            this.windowsRadioButton.Checked = this.server.AuthType == Server.AuthTypeEnum.Windows;
            this.sqlServerRadioButton.Checked = this.server.AuthType == Server.AuthTypeEnum.SqlServer;
            this.userTextBox.Text = this.server.Username;
            this.passwordTextBox.Text = this.server.Password;
            this.databaseComboBox.Text = this.server.SelectedDatabase;
            authentication_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the suggested connection bookmark name (user@server/database) and raises the BookmarkNameChanged event.
        /// </summary>
        private void BuildBookmarkText()
        {
            String h = "";
            if (this.hostTextBox.Text.Trim() != "")
            {
                h = this.hostTextBox.Text.Trim();
                if (this.sqlServerRadioButton.Checked && this.userTextBox.Text.Trim() != "") h = this.userTextBox.Text.Trim() + "@" + h;
                if (this.databaseComboBox.Text.Trim() != "") h += "/" + this.databaseComboBox.Text.Trim();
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
        /// Gets a new server node configured by the user interface. The settings this control does
        /// not show are those of the server set with SetServer.
        /// </summary>
        public override IServer GetServer()
        {
            Server s = (Server)this.server.Clone();
            s.Host = this.hostTextBox.Text.Trim();
            s.AuthType = this.sqlServerRadioButton.Checked ? Server.AuthTypeEnum.SqlServer : Server.AuthTypeEnum.Windows;
            s.Username = this.userTextBox.Text.Trim();
            s.Password = this.passwordTextBox.Text;
            s.SelectedDatabase = this.databaseComboBox.Text.Trim();
            return s;
        }

        /// <summary>
        /// Checks if the endpoint is properly configured: a server is needed, and a user for SQL
        /// Server authentication.
        /// </summary>
        public override bool IsComplete()
        {
            return this.hostTextBox.Text.Trim() != "" && (this.windowsRadioButton.Checked || this.userTextBox.Text.Trim() != "");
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
