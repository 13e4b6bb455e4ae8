/*
 * A table-name editing window shows, in a read-only box, what
 * ExportCopyMode.GenerateFormatedTableName makes of the typed name each time the text changes. A
 * button opens a menu of date and time tokens; clicking a leaf item inserts its bracketed token
 * after the current selection. On load, the window moves its requested position so that it stays
 * on the screen containing that point, then attaches the shared click handler to every leaf menu
 * item. OK and Cancel close the window with their DialogResult, and the caller reads TableName.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.Properties;
using System.Drawing;

namespace zenmeVel.Windows.PopUps
{
    public class TableNamePopUpWindow : Form
    {
        /// <summary>
        /// Requested top-left corner. Load may move it left or up before applying it to Location.
        /// </summary>
        protected Point location;
        private IContainer components;
        private TextBox tableNameTextBox;
        private TextBox previewTextBox;
        private Button formatHelpBtn;
        private Label label1;
        private ContextMenuStrip formatContextMenu;
        private ToolStripMenuItem dayToolStripMenuItem;
        private ToolStripMenuItem d3ToolStripMenuItem;
        private ToolStripMenuItem dd03ToolStripMenuItem;
        private ToolStripMenuItem dddToolStripMenuItem;
        private ToolStripMenuItem ddddMondayToolStripMenuItem;
        private ToolStripMenuItem monthToolStripMenuItem;
        private ToolStripMenuItem m4ToolStripMenuItem;
        private ToolStripMenuItem mM04ToolStripMenuItem;
        private ToolStripMenuItem mMMToolStripMenuItem;
        private ToolStripMenuItem mMMMAprilToolStripMenuItem;
        private ToolStripMenuItem yearToolStripMenuItem;
        private ToolStripMenuItem y6ToolStripMenuItem;
        private ToolStripMenuItem yy06ToolStripMenuItem;
        private ToolStripMenuItem yyyy2006ToolStripMenuItem;
        private ToolStripMenuItem hourToolStripMenuItem;
        private ToolStripMenuItem h6ToolStripMenuItem;
        private ToolStripMenuItem hh06ToolStripMenuItem;
        private ToolStripMenuItem h18ToolStripMenuItem;
        private ToolStripMenuItem hH18ToolStripMenuItem;
        private ToolStripMenuItem minuteToolStripMenuItem;
        private ToolStripMenuItem m9ToolStripMenuItem;
        private ToolStripMenuItem mm09ToolStripMenuItem;
        private ToolStripMenuItem secondsToolStripMenuItem;
        private ToolStripMenuItem s8ToolStripMenuItem;
        private ToolStripMenuItem ss08ToolStripMenuItem;
        private ToolStripMenuItem aMPMToolStripMenuItem;
        private ToolStripMenuItem tpToolStripMenuItem;
        private ToolStripMenuItem ttpmToolStripMenuItem;
        private ToolStripMenuItem timeZoneToolStripMenuItem;
        private ToolStripMenuItem z8ToolStripMenuItem;
        private ToolStripMenuItem zz08ToolStripMenuItem;
        private ToolStripMenuItem zzzToolStripMenuItem;
        private Button cancelButton;
        private Button okButton;

        public TableNamePopUpWindow(string oldName, Point location)
        {
            this.InitializeComponent();
            this.location = location;

            // InitializeComponent has already attached TextChanged, so this assignment also fills
            // the preview box with the formatted form of oldName.
            this.tableNameTextBox.Text = oldName;
        }

        private void TableNamePopUpWindow_Load(object sender, EventArgs e)
        {
            // Only the right and bottom edges are clamped. For example, with screen right 1920,
            // width 300 and X 1800, X becomes 1620. A point left of or above the screen is left
            // unchanged.
            var currentScreen = Screen.FromPoint(this.location);
            var screenBounds = currentScreen.Bounds;
            if (this.location.X > screenBounds.Right - this.Width)
            {
                this.location.X = screenBounds.Right - this.Width;
            }
            if (this.location.Y > screenBounds.Bottom - this.Height)
            {
                this.location.Y = screenBounds.Bottom - this.Height;
            }

            this.Location = this.location;

            foreach (ToolStripItem item in this.formatContextMenu.Items)
            {
                // The handlers are attached here rather than in InitializeComponent, so the menu
                // inserts nothing until the form has loaded.
                this.SetClickEventForAllChildMenuItems(item, subItem_Click);
            }
            this.tableNameTextBox.SelectAll();
        }

        /// <summary>
        /// Walks the menu recursively and attaches the handler only to items with no drop-down
        /// children. Category items such as the one holding the day tokens therefore insert
        /// nothing, and items that are not ToolStripMenuItem, such as separators, are skipped.
        /// </summary>
        private void SetClickEventForAllChildMenuItems(ToolStripItem item, EventHandler handler)
        {
            if (item is ToolStripMenuItem)
            {
                if (((ToolStripMenuItem)item).DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem child in ((ToolStripMenuItem)item).DropDownItems)
                    {
                        this.SetClickEventForAllChildMenuItems(child, handler);
                    }
                }
                else
                {
                    item.Click += handler;
                }
            }
        }

        private void subItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripItem && !string.IsNullOrEmpty(((ToolStripItem)sender).Text))
            {
                var itemText = ((ToolStripItem)sender).Text;
                // The token is the text before " (". For an item text "dd (03)", ix is 2 and
                // "[dd]" is inserted. Text without " (", or starting with it, inserts nothing.
                var ix = itemText.IndexOf(" (");
                if (ix > 0)
                {
                    var insertedText = "[" + itemText.Substring(0, ix).Trim() + "]";

                    // Inserts at the end of the selection, so selected text is kept rather than
                    // replaced. Assigning Text raises TextChanged, which refreshes the preview.
                    this.tableNameTextBox.Text = this.tableNameTextBox.Text.Insert(this.tableNameTextBox.SelectionStart + this.tableNameTextBox.SelectionLength, insertedText);
                }
            }
        }

        public String TableName
        {
            get
            {
                // Returns the raw pattern with its bracketed tokens, not the formatted preview.
                return this.tableNameTextBox.Text;
            }
        }

        private void formatHelpBtn_Click(object sender, EventArgs e)
        {
            // Opens the menu just below the button's lower-left corner.
            this.formatContextMenu.Show(this.formatHelpBtn, new Point(0, this.formatHelpBtn.Height));
        }

        private void tableNameTextBox_TextChanged(object sender, EventArgs e)
        {
            this.PrintTableNameFormatTest();
        }

        private void PrintTableNameFormatTest()
        {
            this.previewTextBox.Text = ExportCopyMode.GenerateFormatedTableName(this.tableNameTextBox.Text);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu, which was created with it, so this call disposes
            // the menu as well.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the form's resources. AcceptButton and CancelButton
        /// let Enter and Esc act as OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TableNamePopUpWindow));
            this.tableNameTextBox = new TextBox();
            this.previewTextBox = new TextBox();
            this.formatHelpBtn = new Button();
            this.label1 = new Label();
            this.formatContextMenu = new ContextMenuStrip(this.components);
            this.dayToolStripMenuItem = new ToolStripMenuItem();
            this.d3ToolStripMenuItem = new ToolStripMenuItem();
            this.dd03ToolStripMenuItem = new ToolStripMenuItem();
            this.dddToolStripMenuItem = new ToolStripMenuItem();
            this.ddddMondayToolStripMenuItem = new ToolStripMenuItem();
            this.monthToolStripMenuItem = new ToolStripMenuItem();
            this.m4ToolStripMenuItem = new ToolStripMenuItem();
            this.mM04ToolStripMenuItem = new ToolStripMenuItem();
            this.mMMToolStripMenuItem = new ToolStripMenuItem();
            this.mMMMAprilToolStripMenuItem = new ToolStripMenuItem();
            this.yearToolStripMenuItem = new ToolStripMenuItem();
            this.y6ToolStripMenuItem = new ToolStripMenuItem();
            this.yy06ToolStripMenuItem = new ToolStripMenuItem();
            this.yyyy2006ToolStripMenuItem = new ToolStripMenuItem();
            this.hourToolStripMenuItem = new ToolStripMenuItem();
            this.h6ToolStripMenuItem = new ToolStripMenuItem();
            this.hh06ToolStripMenuItem = new ToolStripMenuItem();
            this.h18ToolStripMenuItem = new ToolStripMenuItem();
            this.hH18ToolStripMenuItem = new ToolStripMenuItem();
            this.minuteToolStripMenuItem = new ToolStripMenuItem();
            this.m9ToolStripMenuItem = new ToolStripMenuItem();
            this.mm09ToolStripMenuItem = new ToolStripMenuItem();
            this.secondsToolStripMenuItem = new ToolStripMenuItem();
            this.s8ToolStripMenuItem = new ToolStripMenuItem();
            this.ss08ToolStripMenuItem = new ToolStripMenuItem();
            this.aMPMToolStripMenuItem = new ToolStripMenuItem();
            this.tpToolStripMenuItem = new ToolStripMenuItem();
            this.ttpmToolStripMenuItem = new ToolStripMenuItem();
            this.timeZoneToolStripMenuItem = new ToolStripMenuItem();
            this.z8ToolStripMenuItem = new ToolStripMenuItem();
            this.zz08ToolStripMenuItem = new ToolStripMenuItem();
            this.zzzToolStripMenuItem = new ToolStripMenuItem();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.formatContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableNameTextBox
            // 
            this.tableNameTextBox.AccessibleDescription = null;
            this.tableNameTextBox.AccessibleName = null;
            resources.ApplyResources(this.tableNameTextBox, "tableNameTextBox");
            this.tableNameTextBox.BackgroundImage = null;
            this.tableNameTextBox.Font = null;
            this.tableNameTextBox.Name = "tableNameTextBox";
            this.tableNameTextBox.TextChanged += new EventHandler(this.tableNameTextBox_TextChanged);
            // 
            // previewTextBox
            // 
            this.previewTextBox.AccessibleDescription = null;
            this.previewTextBox.AccessibleName = null;
            resources.ApplyResources(this.previewTextBox, "previewTextBox");
            this.previewTextBox.BackgroundImage = null;
            this.previewTextBox.Font = null;
            this.previewTextBox.Name = "previewTextBox";
            this.previewTextBox.ReadOnly = true;
            // 
            // formatHelpBtn
            // 
            this.formatHelpBtn.AccessibleDescription = null;
            this.formatHelpBtn.AccessibleName = null;
            resources.ApplyResources(this.formatHelpBtn, "formatHelpBtn");
            this.formatHelpBtn.BackgroundImage = null;
            this.formatHelpBtn.Font = null;
            this.formatHelpBtn.Image = Resources.down;
            this.formatHelpBtn.Name = "formatHelpBtn";
            this.formatHelpBtn.UseVisualStyleBackColor = true;
            this.formatHelpBtn.Click += new EventHandler(this.formatHelpBtn_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // formatContextMenu
            // 
            this.formatContextMenu.AccessibleDescription = null;
            this.formatContextMenu.AccessibleName = null;
            resources.ApplyResources(this.formatContextMenu, "formatContextMenu");
            this.formatContextMenu.BackgroundImage = null;
            this.formatContextMenu.Font = null;
            this.formatContextMenu.Items.AddRange(new ToolStripItem[] {
                this.dayToolStripMenuItem,
                this.monthToolStripMenuItem,
                this.yearToolStripMenuItem,
                this.hourToolStripMenuItem,
                this.minuteToolStripMenuItem,
                this.secondsToolStripMenuItem,
                this.aMPMToolStripMenuItem,
                this.timeZoneToolStripMenuItem});
            this.formatContextMenu.Name = "contextMenuStrip1";
            // 
            // dayToolStripMenuItem
            // 
            this.dayToolStripMenuItem.AccessibleDescription = null;
            this.dayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.dayToolStripMenuItem, "dayToolStripMenuItem");
            this.dayToolStripMenuItem.BackgroundImage = null;
            this.dayToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.d3ToolStripMenuItem,
                this.dd03ToolStripMenuItem,
                this.dddToolStripMenuItem,
                this.ddddMondayToolStripMenuItem});
            this.dayToolStripMenuItem.Name = "dayToolStripMenuItem";
            this.dayToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // d3ToolStripMenuItem
            // 
            this.d3ToolStripMenuItem.AccessibleDescription = null;
            this.d3ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.d3ToolStripMenuItem, "d3ToolStripMenuItem");
            this.d3ToolStripMenuItem.BackgroundImage = null;
            this.d3ToolStripMenuItem.Name = "d3ToolStripMenuItem";
            this.d3ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // dd03ToolStripMenuItem
            // 
            this.dd03ToolStripMenuItem.AccessibleDescription = null;
            this.dd03ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.dd03ToolStripMenuItem, "dd03ToolStripMenuItem");
            this.dd03ToolStripMenuItem.BackgroundImage = null;
            this.dd03ToolStripMenuItem.Name = "dd03ToolStripMenuItem";
            this.dd03ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // dddToolStripMenuItem
            // 
            this.dddToolStripMenuItem.AccessibleDescription = null;
            this.dddToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.dddToolStripMenuItem, "dddToolStripMenuItem");
            this.dddToolStripMenuItem.BackgroundImage = null;
            this.dddToolStripMenuItem.Name = "dddToolStripMenuItem";
            this.dddToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // ddddMondayToolStripMenuItem
            // 
            this.ddddMondayToolStripMenuItem.AccessibleDescription = null;
            this.ddddMondayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.ddddMondayToolStripMenuItem, "ddddMondayToolStripMenuItem");
            this.ddddMondayToolStripMenuItem.BackgroundImage = null;
            this.ddddMondayToolStripMenuItem.Name = "ddddMondayToolStripMenuItem";
            this.ddddMondayToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // monthToolStripMenuItem
            // 
            this.monthToolStripMenuItem.AccessibleDescription = null;
            this.monthToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.monthToolStripMenuItem, "monthToolStripMenuItem");
            this.monthToolStripMenuItem.BackgroundImage = null;
            this.monthToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.m4ToolStripMenuItem,
                this.mM04ToolStripMenuItem,
                this.mMMToolStripMenuItem,
                this.mMMMAprilToolStripMenuItem});
            this.monthToolStripMenuItem.Name = "monthToolStripMenuItem";
            this.monthToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // m4ToolStripMenuItem
            // 
            this.m4ToolStripMenuItem.AccessibleDescription = null;
            this.m4ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.m4ToolStripMenuItem, "m4ToolStripMenuItem");
            this.m4ToolStripMenuItem.BackgroundImage = null;
            this.m4ToolStripMenuItem.Name = "m4ToolStripMenuItem";
            this.m4ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // mM04ToolStripMenuItem
            // 
            this.mM04ToolStripMenuItem.AccessibleDescription = null;
            this.mM04ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.mM04ToolStripMenuItem, "mM04ToolStripMenuItem");
            this.mM04ToolStripMenuItem.BackgroundImage = null;
            this.mM04ToolStripMenuItem.Name = "mM04ToolStripMenuItem";
            this.mM04ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // mMMToolStripMenuItem
            // 
            this.mMMToolStripMenuItem.AccessibleDescription = null;
            this.mMMToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.mMMToolStripMenuItem, "mMMToolStripMenuItem");
            this.mMMToolStripMenuItem.BackgroundImage = null;
            this.mMMToolStripMenuItem.Name = "mMMToolStripMenuItem";
            this.mMMToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // mMMMAprilToolStripMenuItem
            // 
            this.mMMMAprilToolStripMenuItem.AccessibleDescription = null;
            this.mMMMAprilToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.mMMMAprilToolStripMenuItem, "mMMMAprilToolStripMenuItem");
            this.mMMMAprilToolStripMenuItem.BackgroundImage = null;
            this.mMMMAprilToolStripMenuItem.Name = "mMMMAprilToolStripMenuItem";
            this.mMMMAprilToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // yearToolStripMenuItem
            // 
            this.yearToolStripMenuItem.AccessibleDescription = null;
            this.yearToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.yearToolStripMenuItem, "yearToolStripMenuItem");
            this.yearToolStripMenuItem.BackgroundImage = null;
            this.yearToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.y6ToolStripMenuItem,
                this.yy06ToolStripMenuItem,
                this.yyyy2006ToolStripMenuItem});
            this.yearToolStripMenuItem.Name = "yearToolStripMenuItem";
            this.yearToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // y6ToolStripMenuItem
            // 
            this.y6ToolStripMenuItem.AccessibleDescription = null;
            this.y6ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.y6ToolStripMenuItem, "y6ToolStripMenuItem");
            this.y6ToolStripMenuItem.BackgroundImage = null;
            this.y6ToolStripMenuItem.Name = "y6ToolStripMenuItem";
            this.y6ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // yy06ToolStripMenuItem
            // 
            this.yy06ToolStripMenuItem.AccessibleDescription = null;
            this.yy06ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.yy06ToolStripMenuItem, "yy06ToolStripMenuItem");
            this.yy06ToolStripMenuItem.BackgroundImage = null;
            this.yy06ToolStripMenuItem.Name = "yy06ToolStripMenuItem";
            this.yy06ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // yyyy2006ToolStripMenuItem
            // 
            this.yyyy2006ToolStripMenuItem.AccessibleDescription = null;
            this.yyyy2006ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.yyyy2006ToolStripMenuItem, "yyyy2006ToolStripMenuItem");
            this.yyyy2006ToolStripMenuItem.BackgroundImage = null;
            this.yyyy2006ToolStripMenuItem.Name = "yyyy2006ToolStripMenuItem";
            this.yyyy2006ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // hourToolStripMenuItem
            // 
            this.hourToolStripMenuItem.AccessibleDescription = null;
            this.hourToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.hourToolStripMenuItem, "hourToolStripMenuItem");
            this.hourToolStripMenuItem.BackgroundImage = null;
            this.hourToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.h6ToolStripMenuItem,
                this.hh06ToolStripMenuItem,
                this.h18ToolStripMenuItem,
                this.hH18ToolStripMenuItem});
            this.hourToolStripMenuItem.Name = "hourToolStripMenuItem";
            this.hourToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // h6ToolStripMenuItem
            // 
            this.h6ToolStripMenuItem.AccessibleDescription = null;
            this.h6ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.h6ToolStripMenuItem, "h6ToolStripMenuItem");
            this.h6ToolStripMenuItem.BackgroundImage = null;
            this.h6ToolStripMenuItem.Name = "h6ToolStripMenuItem";
            this.h6ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // hh06ToolStripMenuItem
            // 
            this.hh06ToolStripMenuItem.AccessibleDescription = null;
            this.hh06ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.hh06ToolStripMenuItem, "hh06ToolStripMenuItem");
            this.hh06ToolStripMenuItem.BackgroundImage = null;
            this.hh06ToolStripMenuItem.Name = "hh06ToolStripMenuItem";
            this.hh06ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // h18ToolStripMenuItem
            // 
            this.h18ToolStripMenuItem.AccessibleDescription = null;
            this.h18ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.h18ToolStripMenuItem, "h18ToolStripMenuItem");
            this.h18ToolStripMenuItem.BackgroundImage = null;
            this.h18ToolStripMenuItem.Name = "h18ToolStripMenuItem";
            this.h18ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // hH18ToolStripMenuItem
            // 
            this.hH18ToolStripMenuItem.AccessibleDescription = null;
            this.hH18ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.hH18ToolStripMenuItem, "hH18ToolStripMenuItem");
            this.hH18ToolStripMenuItem.BackgroundImage = null;
            this.hH18ToolStripMenuItem.Name = "hH18ToolStripMenuItem";
            this.hH18ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // minuteToolStripMenuItem
            // 
            this.minuteToolStripMenuItem.AccessibleDescription = null;
            this.minuteToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.minuteToolStripMenuItem, "minuteToolStripMenuItem");
            this.minuteToolStripMenuItem.BackgroundImage = null;
            this.minuteToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.m9ToolStripMenuItem,
                this.mm09ToolStripMenuItem});
            this.minuteToolStripMenuItem.Name = "minuteToolStripMenuItem";
            this.minuteToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // m9ToolStripMenuItem
            // 
            this.m9ToolStripMenuItem.AccessibleDescription = null;
            this.m9ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.m9ToolStripMenuItem, "m9ToolStripMenuItem");
            this.m9ToolStripMenuItem.BackgroundImage = null;
            this.m9ToolStripMenuItem.Name = "m9ToolStripMenuItem";
            this.m9ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // mm09ToolStripMenuItem
            // 
            this.mm09ToolStripMenuItem.AccessibleDescription = null;
            this.mm09ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.mm09ToolStripMenuItem, "mm09ToolStripMenuItem");
            this.mm09ToolStripMenuItem.BackgroundImage = null;
            this.mm09ToolStripMenuItem.Name = "mm09ToolStripMenuItem";
            this.mm09ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // secondsToolStripMenuItem
            // 
            this.secondsToolStripMenuItem.AccessibleDescription = null;
            this.secondsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.secondsToolStripMenuItem, "secondsToolStripMenuItem");
            this.secondsToolStripMenuItem.BackgroundImage = null;
            this.secondsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.s8ToolStripMenuItem,
                this.ss08ToolStripMenuItem});
            this.secondsToolStripMenuItem.Name = "secondsToolStripMenuItem";
            this.secondsToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // s8ToolStripMenuItem
            // 
            this.s8ToolStripMenuItem.AccessibleDescription = null;
            this.s8ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.s8ToolStripMenuItem, "s8ToolStripMenuItem");
            this.s8ToolStripMenuItem.BackgroundImage = null;
            this.s8ToolStripMenuItem.Name = "s8ToolStripMenuItem";
            this.s8ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // ss08ToolStripMenuItem
            // 
            this.ss08ToolStripMenuItem.AccessibleDescription = null;
            this.ss08ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.ss08ToolStripMenuItem, "ss08ToolStripMenuItem");
            this.ss08ToolStripMenuItem.BackgroundImage = null;
            this.ss08ToolStripMenuItem.Name = "ss08ToolStripMenuItem";
            this.ss08ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // aMPMToolStripMenuItem
            // 
            this.aMPMToolStripMenuItem.AccessibleDescription = null;
            this.aMPMToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.aMPMToolStripMenuItem, "aMPMToolStripMenuItem");
            this.aMPMToolStripMenuItem.BackgroundImage = null;
            this.aMPMToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.tpToolStripMenuItem,
                this.ttpmToolStripMenuItem});
            this.aMPMToolStripMenuItem.Name = "aMPMToolStripMenuItem";
            this.aMPMToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // tpToolStripMenuItem
            // 
            this.tpToolStripMenuItem.AccessibleDescription = null;
            this.tpToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.tpToolStripMenuItem, "tpToolStripMenuItem");
            this.tpToolStripMenuItem.BackgroundImage = null;
            this.tpToolStripMenuItem.Name = "tpToolStripMenuItem";
            this.tpToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // ttpmToolStripMenuItem
            // 
            this.ttpmToolStripMenuItem.AccessibleDescription = null;
            this.ttpmToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.ttpmToolStripMenuItem, "ttpmToolStripMenuItem");
            this.ttpmToolStripMenuItem.BackgroundImage = null;
            this.ttpmToolStripMenuItem.Name = "ttpmToolStripMenuItem";
            this.ttpmToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // timeZoneToolStripMenuItem
            // 
            this.timeZoneToolStripMenuItem.AccessibleDescription = null;
            this.timeZoneToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.timeZoneToolStripMenuItem, "timeZoneToolStripMenuItem");
            this.timeZoneToolStripMenuItem.BackgroundImage = null;
            this.timeZoneToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.z8ToolStripMenuItem,
                this.zz08ToolStripMenuItem,
                this.zzzToolStripMenuItem});
            this.timeZoneToolStripMenuItem.Name = "timeZoneToolStripMenuItem";
            this.timeZoneToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // z8ToolStripMenuItem
            // 
            this.z8ToolStripMenuItem.AccessibleDescription = null;
            this.z8ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.z8ToolStripMenuItem, "z8ToolStripMenuItem");
            this.z8ToolStripMenuItem.BackgroundImage = null;
            this.z8ToolStripMenuItem.Name = "z8ToolStripMenuItem";
            this.z8ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // zz08ToolStripMenuItem
            // 
            this.zz08ToolStripMenuItem.AccessibleDescription = null;
            this.zz08ToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.zz08ToolStripMenuItem, "zz08ToolStripMenuItem");
            this.zz08ToolStripMenuItem.BackgroundImage = null;
            this.zz08ToolStripMenuItem.Name = "zz08ToolStripMenuItem";
            this.zz08ToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // zzzToolStripMenuItem
            // 
            this.zzzToolStripMenuItem.AccessibleDescription = null;
            this.zzzToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.zzzToolStripMenuItem, "zzzToolStripMenuItem");
            this.zzzToolStripMenuItem.BackgroundImage = null;
            this.zzzToolStripMenuItem.Name = "zzzToolStripMenuItem";
            this.zzzToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = null;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // TableNamePopUpWindow
            // 
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.formatHelpBtn);
            this.Controls.Add(this.previewTextBox);
            this.Controls.Add(this.tableNameTextBox);
            this.Font = null;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.Name = "TableNamePopUpWindow";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new EventHandler(this.TableNamePopUpWindow_Load);
            this.formatContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
