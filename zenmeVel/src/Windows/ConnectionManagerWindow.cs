using System;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Modal editor of a server's connection settings. It hosts the connection control of the
    /// server's module (in export mode the file connection control of a file module), filled from
    /// the given server; on OK, Server is the server built from the entered settings, and it is
    /// saved as a bookmark when "Save as bookmark" is ticked.
    /// </summary>
    public class ConnectionManagerWindow : BaseWindow
    {
        private IServer server;
        private FileConnectionControl connectionControl;
        private BookmarkFolder folder;
        private string bookmarkName;
        private bool testOnOk;
        /// <summary>
        /// True once the user typed a name of his own, which the names the control proposes no
        /// longer replace.
        /// </summary>
        private bool nameEdited = false;

        private Panel controlPanel;
        private CheckBox bookmarkBox;
        private TextBox bookmarkNameBox;
        private Button testButton;
        private Button okButton;
        private Button cancelButton;

        /// <param name="server">The server whose settings are shown.</param>
        /// <param name="saveAsBookmark">"Save as bookmark" starts ticked.</param>
        /// <param name="bookmarkOptional">The user may tick or untick "Save as bookmark"; otherwise it stays as saveAsBookmark sets it.</param>
        /// <param name="folder">The folder the bookmark is saved in; null saves it in the bookmark root.</param>
        /// <param name="bookmarkName">The name of the bookmark being edited; empty takes the name the connection control proposes.</param>
        /// <param name="exportMode">The server is an export destination: a file module shows its file connection control.</param>
        /// <param name="testOnOk">OK accepts only a connection that can be opened.</param>
        public ConnectionManagerWindow(IServer server, bool saveAsBookmark, bool bookmarkOptional, BookmarkFolder folder = null, string bookmarkName = "", bool exportMode = false, bool testOnOk = false)
        {
            InitializeComponent();
            this.server = server;
            this.folder = folder;
            this.bookmarkName = bookmarkName ?? "";
            this.testOnOk = testOnOk;
            this.Text = server.Module.ToString();

            if (exportMode && server.Module is IFileModule)
            {
                connectionControl = ((IFileModule)server.Module).GetFileConnectionControl();
            }
            else
            {
                connectionControl = server.Module.GetConnectionControl();
            }

            bookmarkNameBox.Text = this.bookmarkName;
            nameEdited = this.bookmarkName != "";
            // Only a connection control proposes bookmark names; a file connection control (a
            // folder of files) is never kept as a bookmark.
            if (connectionControl is ConnectionControl)
            {
                ((ConnectionControl)connectionControl).BookmarkNameChanged += new EventHandler<ConnectionControl.BookmarkNameChangedEventArgs>(connectionControl_BookmarkNameChanged);
                bookmarkBox.Checked = saveAsBookmark;
                bookmarkBox.Enabled = bookmarkOptional;
            }
            else
            {
                bookmarkBox.Checked = false;
                bookmarkBox.Enabled = false;
            }
            bookmarkNameBox.Enabled = bookmarkBox.Checked;

            // The window takes the size the module's control asks for; the anchored panel follows.
            ClientSize = new Size(Math.Max(connectionControl.Width + 24, 440), ClientSize.Height - 260 + connectionControl.Height);
            connectionControl.Dock = DockStyle.Fill;
            controlPanel.Controls.Add(connectionControl);
            connectionControl.SetServer(server);
        }

        /// <summary>
        /// The given server, or after OK the server with the entered settings.
        /// </summary>
        public IServer Server
        {
            get { return server; }
        }

        private void ConnectionManagerWindow_Load(object sender, EventArgs e)
        {
            if (connectionControl is ConnectionControl && !nameEdited)
            {
                ((ConnectionControl)connectionControl).RequestBookmarkName();
            }
        }

        private void connectionControl_BookmarkNameChanged(object sender, ConnectionControl.BookmarkNameChangedEventArgs e)
        {
            if (!nameEdited)
            {
                bookmarkNameBox.TextChanged -= bookmarkNameBox_TextChanged;
                bookmarkNameBox.Text = e.Name ?? "";
                bookmarkNameBox.TextChanged += bookmarkNameBox_TextChanged;
            }
        }

        private void bookmarkNameBox_TextChanged(object sender, EventArgs e)
        {
            nameEdited = true;
        }

        private void bookmarkBox_CheckedChanged(object sender, EventArgs e)
        {
            bookmarkNameBox.Enabled = bookmarkBox.Checked;
        }

        /// <summary>
        /// Builds the server from the entered settings; null (with the reason shown) while the
        /// control's own check finds them incomplete.
        /// </summary>
        private IServer GetEnteredServer()
        {
            if (!connectionControl.IsComplete())
            {
                SetErrorText(connectionControl, "The connection settings are not complete.");
                return null;
            }
            SetErrorText(connectionControl, "");
            return connectionControl.GetServer();
        }

        private bool Test(IServer testServer)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (testServer.TestConnection())
                {
                    return true;
                }
                SetErrorText(testButton, "Unable to connect.");
                return false;
            }
            catch (Exception ex)
            {
                SetErrorText(testButton, ex.Message);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            IServer testServer = GetEnteredServer();
            if (testServer == null)
            {
                return;
            }
            if (Test(testServer))
            {
                SetErrorText(testButton, "");
                MessageBox.Show(this, "The connection works.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            IServer newServer = GetEnteredServer();
            if (newServer == null)
            {
                return;
            }
            if (testOnOk && !Test(newServer))
            {
                return;
            }
            if (bookmarkBox.Checked && !SaveBookmark(newServer))
            {
                return;
            }
            server = newServer;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Saves the server under the entered name. An edited bookmark is overwritten, or moved
        /// when its name changed; a new one must not take the name of another.
        /// </summary>
        private bool SaveBookmark(IServer newServer)
        {
            string name = bookmarkNameBox.Text.Trim();
            if (name == "")
            {
                SetErrorText(bookmarkNameBox, "Please type in a name for the bookmark.");
                return false;
            }
            BookmarkFolder target = folder ?? BookmarkManager.GetRoot();
            try
            {
                if (bookmarkName != "" && bookmarkName != name)
                {
                    target.DeleteBookmark(bookmarkName);
                }
                target.AddStoredBookmark(new StoredBookmark(name, newServer), name == bookmarkName);
            }
            catch (BookmarkAddedTwiceException)
            {
                SetErrorText(bookmarkNameBox, "A bookmark of this name exists already.");
                return false;
            }
            catch (Exception ex)
            {
                SetErrorText(bookmarkNameBox, ex.Message);
                return false;
            }
            return true;
        }

        private void InitializeComponent()
        {
            this.controlPanel = new Panel();
            this.bookmarkBox = new CheckBox();
            this.bookmarkNameBox = new TextBox();
            this.testButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.controlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Location = new Point(12, 12);
            this.controlPanel.Size = new Size(416, 260);
            this.bookmarkBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bookmarkBox.AutoSize = true;
            this.bookmarkBox.Name = "bookmarkBox";
            this.bookmarkBox.Location = new Point(12, 283);
            this.bookmarkBox.Text = "Save as bookmark:";
            this.bookmarkBox.CheckedChanged += new EventHandler(this.bookmarkBox_CheckedChanged);
            this.bookmarkNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bookmarkNameBox.Name = "bookmarkNameBox";
            this.bookmarkNameBox.Location = new Point(150, 281);
            this.bookmarkNameBox.Size = new Size(278, 20);
            this.bookmarkNameBox.TextChanged += new EventHandler(this.bookmarkNameBox_TextChanged);
            this.testButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.testButton.Name = "testButton";
            this.testButton.Location = new Point(12, 312);
            this.testButton.Size = new Size(120, 23);
            this.testButton.Text = "Test connection";
            this.testButton.Click += new EventHandler(this.testButton_Click);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Name = "okButton";
            this.okButton.Location = new Point(272, 312);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Location = new Point(353, 312);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(440, 368);
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.bookmarkBox);
            this.Controls.Add(this.bookmarkNameBox);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MaximizeBox = false;
            this.Load += new EventHandler(this.ConnectionManagerWindow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
