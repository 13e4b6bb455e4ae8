/*
 * Lets the user pick a server and then, where needed, a table parent (database). A server arrives
 * from the bookmark dropdown, from the module context menu via a new connection dialog, from
 * clicking the current server link, or from SetConnection, and every route ends in SetServer.
 * SetServer stores the server and its module, enables or disables the database step, and raises
 * ConnectionChanged. A later table parent chosen in the database dropdown reaches SetDatabase,
 * which stores it and raises ConnectionChanged again with its own validity flag. The step labels
 * are renumbered whenever the database step is toggled or StartNumber changes, and each
 * renumbering raises LastNumberChanged.
 */
using System;
using System.Windows.Forms;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.ModuleInterface.Interfaces.Module;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Properties;
using zenmeVel.Windows;


namespace zenmeVel.Controls.Special
{
    public partial class ServerDatabaseSelectionControl: UserControl
    {
        #region Fields

        /// <summary>
        /// Decides which ConnectionManagerWindow overload ShowConnectionWindow uses, and is
        /// forwarded to the bookmark dropdown by the CurrentCopyMode setter.
        /// </summary>
        private CopyMode currentCopyMode;
        protected IModule module;
        protected IServer server;
        /// <summary>
        /// Assigned only in SetDatabase, and only while the current server is not itself an
        /// ITableParent, so it may still hold a value from an earlier server.
        /// </summary>
        protected ITableParent tableParent;

        #endregion


        #region Constructor

        public ServerDatabaseSelectionControl()
        {
            InitializeComponent();
        }

        #endregion


        #region Events

        /// <summary>
        /// The last argument tells subscribers whether a usable table parent is known; it is false
        /// right after an ordinary server is chosen, until a database is selected.
        /// </summary>
        public delegate void ConnectionChangedHandler(object sender, IServer server, IModule module, ITableParent tableParent, bool valid);

        public delegate void SetErrorTextHandler(object sender, Control control, string text);

        /// <summary>
        /// Matches the signature of databaseDropDownControl_TableParentSelected so that handler can
        /// re-post itself onto the UI thread.
        /// </summary>
        private delegate void databaseDropDownControl_TableParentSelectedDelegate(object sender, DatabaseDropDownControl.TableParentSelectedEventArgs e);

        private SetErrorTextHandler setErrorTextEvent = null;
        public event SetErrorTextHandler SetErrorText
        {
            add
            {
                this.setErrorTextEvent += value;
            }
            remove
            {
                this.setErrorTextEvent -= value;
            }
        }

        private ConnectionChangedHandler connectionChangedEvent = null;
        public event ConnectionChangedHandler ConnectionChanged
        {
            add
            {
                this.connectionChangedEvent += value;
            }
            remove
            {
                this.connectionChangedEvent -= value;
            }
        }

        #endregion
        

        #region Public Methods

        /// <summary>
        /// Builds a new context menu with one item per module returned by the module manager; each
        /// item keeps its module in Tag for setDBMenuItem_Click.
        /// </summary>
        private void setDestLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ContextMenuStrip m = new ContextMenuStrip();

            foreach (IModule module in ModuleManager.GetModuleManager().GetModules())
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(module.ToString(), module.Icon16);
                mi.Tag = module;
                mi.Click += new EventHandler(setDBMenuItem_Click);
                mi.Image = module.Icon16;

                m.Items.Add(mi);
            }

            // The point (0, Height) is relative to the link, so the menu opens directly beneath
            // it.
            m.Show((Control)this.setDestLink, new System.Drawing.Point(0, this.setDestLink.Height));
        }

        /// <summary>
        /// Event Handler for Click on conext menu item to create new connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setDBMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            if (mi.Tag is IModule)
            {
                // Opens the connection dialog on a fresh server object from the chosen module;
                // items whose Tag is not a module do nothing.
                ShowConnectionWindow(((IModule)mi.Tag).GetNewServer());
            }
        }
        
        /// <summary>
        /// Opens window for setting connection
        /// </summary>
        protected void ShowConnectionWindow(IServer server)
        {
            ConnectionManagerWindow win = null;
            // For export copies, the overload with an extra trailing true argument is used; all
            // other copy modes, including null, use the shorter one.
            if (currentCopyMode is ExportCopyMode)
            {
                win = new ConnectionManagerWindow(server, false, true, (BookmarkFolder)null, "", true);
            }
            else
            {
                win = new ConnectionManagerWindow(server, false, true, (BookmarkFolder)null, "");
            }
            
            if (win.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog's server is cloned so this control keeps its own instance rather than
                // the one the window holds.
                IServer resultServer =(IServer)((ICloneable)win.Server).Clone();

                // Deselect no bookmark in bookmark list
                this.bookmarkDropDownControl.SelectNoBookmark();

                this.SetServer(resultServer, null);
            }
        }

        /// <summary>
        /// Sets new bookmark choosen bookmark and sets it in control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bookmarkDropDownControl_ServerSelected(object sender, BookmarkDropDownControl.ServerSelectedEventArgs e)
        {
            this.SetServer(e.Server, null);
        }

        /// <summary>
        /// Sets new database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void databaseDropDownControl_TableParentSelected(object sender, DatabaseDropDownControl.TableParentSelectedEventArgs e)
        {
            // The dropdown may raise this event off the UI thread; BeginInvoke queues the same
            // call on the control's thread and returns at once, and the queued call then passes
            // this check.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new databaseDropDownControl_TableParentSelectedDelegate(this.databaseDropDownControl_TableParentSelected), new object[] { sender, e });
                return;
            }
            this.SetDatabase(e.TableParent);
        }

        /// <summary>
        /// Sets connection of this control accroding to given values
        /// </summary>
        public void SetConnection(IServer server, ITableParent tableParent)
        {
            // The caller's server is cloned before use; a null server is passed through and clears
            // the selection in SetServer.
            IServer newServer = null;
            if (server != null)
            {
                newServer = (IServer)((ICloneable)server).Clone();
            }

            // Deselect no bookmark in bookmark list
            this.bookmarkDropDownControl.SelectNoBookmark();

            // Set server in database dropdown control
            SetServer(newServer, tableParent);            
        }

        /// <summary>
        /// Sets connection
        /// </summary>
        /// <param name="server"></param>
        /// <param name="tableParent"></param>
        private void SetServer(IServer server, ITableParent tableParent)
        {
            // Reported to ConnectionChanged as the validity flag; it becomes true only when the
            // server itself is the table parent.
            bool isTableParentDone = false;

            if (server != null)
            {
                this.server = server;
                module = ModuleManager.GetModuleManager().GetModuleFromServer(server);

                // An ordinary server needs a second step, so the database dropdown is loaded with
                // it and preselects the given table parent.
                if (!(server is ITableParent))
                {
                    EnableDatabaseSelection(true);

                    // Set server in database dropdown control
                    databaseDropDownControl.SetConnection(server, tableParent);                    
                }
                else
                {
                    databaseDropDownControl.SetConnection(null, null);

                    // A server that is its own table parent replaces the tableParent argument, so
                    // subscribers receive the server in both positions with valid true.
                    tableParent = (ITableParent)server;
                    EnableDatabaseSelection(false);
                    isTableParentDone = true;
                }

                // Set label with server infos
                actualServerLabel.Text = server.ToString();      
                actualServerLabel.Enabled = true;
                actualServerLabel.Tag = server;

                if (this.connectionChangedEvent != null)
                {
                    this.connectionChangedEvent.Invoke(this, this.server, this.module, tableParent, isTableParentDone);
                }
            }
            else
            {
                // Clearing path: the database step is disabled and emptied. The module field is
                // not reset here, so the event carries the previously stored module.
                EnableDatabaseSelection(false);
                databaseDropDownControl.SetConnection(null, null);
                actualServerLabel.Text = Resources.Noserverfileselected;
                actualServerLabel.Enabled = false;
                this.server = null;

                if (this.connectionChangedEvent != null)
                {
                    this.connectionChangedEvent.Invoke(this, this.server, this.module, tableParent, isTableParentDone);
                }
            }
        }


        /// <summary>
        /// Indicates if connection is valid, so if a server and a database is selected
        /// </summary>
        /// <returns></returns>
        public bool IsValidConnection()
        {
            // Valid means a server is set and either a database has been chosen or the server
            // needs none. Example: an ordinary server with no database picked yet returns false.
            if (this.server != null)
            {
                // Server choosen is table parent, database is null, otherwise no valid database has been chosen

                if (this.tableParent != null || this.server is ITableParent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Indicates if parameters are equal to existing connection
        /// </summary>
        /// <param name="server"></param>
        /// <param name="tableParent"></param>
        /// <returns></returns>
        public bool IsConnectionEqual(IServer server, ITableParent tableParent)
        {
            // object.Equals treats two nulls as equal and otherwise uses the types' own Equals, so
            // a cloned server matches only if its type overrides equality.
            return (object.Equals(server, this.server) && object.Equals(tableParent, this.tableParent));
        }

        #endregion


        #region Private Methods
        
        /// <summary>
        /// Sets table parent in labels
        /// </summary>
        /// <param name="database"></param>
        private void SetDatabase(ITableParent database)
        {
            // Becomes the validity flag for ConnectionChanged: a null database still fires the
            // event, but with valid false.
            bool valid = false;
            if (database != null)
            {
                valid = true;
                actualDatabaseLabel.Text = database.ToString();
            }
            else
            {
                actualDatabaseLabel.Text = Resources.Nodatabaseselected;
            }
          
            // If no tableparent is selected, the subnodes should not be loaded!
            if (!(this.server is ITableParent))
            {
                this.tableParent = database;

                if (this.connectionChangedEvent != null)
                {
                    this.connectionChangedEvent.Invoke(this, this.server, this.module, this.tableParent, valid);
                }
            }

        }

        private void databaseDropDownControl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Enables or disables database selection
        /// </summary>
        /// <param name="enable"></param>
        protected void EnableDatabaseSelection(bool enable)
        {
            // RefreshNumbers is called last because it reads databaseDropDownControl.Enabled to
            // decide whether the second step number is shown.
            databaseDropDownControl.Enabled = enable;
            dbLabel.Enabled = enable;
            actualDatabaseLabel.Enabled = enable;

            if (enable)
            {
                // An empty text hides the hint while the database step is active; the hint text
                // comes from resources when the step is skipped.
                databaseLabel.Text = "";
            }
            else
            {
                databaseLabel.Text = Resources.Nodatabaseselectionrequired;
            }

            RefreshNumbers();
            
        }

        private void setDestLink_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void actualServerLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reopens the connection dialog on the server stored in Tag by SetServer; when no
            // server is set the link is disabled and Tag is not replaced.
            if (this.actualServerLabel.Tag is IServer)
            {
                this.ShowConnectionWindow(this.actualServerLabel.Tag as IServer);
            }
        }

        #endregion


        #region Properties

        public CopyMode CurrentCopyMode
        {
            get { return this.currentCopyMode; }
            set
            {
                // The bookmark dropdown gets the same copy mode so its list matches the mode used
                // for new connections.
                this.currentCopyMode = value;
                this.bookmarkDropDownControl.CurrentCopyMode = this.currentCopyMode;
            }
        }
       
        /// <summary>
        /// First displayed step number; the setter renumbers only when the value actually changes.
        /// </summary>
        private int startNumber = 1;
        [System.ComponentModel.Browsable(true)]
        public int StartNumber
        {
            get
            {
                return this.startNumber;
            }
            set
            {
                if (this.startNumber != value)
                {
                    this.startNumber = value;
                    RefreshNumbers();
                }
            }
        }

        /// <summary>
        /// Example: with StartNumber 3 and the database step enabled, the labels read "3." and "4."
        /// and LastNumber is 4; with it disabled only "3." shows and LastNumber is 3.
        /// </summary>
        private void RefreshNumbers()
        {
            number1.Text = this.startNumber.ToString() + ".";               
            if (databaseDropDownControl.Enabled)
            {
                lastNumber = this.startNumber + 1;
                number2.Text = lastNumber.ToString() + ".";
                number2.Visible = true;
            }
            else
            {
                lastNumber = this.startNumber;
                number2.Visible = false;
            }

            
            if (this.lastNumberChangedEvent != null)
            {
                // Raised on every refresh, even if LastNumber stayed the same, and always with
                // null EventArgs.
                this.lastNumberChangedEvent(this, null);
            }
        }         
        
        /// <summary>
        /// Read-only from outside; it is changed only in RefreshNumbers, so it keeps the default of
        /// 1 until the first refresh.
        /// </summary>
        private int lastNumber = 1;
        [System.ComponentModel.Browsable(true)]
        public int LastNumber
        {
            get
            {
                return this.lastNumber;
            }
        }

        private System.EventHandler lastNumberChangedEvent = null;
        public event System.EventHandler LastNumberChanged
        {
            add
            {
                this.lastNumberChangedEvent += value;
            }
            remove
            {
                this.lastNumberChangedEvent -= value;
            }
        }

        #endregion
    }
}
