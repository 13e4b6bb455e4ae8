/*
 * Fills an owner-drawn drop-down with the tree of nodes under a server and reports which table
 * parent gets picked. SetConnection stores the server and rebuilds the list through
 * CreateFolderList. That rebuild walks the children recursively with AddSubFolders and wraps each
 * node in a NodeTag carrying its depth, while placeholder texts are StringTag entries. The
 * DrawItem handler indents each entry by its depth and adds an icon. Both code-driven selection
 * through SelectItem and user commits end in ComboBoxItemSelected, which raises
 * TableParentSelected with the chosen table parent or null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.CommonUtils.Windows;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;
using zenmeVel.Properties;

namespace zenmeVel.Controls.Special
{
    public partial class DatabaseDropDownControl : UserControl
    {
        /// <summary>
        /// Raised after a selection with the chosen table parent, or with null when a placeholder
        /// entry is selected; selecting a node that is not a table parent raises nothing.
        /// </summary>
        public event TableParentSelectedHandler TableParentSelected;
        
        /// <summary>
        /// Placeholder texts for the no-databases entry, the temporary loading entry and the
        /// leading select prompt, all shown as italic StringTag entries.
        /// </summary>
        readonly string noDatabasesString = zenmeVel.Properties.Resources.NoDatabases;
        readonly string loadingString = zenmeVel.Properties.Resources.LoadingPPP;
        readonly string selectString = zenmeVel.Properties.Resources.SelectPPP;
        /// <summary>
        /// Icons keyed by the strings GetImageString returns; filled once in the constructor.
        /// </summary>
        private ImageList imageList = new ImageList();
        /// <summary>
        /// Set only by SetConnection; CreateFolderList reads it to decide whether there is anything
        /// to list.
        /// </summary>
        protected IServer server;
        /// <summary>
        /// Serializes list rebuilds in CreateFolderList.
        /// </summary>
        private object loadingLocker = new object();

        /// <summary>
        /// Wraps placeholder text so it can be told apart from node entries: DrawItem draws it in
        /// italics and ComboBoxItemSelected maps it to a null selection.
        /// </summary>
        public class StringTag
        {
            string str;
            public StringTag(string str)
            {
                this.str = str;
            }
            public string String { get { return str; } }
            #region logic functions
            public override string ToString()
            {
                return str;
            }
            #endregion
        }

        /// <summary>
        /// One list entry for a node: IsDatabase is true for table parents, which are selectable
        /// and not expanded, and Depth is the nesting level used for indentation.
        /// </summary>
        public class NodeTag
        {
            INode node;
            bool isDatabase;
            int depth;

            public NodeTag(INode node, bool isDatabase, int depth)
            {
                this.node = node;
                this.isDatabase = isDatabase;
                this.depth = depth;
            }

            public INode Node { get { return node; } }
            public bool IsDatabase { get { return isDatabase; } }
            public int Depth { get { return depth; } }

            #region logic functions

            public override string ToString()
            {
                if (node != null)
                    return node.ToString();
                return "";
            }

            /// <summary>
            /// Equal when both nodes are null or equal and the IsDatabase flags and depths match;
            /// the XOR check rejects exactly one null first, so when node is null the left side of
            /// the || is true and node.Equals is not reached.
            /// </summary>
            public override bool Equals(object obj)
            {
                NodeTag nt = obj as NodeTag;
                if (nt == null) return false;
                if ((node == null) ^ (nt.node == null)) return false;
                if ((node == null) && (nt.node == null) || (node.Equals(nt.node)))
                    if (isDatabase == nt.isDatabase)
                        return depth == nt.depth;
                return false;
            }
            #endregion
        }

        public class AddSubFolderArgs
        {
            ITableParent tableParent;
            private object objectId;
            private int depth;

            public AddSubFolderArgs(object objectId, int depth, ITableParent tableParent)
            {
                this.objectId = objectId;
                this.depth = depth;
                this.tableParent = tableParent;
            }

            public ITableParent TableParent { get { return tableParent; } }
            public object ObjectId { get { return objectId; } }
            public int Depth { get { return depth; } }
        }

        /// <summary>
        /// Built once with no server, which leaves only the no-databases entry selected; no handler
        /// can be attached yet, so no event is raised here.
        /// </summary>
        public DatabaseDropDownControl()
        {
            InitializeComponent();
            imageList.Images.Add("table", Resources.table);
            imageList.Images.Add("database", Resources.db);
            imageList.Images.Add("view", Resources.view);
            CreateFolderList(null);
        }

        private void DatabaseDropDownControl_Load(object sender, EventArgs e)
        {

        }

        public IServer Server
        {
            get { return server; }
        }

        /// <summary>
        /// The server must be stored before CreateFolderList runs, since the rebuild reads the
        /// field; tableParent is selected afterwards if found in the new list, otherwise the first
        /// entry is.
        /// </summary>
        public void SetConnection(IServer server, ITableParent tableParent)
        {
            this.server = server;
            //create folder list, and select item in list
            CreateFolderList(tableParent);
        }

        private void CreateFolderList(ITableParent tableParentToSelect)
        {
            lock (loadingLocker)
            {
                comboBox.Items.Clear();

                // A missing server, or one that is itself a table parent, gets only the
                // no-databases entry; otherwise a loading entry sits at index 0 while the tree is
                // walked.
                if (server != null && !(server is ITableParent))
                {
                    comboBox.Items.Add(new StringTag(loadingString));
                    comboBox.SelectedIndex = 0;

                    AddSubFolders(server, 0);

                    if (comboBox.Items.Count == 0)
                        return;

                    // Removes the loading entry, which is still first because AddSubFolders only
                    // appends.
                    comboBox.Items.RemoveAt(0);


                    // With no nodes the list shows the no-databases entry; otherwise the select
                    // prompt goes first, so index 0 holds a StringTag that SelectItem falls back
                    // to. Example: a folder A holding database D gives Select, A at depth 0, D at
                    // depth 1.
                    if (comboBox.Items.Count == 0)
                        comboBox.Items.Add(new StringTag(noDatabasesString));
                    else
                        comboBox.Items.Insert(0, new StringTag(selectString));

                    //set selected item
                    if (tableParentToSelect != null)
                        SelectItem(tableParentToSelect);
                    else
                        SelectItem(null);
                }
                else
                {
                    comboBox.Items.Add(new StringTag(noDatabasesString));
                    SelectItem(null);
                }
            }
        }

        /// <summary>
        /// Maps a node interface type to its image list key; any other type gives an empty key.
        /// </summary>
        string GetImageString(Type type)
        {
            if (type.Equals(typeof(IDatabase)))
                return "database";
            if (type.Equals(typeof(ITable)))
                return "table";
            if (type.Equals(typeof(IView)))
                return "view";
            return "";
        }
        /// <summary>
        /// Tests the runtime interfaces in the order database, table, view, so a node implementing
        /// several gets the key of the first match.
        /// </summary>
        string GetImageString(INode node)
        {
            if (node is IDatabase)
                return GetImageString(typeof(IDatabase));
            if (node is ITable)
                return GetImageString(typeof(ITable));
            if (node is IView)
                return GetImageString(typeof(IView));
            return "";
        }

        /// <summary>
        /// Appends entries depth first: a table parent child is added as a database entry and not
        /// walked further, while any other child is added and its children listed one level deeper.
        /// Stops at null, at table parents and once the control is disposed.
        /// </summary>
        private void AddSubFolders(INode parentNode, int depth)
        {
            if (parentNode == null)
                return;

            if (parentNode is ITableParent)
                return;

            if (this.IsDisposed)
                return;

            foreach (INode node in parentNode.GetChilds(false))
            {
                if (node is ITableParent)
                    comboBox.Items.Add(new NodeTag(node, true, depth));
                else
                {
                    comboBox.Items.Add(new NodeTag(node, false, depth));
                    AddSubFolders(node, depth + 1);
                }
            }
        }

        /// <summary>
        /// Draws each entry into an off-screen bitmap the size of the item bounds, then copies it
        /// to the screen in one call; index -1 means no item and draws nothing.
        /// </summary>
        private void bookmarkComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1) return;

            object item = comboBox.Items[e.Index];
            int depth = 0;
            string itemText = item.ToString();

            Bitmap bitmap;
            Graphics g;
            Bitmap image = null;
            Color backColor, foreColor;
            int indentPx;
            int width;
            Rectangle bounds = e.Bounds;

            bitmap = new Bitmap(bounds.Width, e.Bounds.Height, e.Graphics);

            g = System.Drawing.Graphics.FromImage(bitmap);

            backColor = e.BackColor;
            foreColor = e.ForeColor;

            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                foreColor = SystemColors.GrayText;
                backColor = SystemColors.ControlLight;
            }
            if (item is NodeTag)
            {
                if (((NodeTag)item).Node != null)
                    image = (Bitmap)imageList.Images[GetImageString(((NodeTag)item).Node)];

                depth = ((NodeTag)item).Depth;

                // Entries that are not table parents get plain window colors when focused, so only
                // selectable entries look highlighted.
                if (!((NodeTag)item).IsDatabase)
                {
                    if ((e.State & DrawItemState.Focus) != 0)
                    {
                        backColor = SystemColors.Window;
                        foreColor = SystemColors.InfoText;
                    }
                }

            }

            // Indent is 20 pixels per level, but the closed edit box shows the selection
            // unindented. Text starts 6 pixels in, plus 22 with an icon: depth 2 with an icon puts
            // the icon at 46 and the text at 68.
            indentPx = depth * 20;
            if ((e.State & DrawItemState.ComboBoxEdit) != 0)
            {
                //main edit box
                indentPx = 0;
            }
            width = indentPx + 6;
            if (image != null)
                width += 22;

            g.FillRectangle(new SolidBrush(backColor), new Rectangle(0, 0, bitmap.Width, bitmap.Height));

            // Placeholder text is drawn in italics; both branches center text vertically, so a
            // 21-pixel row with a 13-pixel font starts text at 4.
            if (item is StringTag)
            {
                using (Font italic = new Font(e.Font, FontStyle.Italic))
                {

                    using (SolidBrush solidBrush = new SolidBrush(foreColor))
                    {
                        g.DrawString(itemText, italic, solidBrush, new Point(width, (bitmap.Height - e.Font.Height) / 2));
                    }

                }

            }
            else
            {

                using (SolidBrush solidBrush = new SolidBrush(foreColor))
                {
                    g.DrawString(itemText, e.Font, solidBrush, new Point(width, (bitmap.Height - e.Font.Height) / 2));
                }

            }


            // The icon is drawn 16 by 16 at the top of the row, 6 pixels plus the indent from the
            // left.
            if (image != null)
                g.DrawImage(image, new Rectangle(new Point(6 + indentPx, 0), new Size(16, 16)));

            e.Graphics.DrawImage(bitmap, e.Bounds.X, e.Bounds.Y);

        }

        /// <summary>
        /// Selects the first NodeTag whose node equals value under object.Equals; when value is
        /// null or not found, index 0 is selected. Either way the result goes through
        /// ComboBoxItemSelected, since setting SelectedIndex in code does not raise
        /// SelectionChangeCommitted.
        /// </summary>
        private void SelectItem(object value)
        {
            if (value != null)
            {
                for (int index = 0; index < comboBox.Items.Count; index++)
                {
                    if (comboBox.Items[index] is NodeTag &&
                        object.Equals(((NodeTag)comboBox.Items[index]).Node, value))
                    {
                        comboBox.SelectedIndex = index;
                        ComboBoxItemSelected();
                        return;
                    }
                }
            }

            comboBox.SelectedIndex = 0;
            ComboBoxItemSelected();
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        public class TableParentSelectedEventArgs : EventArgs
        {
            ITableParent tableParent;

            public TableParentSelectedEventArgs(ITableParent tableParent)
            {
                this.tableParent = tableParent;
            }

            public ITableParent TableParent { get { return tableParent; } }
        }

        public delegate void TableParentSelectedHandler(object sender, TableParentSelectedEventArgs e);

        /// <summary>
        /// Anything that is not an ITableParent, null included, is reported as null.
        /// </summary>
        private void CallTableParentSelected(object tableParent)
        {
            if (TableParentSelected != null)
            {
                if (tableParent is ITableParent)
                    TableParentSelected(this, new TableParentSelectedEventArgs((ITableParent)tableParent));
                else
                    TableParentSelected(this, new TableParentSelectedEventArgs(null));
            }
        }

        /// <summary>
        /// Raised only for user selections; code-driven ones go through SelectItem.
        /// </summary>
        private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBoxItemSelected();
        }

        /// <summary>
        /// A NodeTag whose node is a table parent raises the event with that node, a StringTag or
        /// empty selection raises it with null, and a NodeTag for any other node raises nothing,
        /// leaving the previous choice reported.
        /// </summary>
        private void ComboBoxItemSelected()
        {
            if (comboBox.SelectedItem is NodeTag)
            {
                if (((NodeTag)comboBox.SelectedItem).Node is ITableParent)
                    CallTableParentSelected((ITableParent)((NodeTag)comboBox.SelectedItem).Node);
            }
            else
                CallTableParentSelected(null);
        }
    }
}
