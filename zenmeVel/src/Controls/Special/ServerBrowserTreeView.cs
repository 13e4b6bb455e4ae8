/*
 * Shows a server's node hierarchy in a tree and loads each node's children asynchronously. Setting
 * Server or calling RefreshTree starts RefreshNode on the server. RefreshNode shows a loading
 * state, subscribes node_GetChildsCompleted and calls GetChildsAsync. The completion handler
 * rebuilds the children, putting them into one folder per structure type when a node allows more
 * than one type. Folder refreshes go through RefreshStructureTypeNode, and menu handlers take
 * their target from the clicked item's Tag. The nodeToSelect field carries a pending selection
 * across several loads until the completion handler reaches it or gives up.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Interfaces;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.ModuleInterface.Interfaces.DataObject.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Features.SQL;
using zenmeVel.dbEngine;
using zenmeVel.dbEngine.Configuration;
using zenmeVel.Controls.Special;
using zenmeVel.Windows;

namespace zenmeVel.Controls.Special
{
    public partial class ServerBrowserTreeView : TreeViewEx
    {

        #region Variablen

        /// <summary>
        /// The root being displayed. RefreshNode compares nodes against it to choose between a root
        /// placeholder and relabelling an existing tree node. It is also passed to the export
        /// window and the viewer.
        /// </summary>
        protected IServer server;
        /// <summary>
        /// The pending selection target. RefreshTree(server, node) sets it, a non-null Server
        /// assignment clears it, and node_GetChildsCompleted consumes it.
        /// </summary>
        private IBrowseableDataTable nodeToSelect;

        #endregion

        #region Methoden

        public ServerBrowserTreeView()
        {
            // The image keys registered here must match the strings returned by GetImageString and
            // the keys assigned in the handlers ("loading", "folder_closed").
            ImageList = new ImageList();

            

            ImageList.Images.Add("loading", Properties.Resources.reload);
            ImageList.Images.Add("folder_closed", Properties.Resources.folder_closed);
            ImageList.Images.Add("folder_open", Properties.Resources.folder_open);            
            ImageList.Images.Add("table", Properties.Resources.table);
            ImageList.Images.Add("database", Properties.Resources.db);
            ImageList.Images.Add("view", Properties.Resources.view);

        }

        protected override void OnCreateControl()
        {
            // Aktiviert die Drag&Drop Funktion
            AllowDrop = true;

            // Keeps the selected node highlighted while the tree does not have focus.
            HideSelection = false;

            // Aktiviert das Umbenennen per Doppelklick
            LabelEdit = true;

            base.OnCreateControl();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Holt oder ändert den dargestellten Server.
        /// </summary>
        public IServer Server
        {
            get { return server; }
            set 
            {
                // Assigning null only stores the value and leaves the current nodes in place. A
                // non-null value drops any pending selection and reloads from the root.
                if (value != null)
                {
                    server = value;
                    nodeToSelect = null;
                    RefreshTree();
                }
                else
                    server = value;
            }
        }

        #endregion

        /// <summary>
        /// Both fields are set before the reload, so the completion handler can walk toward
        /// nodeToSelect once the root children arrive.
        /// </summary>
        public void RefreshTree(IServer server, IBrowseableDataTable nodeToSelect)
        {
            this.server = server;
            this.nodeToSelect = nodeToSelect;
            RefreshTree();
        }

        #region Refresh-Methodentnode

        /// <summary>
        /// Ließt die Informationen des Servers neu ein.
        /// </summary>
        protected void RefreshTree()
        {
            // A null server makes RefreshNode return without changing the tree.
            RefreshNode(server); 
        }



        #endregion

        #region Hilfsmethoden
        

        /// <summary>
        /// Liefert den Schlüssel des Bildes anhand des Typs.
        /// </summary>
        /// <param name="type">Der Typ des INode</param>
        private string GetImageString(Type type)
        {
            // Matches the exact interface type only. The returned key also serves as the folder
            // key in node_GetChildsCompleted, so this mapping decides grouping as well as icons.
            if (type.Equals(typeof(IDatabase)))
                return "database";
            if (type.Equals(typeof(ITable)))
                return "table";
            if (type.Equals(typeof(IView)))
                return "view";
            return "";
        }

        /// <summary>
        /// Liefert den Schlüssel des Bildes anhand des INodes.
        /// </summary>
        /// <param name="node">Der Typ des INode</param>
        private string GetImageString(INode node)
        {
            // Checks run in the order database, table, view. A node implementing several of these
            // interfaces gets the first match, so a node that is both ITable and IView shows
            // "table".
            if (node is IDatabase)
                return GetImageString(typeof(IDatabase));
            if (node is ITable)
                return GetImageString(typeof(ITable));
            if (node is IView)
                return GetImageString(typeof(IView));
            return "";
        }

        #endregion

        #region node und Methoden für Asynchron

        /// <summary>
        /// Aktualisiert rekursiv den übergebenen Knoten.
        /// </summary>
        private void RefreshNode(INode node)
        {
            if (node == null)
                return;

            // A non-root node already has a tree node, which is relabelled with the loading text.
            // The completion handler restores its text and icon.
            if (node != server)
            {
                TreeNode treenode = FindNodeWithTag(node);

                treenode.Text = String.Format(Properties.Resources.LoadingPPP0, node.ToString());
                treenode.ImageKey = "loading";
                treenode.SelectedImageKey = "loading";
            }
            else
            {
                // The root has no tree node of its own, so a placeholder tagged with Loading goes
                // at index 0. The completion handler removes it by checking that tag.
                TreeNode treenode = new TreeNode(Properties.Resources.LoadingPPP);
                treenode.ImageKey = "loading";
                treenode.SelectedImageKey = "loading";
                treenode.Tag = new Loading();

                Nodes.Insert(0, treenode);
            }
            
            // Vorherige Events löschen, damit das hier nur einmal aufgerufen wird.
            node.GetChildsCompleted -= node_GetChildsCompleted;
            node.GetChildsCompleted += node_GetChildsCompleted;
            // A Guid state never carries a TreeNode. The completion handler therefore treats this
            // load as a whole-node load rather than a single-folder refresh.
            node.GetChildsAsync(false, Guid.NewGuid());
        }

        /// <summary>
        /// Wird aufgerufen, wenn das Node Child-nodes lädt.
        /// </summary>
        /// <param name="sender">Node, das die Child-nodes angefordert hat.</param>
        /// <param name="e">Event-Parameter</param>
        private void node_GetChildsCompleted(object sender, GetChildsAsyncCompletedEventArgs e)
        {
            // Results arriving after the control is disposed are dropped, as are results from
            // non-INode senders.
            if (!(sender is INode) || IsDisposed)
                return;

            
            // The root collection is the default target; it stays the target when the sender is
            // the server.
            TreeNodeCollection treeNodeCollection = Nodes;

            TreeNode parentTreeNode = null;

            // True only for loads started by RefreshStructureTypeNode, which passes the folder
            // TreeNode as state. Such results fill that folder directly and are never regrouped.
            bool isTableParent = e.UserState is AsyncOperation 
                && (e.UserState as AsyncOperation).UserSuppliedState is TreeNode;

            if (isTableParent)
            {
                parentTreeNode = (e.UserState as AsyncOperation).UserSuppliedState as TreeNode;
                // Replaces the "loading" icon that RefreshStructureTypeNode set on the folder.
                parentTreeNode.ImageKey = "folder_closed";
                parentTreeNode.SelectedImageKey = parentTreeNode.ImageKey;
                treeNodeCollection = parentTreeNode.Nodes;
            }
            else if (sender != server)
            {
                // If the tree node for this sender is no longer found, the result is discarded.
                // Otherwise the text replaced by RefreshNode's loading label is restored.
                parentTreeNode = FindNodeWithTag(sender);
                if (parentTreeNode == null)
                    return;
                parentTreeNode.Text = sender.ToString();
                parentTreeNode.ImageKey = GetImageString((INode)sender);
                parentTreeNode.SelectedImageKey = parentTreeNode.ImageKey;
                treeNodeCollection = parentTreeNode.Nodes;
            }
            else
            {
                // Removes the root loading placeholder inserted by RefreshNode.
                if (Nodes.Count > 0 && Nodes[0].Tag is Loading)
                    Nodes.RemoveAt(0);
            }

            // The handler returns before Clear, so after an error the previously shown children
            // stay in place.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                return;
            }

            // Existing children are replaced entirely rather than merged.
            treeNodeCollection.Clear();
            Dictionary<String, TreeNodeCollection> typedNodes = new Dictionary<string, TreeNodeCollection>();

            // Example: a database whose PossibleStructureTypes are ITable and IView gets "Tables"
            // and "Views" folders. Each child table then goes into typedNodes["table"], under
            // Tables.
            if (!isTableParent && (sender as INode).PossibleStructureTypes.GetLength(0) > 1)
            {
                foreach (Type type in (sender as INode).PossibleStructureTypes)
                {
                    // Types other than the three known interfaces get this generic label.
                    String text = "Node";

                    if (type.Equals(typeof(IDatabase)))
                        text = Properties.Resources.Databases;
                    else if (type.Equals(typeof(ITable)))
                        text = Properties.Resources.Tables;
                    else if (type.Equals(typeof(IView)))
                        text = Properties.Resources.Views;


                    TreeNode typeNode = new TreeNode(text);
                    // A Type tag marks the node as a folder. RefreshStructureTypeNode acts only on
                    // nodes tagged this way.
                    typeNode.Tag = type;
                    typeNode.ImageKey = "folder_closed";
                    typeNode.SelectedImageKey = "folder_closed";
                    // The folder's menu holds a refresh item tagged with this TreeNode, followed
                    // by the sender's own actions.
                    typeNode.ContextMenuStrip = CreateContextMenuStrip(typeNode, sender as INode);

                    treeNodeCollection.Add(typeNode);
                    // Dictionary.Add throws on a repeated key, so each listed type must map to a
                    // distinct key.
                    typedNodes.Add(GetImageString(type), typeNode.Nodes);
                }

            }

            // Every child gets a tree node tagged with the INode itself, which FindNodeWithTag and
            // the menu handlers rely on.
            foreach (INode node in e.Childs)
            {
                TreeNode treenode = new TreeNode(node.ToString());
                treenode.Tag = node;
                treenode.ImageKey = GetImageString(node);
                treenode.SelectedImageKey = treenode.ImageKey;
                treenode.ContextMenuStrip = CreateNodeContextMenuStrip(node);

                // Children go straight into the target collection when there is no grouping or
                // this is a folder refresh. Otherwise they go into the folder whose key matches
                // their image key, which must be one of the folders created above.
                if ((sender as INode).PossibleStructureTypes.GetLength(0) <= 1 || isTableParent)
                    treeNodeCollection.Add(treenode);
                else
                    typedNodes[GetImageString(node)].Add(treenode);
            }

            if (parentTreeNode != null)
            {
                // Expands the parent so the freshly loaded children are visible.
                parentTreeNode.Expand();
            }

            // Climbs from the target through ParentNode to the first node present in the tree.
            // Example: target table T in database D on server S. After the server loads, T is
            // absent but D is present with no children, so D is refreshed and nodeToSelect is
            // kept. D's completion then finds T and selects it.
            if (nodeToSelect != null)
            {
                for (INode node = nodeToSelect; node != null; node = node.ParentNode)
                {
                    TreeNode findNode = FindNodeWithTag(node);
                    if (findNode != null)
                    {
                        if (node == nodeToSelect)
                        {
                            // Selecting the target also raises BrowseableTableSelected directly,
                            // then the pending target is cleared.
                            SelectedNode = findNode;
                            BrowseableTableSelectedCall(nodeToSelect);
                            nodeToSelect = null;
                            return;
                        }
                        else if (findNode.Nodes.Count == 0)
                        {
                            // nodeToSelect stays set, so the next completion continues the walk
                            // one level deeper.
                            RefreshNode(node);
                            return;
                        }
                        else
                        {
                            // An ancestor that already has children ends the walk: the ancestor is
                            // selected instead of the target.
                            SelectedNode = findNode;
                            nodeToSelect = null;
                            return;
                        }
                    }
                }
                // No node on the path is in the tree, so the pending selection is abandoned.
                nodeToSelect = null;
            }

        }

        #endregion

        #region ContextMenu
        /// <summary>
        /// Erstellt eine neues Kontextmenu für das übergebene INode.
        /// </summary>
        /// <param name="treeNode">Das Node, auf das das ContextMenu angewendet wird.</param>
        /// <param name="parent">Das Parent des Nodes, auf das das ContextMenu angewendet wird.</param>
        private ContextMenuStrip CreateContextMenuStrip(TreeNode treeNode, INode parent)
        {
            // Builds the menu for folder nodes. The refresh item's Tag is the TreeNode, so
            // RefreshNode(object, EventArgs) routes it to RefreshStructureTypeNode.
            ContextMenuStrip treeNodeContextMenu = new ContextMenuStrip();

            // Aktualisierung des Nodes
            ToolStripMenuItem refreshMenuItem = new ToolStripMenuItem(Properties.Resources.Refresh, null, RefreshNode);
            refreshMenuItem.Tag = treeNode;
            refreshMenuItem.Image = Properties.Resources.reload;
            treeNodeContextMenu.Items.Add(refreshMenuItem);

            AddParentContextMenuItems(parent, treeNodeContextMenu);

            return treeNodeContextMenu;
        }

        private ContextMenuStrip CreateNodeContextMenuStrip(INode node)
        {
            // Nodes that can have children get a Refresh item tagged with the INode ahead of the
            // items from CreateSubNodeContextMenuStrip. Leaf nodes get that strip unchanged.
            if (node.PossibleStructureTypes.Length > 0)
            {
                ContextMenuStrip nodeContextMenu = new ContextMenuStrip();

                ToolStripMenuItem refreshMenuItem = new ToolStripMenuItem(Properties.Resources.Refresh, null, RefreshNode);
                refreshMenuItem.Tag = node;
                refreshMenuItem.Image = Properties.Resources.reload;
                nodeContextMenu.Items.Add(refreshMenuItem);

                nodeContextMenu.Items.AddRange(CreateSubNodeContextMenuStrip(node).Items);

                return nodeContextMenu;
            }
            else
            {
                return CreateSubNodeContextMenuStrip(node);
            }
        }

        /// <summary>
        /// The parent's actions are appended after a separator, and only when there is at least
        /// one.
        /// </summary>
        private void AddParentContextMenuItems(INode node, ContextMenuStrip nodeContextMenu)
        {
            if (node != null)
            {
                ContextMenuStrip subNode = CreateSubNodeContextMenuStrip(node);
                if (subNode.Items.Count > 0)
                {
                    nodeContextMenu.Items.Add(new ToolStripSeparator());

                    nodeContextMenu.Items.AddRange(subNode.Items);
                }
            }
        }

        /// <summary>
        /// Runs only after a Yes answer. A failure is shown as a warning, and the tree is not
        /// refreshed either way.
        /// </summary>
        private void RemoveAllRecords(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is IDeletableDataTable)
            {
                IDeletableDataTable table = (obj as ToolStripMenuItem).Tag as IDeletableDataTable;
                if (MessageBox.Show(Properties.Resources.DeleteAllRecords, Properties.Resources.DeleteAllRecordsShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        table.DeleteAllRecords();
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, Properties.Resources.ErrorWhileDeleting + "\n" + e.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// After a successful drop, the folder holding the table is reloaded. Listeners also get
        /// BrowseableTableSelected with a null table. A table not inside a Type-tagged folder is
        /// not reloaded, because RefreshStructureTypeNode ignores such parents.
        /// </summary>
        private void DropTable(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is IDropableDataTable)
            {
                IDropableDataTable table = (obj as ToolStripMenuItem).Tag as IDropableDataTable;
                if (MessageBox.Show(Properties.Resources.DropTable, Properties.Resources.DropTableShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        table.DropTable();
                        RefreshStructureTypeNode(FindNodeWithTag(table).Parent);

                        if (BrowseableTableSelected != null)
                            BrowseableTableSelected(this, new BrowseableTableSelectedEventArgs(null));
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, Properties.Resources.ErrorWhileDeleting + "\n" + e.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Starts editing the tree's selected node, not the item's Tag. The casts require that the
        /// menu was opened from a TreeView. OnBeforeLabelEdit and OnAfterLabelEdit perform the
        /// actual rename.
        /// </summary>
        private void RenameTable(object obj, EventArgs eventArgs)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)obj;
            ContextMenuStrip owner = (ContextMenuStrip)item.Owner;
            TreeView tree = (TreeView)owner.SourceControl;
            tree.SelectedNode.BeginEdit();
        }

        private void QuickExportTable(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is IReadableDataTable)
            {
                IReadableDataTable table = (obj as ToolStripMenuItem).Tag as IReadableDataTable;
                // The export uses the server shown in this tree.
                QuickExportWindow expWindow = new QuickExportWindow(server, table);
                expWindow.Show();
            }
        }
        public event BrowseableTableSelectedEventHandler BrowseableTableSelected;

        /// <summary>
        /// The server is resolved from the node through ModuleManager rather than taken from this
        /// tree. The detail window opens modally.
        /// </summary>
        private void OpenFieldWindow(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is IDataTable)
            {
                IServer tmpServer = ModuleManager.GetModuleManager().GetServerFromNode(((obj as ToolStripMenuItem).Tag as IDataTable));
                TableDetailWindow detail = new TableDetailWindow(tmpServer, (obj as ToolStripMenuItem).Tag as IDataTable);
                detail.ShowDialog();
            }
        }

        private void OpenSQLWindow(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is ISQLExecutable)
            {
                SQLWindow window = new SQLWindow();
                window.SQLExecutable = ((obj as ToolStripMenuItem).Tag) as ISQLExecutable;
                window.Show();
            }
        }

        /// <summary>
        /// The select-all query comes from the table but runs against its parent node, which must
        /// be ISQLExecutable.
        /// </summary>
        private void OpenSQLWindowWithSelectAll(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && ((obj as ToolStripMenuItem).Tag as INode).ParentNode is ISQLExecutable
                && (obj as ToolStripMenuItem).Tag is IBrowseableDataTable)
            {
                IBrowseableDataTable table = (obj as ToolStripMenuItem).Tag as IBrowseableDataTable;
                String query = table.GetSelectAllQuery();

                SQLWindow window = new SQLWindow();
                window.SQLExecutable = ((obj as ToolStripMenuItem).Tag as INode).ParentNode as ISQLExecutable;
                window.setQuery(query);
                window.Show();
            }
        }

        /// <summary>
        /// Dispatches on the item's Tag. An INode is reloaded whole, while a TreeNode is a folder
        /// and reloads only its structure type.
        /// </summary>
        private void RefreshNode(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is INode)
            {
                RefreshNode((obj as ToolStripMenuItem).Tag as INode);
            }
            else if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is TreeNode)
            {
                RefreshStructureTypeNode((obj as ToolStripMenuItem).Tag as TreeNode);
            }
        }

        private void OpenNewViewerWindow(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && (obj as ToolStripMenuItem).Tag is IBrowseableDataTable)
            {
                App.StartViewer(server, (obj as ToolStripMenuItem).Tag as IBrowseableDataTable);
            }
        }

        /// <summary>
        /// Carries the chosen table. DropTable sends null.
        /// </summary>
        public class BrowseableTableSelectedEventArgs : EventArgs
        {

            public BrowseableTableSelectedEventArgs(IBrowseableDataTable browseableDataTable)
            {
                this.browseableDataTable = browseableDataTable;
            }

            private IBrowseableDataTable browseableDataTable;
            public IBrowseableDataTable BrowseableDataTable
            {
                get { return browseableDataTable; }
            }
        }

        public delegate void BrowseableTableSelectedEventHandler(ServerBrowserTreeView treeView, BrowseableTableSelectedEventArgs eventArgs);

        /// <summary>
        /// Tritt ein wenn ein Tabellen-Node ausgewählt wird und sich im neuen Tab öffnet.
        /// </summary>
        public event BrowseableTableSelectedEventHandler BrowseableTableSelectedNewTab;

        /// <summary>
        /// Raises the new-tab event instead of BrowseableTableSelected.
        /// </summary>
        private void OpenInNewTab(object obj, EventArgs eventArgs)
        {
            if (obj is ToolStripMenuItem && ((ToolStripMenuItem)obj).Tag is IBrowseableDataTable)
            {
                IBrowseableDataTable table = ((IBrowseableDataTable)((ToolStripMenuItem)obj).Tag);
                BrowseableTableSelectedNewTab(this, new BrowseableTableSelectedEventArgs(table));
            }
        }

        /// <summary>
        /// Ruft für den übergebenen Node die Kind-Dateibanken auseinem Datenbankserver ab.
        /// </summary>
        private void RefreshStructureTypeNode(TreeNode treeNode)
        {
            // Only folder nodes (Type tags) are handled. The loop finds the nearest ancestor
            // tagged with an INode, whose children of this one type are reloaded.
            if (treeNode == null || !(treeNode.Tag is Type))
                return;

            TreeNode parentNode = treeNode;
            INode parentModuleNode = null;

            while (parentNode.Parent != null)
            {
                parentNode = parentNode.Parent;

                if (parentNode.Tag is INode)
                {
                    parentModuleNode = parentNode.Tag as INode;
                    break;
                }
            }

            // A folder at the top of the tree belongs to the shown server (a file server's tables).
            if (parentModuleNode == null)
                parentModuleNode = server;

            // The completion handler sets this icon back to folder_closed.
            treeNode.ImageKey = "loading";
            treeNode.SelectedImageKey = "loading";

            parentModuleNode.GetChildsCompleted -= node_GetChildsCompleted;
            parentModuleNode.GetChildsCompleted += node_GetChildsCompleted;
            // Passing the folder as state makes the completion handler fill only this folder.
            parentModuleNode.GetChildsAsync(false, treeNode.Tag as Type, treeNode);
        }

        #endregion

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
        }
        /// <summary>
        /// A null table raises nothing. Selecting a folder or a non-browseable node therefore
        /// produces no event.
        /// </summary>
        private void BrowseableTableSelectedCall(IBrowseableDataTable table)
        {
            if (table != null)
                BrowseableTableSelected(this, new BrowseableTableSelectedEventArgs(table)); 
        }

        #region Events
        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            // Children load lazily on double-click, and only for nodes that have none yet. A node
            // that is already loaded is not reloaded.
            if (e.Node.Tag is INode && e.Node.Nodes.Count == 0)
                RefreshNode(e.Node.Tag as INode);
            base.OnNodeMouseDoubleClick(e);
        }
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            BrowseableTableSelectedCall(e.Node.Tag as IBrowseableDataTable);
            base.OnAfterSelect(e);
        }
        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            // At the start of an edit the label is still null. Editing is cancelled for anything
            // that is not an IDataTable.
            if (e.Label == null && !(e.Node.Tag is IDataTable))
                e.CancelEdit = true;

           
            base.OnBeforeLabelEdit(e);
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            // A null label means a cancelled edit and an empty label is ignored; neither triggers
            // a rename.
            if (e.Label != null && e.Label.Length > 0)
            {
                INode child = e.Node.Tag as INode;
                ITableParent parent = (ITableParent)child.ParentNode;
                // The rename goes through the parent's ITableParent, using the node's current text
                // as the old name.
                bool result = parent.RenameTable(child.ToString(), e.Label.ToString()); ;

                // A failed rename cancels the edit so the old label remains. The folder is
                // reloaded in either case.
                if (result == false)
                    e.CancelEdit = true;

                RefreshStructureTypeNode(e.Node.Parent);
            }

            base.OnAfterLabelEdit(e);
        }

        protected override void OnItemDrag(ItemDragEventArgs e) 
        {
            // Any exception during the drag is swallowed, so a failing bookmark save simply
            // produces no drag.
            try
            {
                IDataTable table = (e.Item as TreeNode).Tag as IDataTable;
                if (table != null)
                {
                    DataObject data = new DataObject();
                    String tempFileName = "";
                    INode nodePosition = table;
                    IServer server = null;
                    // Example: table "orders" in database "shop" under server "srv" builds
                    // "_srv_shop_orders", and Substring(1) yields "srv_shop_orders". The last
                    // IServer met on the way up is kept.
                    while (nodePosition != null)
                    {
                        tempFileName = "_" + nodePosition.ToString() + tempFileName;
                        nodePosition = nodePosition.ParentNode;
                        if (nodePosition is IServer)
                            server = nodePosition as IServer;
                    }
                    if (tempFileName.Length > 0 && server != null)
                    {
                        // The path returned by BookmarkManager.Save becomes the single entry of
                        // the file drop list.
                        tempFileName = BookmarkManager.Save(Path.GetTempPath(), new StoredBookmark(tempFileName.Substring(1), server, table));
                        StringCollection tmpFile = new StringCollection();
                        tmpFile.Add(tempFileName);
                        data.SetFileDropList(tmpFile);


                        // The drag offers both copy and move, so the drop target chooses the
                        // effect.
                        DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }
            catch
            { } 
        }
        #endregion
    }
}
