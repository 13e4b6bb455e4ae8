// Stand-in for the commercial Elegant.Ui ribbon control library (no registry serves it): popup menus, the
// application menu, the recent-documents list and the context-menu extender.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    public class PopupMenuItemCollection : Collection<Control>
    {
        internal event EventHandler Changed;

        public void AddRange(Control[] controls)
        {
            foreach (Control control in controls)
                Add(control);
        }

        protected override void InsertItem(int index, Control item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void SetItem(int index, Control item)
        {
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A menu of controls. It opens as a context menu strip that mirrors its items: a click on an entry clicks
    /// the item (so its Click handlers and command run), a DropDown item becomes a submenu.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip strip;

        public PopupMenu()
        {
            Items = new PopupMenuItemCollection();
            Size = new Size(100, 100);
        }

        public PopupMenuItemCollection Items { get; private set; }

        public PopupPlacementMode PlacementMode { get; set; }

        public Size Size { get; set; }

        /// <summary>
        /// Empty in this stub, as is EndInit: the ISupportInitialize calls that designer-generated
        /// code places around property setting hold nothing back here, so each setting takes effect
        /// as soon as it is made.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal bool IsOpen
        {
            get { return strip != null && strip.Visible; }
        }

        internal void Close()
        {
            if (strip != null)
                strip.Close();
        }

        /// <summary>Opens the menu beside owner, where PlacementMode says.</summary>
        internal void Show(Control owner)
        {
            Show(owner, PlacementMode == PopupPlacementMode.Bottom ? new Point(0, owner.Height) : new Point(owner.Width, 0));
        }

        /// <summary>Opens the menu at location, in owner's coordinates.</summary>
        internal virtual void Show(Control owner, Point location)
        {
            if (strip == null)
                strip = new ContextMenuStrip();
            strip.Items.Clear();
            Mirror(strip.Items, Items);
            strip.Show(owner, location);
        }

        private static void Mirror(ToolStripItemCollection target, IEnumerable<Control> items)
        {
            foreach (Control c in items)
            {
                Separator separator = c as Separator;
                if (separator != null)
                {
                    if (target.Count > 0)
                        target.Add(new ToolStripSeparator());
                    if (!string.IsNullOrEmpty(separator.Text))
                    {
                        ToolStripLabel heading = new ToolStripLabel(separator.Text);
                        heading.Font = new Font(heading.Font, FontStyle.Bold);
                        target.Add(heading);
                    }
                    continue;
                }
                RibbonButtonBase button = c as RibbonButtonBase;
                if (button == null)
                    continue;
                ToolStripMenuItem item = new ToolStripMenuItem(button.Text, button.SmallImage);
                item.Enabled = button.Enabled;
                DropDown dropDown = button as DropDown;
                if (dropDown != null && dropDown.Popup != null)
                    Mirror(item.DropDownItems, dropDown.Popup.Items);
                else
                    item.Click += delegate { button.RaiseClick(); };
                target.Add(item);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && strip != null)
            {
                strip.Dispose();
                strip = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The popup of a DropDown in the application menu: its items fill the menu's right pane.</summary>
    public class ApplicationMenuRightPanePopupMenu : PopupMenu
    {
    }

    public class ContextMenu : PopupMenu
    {
    }

    /// <summary>
    /// The menu of the ribbon's application button. It opens over the window below the tab row: the items on
    /// the left, RightPaneControl (or the items of a clicked DropDown's popup) on the right, and the Options
    /// and Exit buttons at the bottom. A click on a button in it, outside it or on the application button
    /// again closes it.
    /// </summary>
    public class ApplicationMenu : PopupMenu
    {
        private const int PaneWidth = 304;
        private static ApplicationMenu open;
        private readonly Button exitButton = new Button();
        private readonly Button optionsButton = new Button();
        private Control rightPaneControl;
        private Panel view;
        private Panel leftPane;
        private Panel rightPane;
        private ClickOutsideFilter filter;

        public ApplicationMenu()
        {
            exitButton.Text = "Exit";
            exitButton.Size = new Size(110, 24);
            exitButton.Click += delegate
            {
                EventHandler handler = ExitButtonClick;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            };
            optionsButton.Text = "Options";
            optionsButton.Size = new Size(110, 24);
            OptionsButtonVisible = true;
            Items.Changed += delegate
            {
                if (IsShown)
                    FillLeftPane();
            };
        }

        public event EventHandler ExitButtonClick;

        public int ContentMinimumHeight { get; set; }

        public string ExitButtonAccessibleDescription
        {
            get { return exitButton.AccessibleDescription; }
            set { exitButton.AccessibleDescription = value; }
        }

        public string ExitButtonAccessibleName
        {
            get { return exitButton.AccessibleName; }
            set { exitButton.AccessibleName = value; }
        }

        /// <summary>The command that the Exit button runs.</summary>
        public string ExitButtonCommandName
        {
            get { return exitButton.CommandName; }
            set { exitButton.CommandName = value; }
        }

        public string ExitButtonText
        {
            get { return exitButton.Text; }
            set { exitButton.Text = value; }
        }

        public string OptionsButtonAccessibleDescription
        {
            get { return optionsButton.AccessibleDescription; }
            set { optionsButton.AccessibleDescription = value; }
        }

        public string OptionsButtonAccessibleName
        {
            get { return optionsButton.AccessibleName; }
            set { optionsButton.AccessibleName = value; }
        }

        /// <summary>The command that the Options button runs.</summary>
        public string OptionsButtonCommandName
        {
            get { return optionsButton.CommandName; }
            set { optionsButton.CommandName = value; }
        }

        public bool OptionsButtonVisible { get; set; }

        /// <summary>Shown in the right pane when the menu opens (for example a RecentDocumentsControl).</summary>
        public Control RightPaneControl
        {
            get { return rightPaneControl; }
            set
            {
                if (rightPaneControl != null && rightPane != null && rightPaneControl.Parent == rightPane)
                    rightPane.Controls.Remove(rightPaneControl);
                rightPaneControl = value;
                if (IsShown)
                    ShowRightPaneControl();
            }
        }

        internal bool IsShown
        {
            get { return view != null && !view.IsDisposed && view.Visible; }
        }

        internal override void Show(Control owner, Point location)
        {
            Form form = owner.FindForm();
            if (form == null)
                return;
            if (open != null && open != this)
                open.Hide();
            if (view == null || view.IsDisposed || view.Parent != form)
                BuildView(form);
            int leftHeight = FillLeftPane();
            ShowRightPaneControl();
            optionsButton.Visible = OptionsButtonVisible;

            Point at = Theme.OffsetIn(owner, form);
            at.Offset(location);
            int height = Math.Max(Math.Max(Size.Height, ContentMinimumHeight), leftHeight + 40);
            view.SetBounds(at.X, at.Y, Math.Max(Size.Width, 2 * PaneWidth + 4),
                Math.Min(height, Math.Max(120, form.ClientSize.Height - at.Y)));
            view.Visible = true;
            view.BringToFront();
            open = this;
            if (filter == null)
            {
                filter = new ClickOutsideFilter(this, owner);
                Application.AddMessageFilter(filter);
            }
        }

        internal void Hide()
        {
            if (view != null && !view.IsDisposed)
                view.Visible = false;
            if (open == this)
                open = null;
            if (filter != null)
            {
                Application.RemoveMessageFilter(filter);
                filter = null;
            }
        }

        /// <summary>Closes the open application menu.</summary>
        internal static void CloseOpen()
        {
            if (open != null)
                open.Hide();
        }

        /// <summary>Closes the open application menu when c is in it, or is an item of a menu that mirrors controls.</summary>
        internal static void CloseFor(Control c)
        {
            if (open != null && (c.Parent == null || open.Contains(c)))
                open.Hide();
        }

        /// <summary>Shows the popup's items in the right pane when dropDown is in the open application menu.</summary>
        internal static bool ShowInRightPane(DropDown dropDown, PopupMenu popup)
        {
            if (open == null || !open.Contains(dropDown))
                return false;
            open.FillPane(open.rightPane, popup.Items, open.rightPane.ClientSize.Width - 6);
            return true;
        }

        private bool Contains(Control c)
        {
            if (view == null)
                return false;
            for (; c != null; c = c.Parent)
                if (c == view)
                    return true;
            return false;
        }

        private void BuildView(Form form)
        {
            view = new Panel();
            view.Visible = false;
            view.BorderStyle = BorderStyle.FixedSingle;
            view.BackColor = Theme.MenuBack;
            rightPane = new Panel();
            rightPane.Dock = DockStyle.Fill;
            rightPane.BackColor = Color.White;
            rightPane.AutoScroll = true;
            leftPane = new Panel();
            leftPane.Dock = DockStyle.Left;
            leftPane.Width = PaneWidth;
            leftPane.AutoScroll = true;
            FlowLayoutPanel bottom = new FlowLayoutPanel();
            bottom.Dock = DockStyle.Bottom;
            bottom.Height = 32;
            bottom.FlowDirection = FlowDirection.RightToLeft;
            bottom.BackColor = Theme.Header;
            bottom.Controls.Add(exitButton);
            bottom.Controls.Add(optionsButton);
            // Docking goes from the last added: the bottom bar, then the left pane, then the right one fills.
            view.Controls.Add(rightPane);
            view.Controls.Add(leftPane);
            view.Controls.Add(bottom);
            view.Disposed += delegate { Hide(); };
            form.Controls.Add(view);
        }

        private int FillLeftPane()
        {
            return FillPane(leftPane, Items, PaneWidth - 8);
        }

        /// <summary>Stacks the items in the pane, one row each; returns the height they take.</summary>
        private int FillPane(Panel pane, IEnumerable<Control> items, int width)
        {
            pane.SuspendLayout();
            pane.Controls.Clear();
            int y = 2;
            foreach (Control c in items)
            {
                RibbonButtonBase button = c as RibbonButtonBase;
                if (button != null)
                    button.Mode = ItemMode.Menu;
                int height = Math.Max(c.Height, 23);
                c.SetBounds(2, y, Math.Max(width, 100), height);
                pane.Controls.Add(c);
                y += height;
            }
            pane.ResumeLayout();
            return y + 2;
        }

        private void ShowRightPaneControl()
        {
            rightPane.Controls.Clear();
            if (rightPaneControl == null)
                return;
            rightPaneControl.Dock = DockStyle.Fill;
            rightPane.Controls.Add(rightPaneControl);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Hide();
                exitButton.Dispose();
                optionsButton.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Closes the menu on a mouse press in the window outside it (the ribbon handles its own presses).</summary>
        private class ClickOutsideFilter : IMessageFilter
        {
            private const int WM_LBUTTONDOWN = 0x201;
            private const int WM_RBUTTONDOWN = 0x204;
            private readonly ApplicationMenu menu;
            private readonly Control ribbon;

            internal ClickOutsideFilter(ApplicationMenu menu, Control ribbon)
            {
                this.menu = menu;
                this.ribbon = ribbon;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN)
                    return false;
                Control target = Control.FromHandle(m.HWnd);
                if (target == null || target == ribbon || menu.Contains(target))
                    return false;
                for (Control c = target; c != null; c = c.Parent)
                    if (c is ToolStripDropDown)
                        return false;
                if (target.FindForm() == ribbon.FindForm())
                    menu.Hide();
                return false;
            }
        }
    }

    public class RecentDocumentsControlItemClickEventArgs : EventArgs
    {
        public RecentDocumentsControlItemClickEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; private set; }
    }

    /// <summary>A list of recent documents; a click on one raises ItemClick with that item.</summary>
    public class RecentDocumentsControl : Control
    {
        private readonly ListBox list = new ListBox();

        public RecentDocumentsControl()
        {
            list.Dock = DockStyle.Fill;
            list.BorderStyle = BorderStyle.None;
            list.IntegralHeight = false;
            list.ItemHeight = 22;
            list.MouseClick += delegate(object sender, MouseEventArgs e)
            {
                int index = list.IndexFromPoint(e.Location);
                if (index >= 0)
                    OnItemClick(new RecentDocumentsControlItemClickEventArgs(list.Items[index]));
            };
            Controls.Add(list);
        }

        public event EventHandler<RecentDocumentsControlItemClickEventArgs> ItemClick;

        public ListBox.ObjectCollection Items
        {
            get { return list.Items; }
        }

        protected virtual void OnItemClick(RecentDocumentsControlItemClickEventArgs e)
        {
            ApplicationMenu.CloseFor(this);
            EventHandler<RecentDocumentsControlItemClickEventArgs> handler = ItemClick;
            if (handler != null)
                handler(this, e);
        }
    }

    /// <summary>Gives controls a context popup menu, opened by a right click.</summary>
    [ProvideProperty("ContextPopupMenu", typeof(Control))]
    public class ContextMenuExtenderProvider : Component, IExtenderProvider
    {
        private readonly Dictionary<Control, PopupMenu> menus = new Dictionary<Control, PopupMenu>();

        public bool CanExtend(object extendee)
        {
            return extendee is Control;
        }

        public void SetContextPopupMenu(Control control, PopupMenu value)
        {
            if (value == null)
            {
                if (menus.Remove(control))
                    control.MouseUp -= ShowMenu;
                return;
            }
            if (!menus.ContainsKey(control))
                control.MouseUp += ShowMenu;
            menus[control] = value;
        }

        private void ShowMenu(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            PopupMenu menu;
            if (e.Button == MouseButtons.Right && menus.TryGetValue(control, out menu))
                menu.Show(control, e.Location);
        }
    }
}
