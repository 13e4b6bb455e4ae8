/*
 * Shows a small tool window at a given screen point, listing nodes each with a table or view icon.
 * Picking an entry raises TableSelected with that node and then closes the window. Esc or loss of
 * focus closes it without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.Nodes.Flags;

namespace zenmeVel.Windows.PopUps
{
    /// <summary>
    /// Pop-up list of the tables and views to choose from, shown at a screen location. Choosing an
    /// entry raises TableSelected and closes the pop-up; Esc or leaving it closes it too.
    /// </summary>
    public class ChildsPopUpWindow : Form
    {
        public delegate void TableSelectedHandler(object sender, INode node);

        public event TableSelectedHandler TableSelected;

        private ListView listView;
        private ImageList imageList;

        public ChildsPopUpWindow(Point location, IEnumerable<INode> childs)
        {
            InitializeComponent();
            this.Location = location;
            foreach (INode node in childs)
            {
                // Image index 1 is the view icon and 0 the table icon, matching the order in which
                // the images are added to the image list.
                ListViewItem item = new ListViewItem(node.ToString(), node is IView ? 1 : 0);
                item.Tag = node;
                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// Does nothing when no entry is selected. Otherwise the event handlers run before Close,
        /// while the window is still open.
        /// </summary>
        private void Choose()
        {
            if (listView.SelectedItems.Count == 0)
            {
                return;
            }
            INode node = listView.SelectedItems[0].Tag as INode;
            if (TableSelected != null)
            {
                TableSelected(this, node);
            }
            Close();
        }

        private void listView_ItemActivate(object sender, EventArgs e)
        {
            Choose();
        }

        private void listView_MouseClick(object sender, MouseEventArgs e)
        {
            // A single click chooses an entry, without waiting for item activation.
            Choose();
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            else if (e.KeyCode == Keys.Return)
            {
                Choose();
            }
        }

        private void ChildsPopUpWindow_Deactivate(object sender, EventArgs e)
        {
            // Closing on deactivation makes the pop-up disappear as soon as focus moves to another
            // window.
            Close();
        }

        private void InitializeComponent()
        {
            this.listView = new ListView();
            this.imageList = new ImageList();
            this.SuspendLayout();
            this.imageList.Images.Add(global::zenmeVel.Properties.Resources.table);
            this.imageList.Images.Add(global::zenmeVel.Properties.Resources.view);
            this.listView.Dock = DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.None;
            this.listView.MultiSelect = false;
            this.listView.SmallImageList = this.imageList;
            this.listView.View = View.List;
            this.listView.ItemActivate += new EventHandler(this.listView_ItemActivate);
            this.listView.MouseClick += new MouseEventHandler(this.listView_MouseClick);
            this.listView.KeyDown += new KeyEventHandler(this.listView_KeyDown);
            this.ClientSize = new Size(260, 200);
            this.Controls.Add(this.listView);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "";
            this.Deactivate += new EventHandler(this.ChildsPopUpWindow_Deactivate);
            this.ResumeLayout(false);
        }
    }
}
