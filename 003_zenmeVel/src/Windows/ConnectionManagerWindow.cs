using System;
using System.Windows.Forms;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Modal editor of a server's connection settings: it hosts the connection control of the
    /// server's module, filled from the given server; on OK, Server is the server built from the
    /// entered settings.
    /// </summary>
    public class ConnectionManagerWindow : Form
    {
        private IServer server;
        private ConnectionControl connectionControl;
        private Panel controlPanel;
        private Button okButton;
        private Button cancelButton;

        public ConnectionManagerWindow(IServer server, bool manageBookmarks, bool showConnection)
            : this(server, manageBookmarks, showConnection, null, "")
        {
        }

        public ConnectionManagerWindow(IServer server, bool manageBookmarks, bool showConnection, BookmarkFolder folder, string bookmarkName)
            : this(server, manageBookmarks, showConnection, folder, bookmarkName, false)
        {
        }

        public ConnectionManagerWindow(IServer server, bool manageBookmarks, bool showConnection, BookmarkFolder folder, string bookmarkName, bool exportMode)
            : this(server, manageBookmarks, showConnection, folder, bookmarkName, exportMode, false)
        {
        }

        public ConnectionManagerWindow(IServer server, bool manageBookmarks, bool showConnection, BookmarkFolder folder, string bookmarkName, bool exportMode, bool fileOnly)
        {
            InitializeComponent();
            this.server = server;
            this.Text = server.Module.ToString();
            connectionControl = server.Module.GetConnectionControl();
            connectionControl.Dock = DockStyle.Fill;
            controlPanel.Controls.Add(connectionControl);
            connectionControl.SetServer(server);
        }

        public IServer Server
        {
            get { return server; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (!connectionControl.IsComplete())
            {
                return;
            }
            server = connectionControl.GetServer();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.controlPanel = new Panel();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.controlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.controlPanel.Location = new System.Drawing.Point(12, 12);
            this.controlPanel.Size = new System.Drawing.Size(460, 260);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(316, 282);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "&OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(397, 282);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "&Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 317);
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
