#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using zenmeVel.dbEngine.Configuration;
using zenmeVel.Properties;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.dbEngine.CopyModes;
using zenmeVel.dbEngine;

using Module = zenmeVel.ModuleInterface.Classes.Module;

#endregion

namespace zenmeVel.Controls.Special
{
    /// <summary>
    /// ComboBox for selecting bookmarks
    /// </summary>
    public class BookmarkDropDownControl : UserControl
    {
        #region Enums

        /// <summary>
        /// Tag to represent the current bookmark folder
        /// </summary>
        public class BookmarkFolderTag
        {
            /// <summary>
            /// Folder entry of the list. Depth sets the indent in bookmarkComboBox_DrawItem, 20
            /// pixels per level.
            /// </summary>
            private BookmarkFolder bookmarkFolder;
            private int depth;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="folder">Current bookmark folder</param>
            /// <param name="depth">Current depth of the folder</param>
            public BookmarkFolderTag(BookmarkFolder folder, int depth)
            {
                bookmarkFolder = folder;
                this.depth = depth;
            }

            /// <summary>
            /// Property for bookmark folder
            /// </summary>
            public BookmarkFolder BookmarkFolder
            {
                get
                {
                    return this.bookmarkFolder;
                }
            }

            /// <summary>
            /// Property for the current depth
            /// </summary>
            public int Depth
            {
                get
                {
                    return this.depth;
                }
            }

            /// <summary>
            /// Overriden string representation of the tag
            /// </summary>
            /// <returns>String representation of the tag</returns>
            public override string ToString()
            {
                // A null folder shows as empty text in the combo.
                if (this.bookmarkFolder != null)
                {
                    return this.bookmarkFolder.ToString();
                }
                else
                {
                    return "";
                }
            }

            /// <summary>
            /// Overriden Equals operator
            /// </summary>
            /// <param name="obj">Object to compare with</param>
            /// <returns>True if equals, otherwise false</returns>
            public override bool Equals(object obj)
            {
                // Tags are equal when both folders are null or folder.Equals matches, and the
                // depths are the same. SelectItem relies on this to find the entry again after the
                // list is rebuilt with new tag instances.
                BookmarkFolderTag tmp = obj as BookmarkFolderTag;

                if (tmp == null)
                {
                    return false;
                }
                else
                {
                    // XOR: If one of the bookmarks is not null and the other 
                    // is null it's not the same
                    if ((this.bookmarkFolder == null) ^ (tmp.bookmarkFolder == null))
                    {
                        return false;
                    }

                    // The XOR check above ensures that when this.bookmarkFolder is null the other
                    // is null too, so Equals is only called on a non-null folder.
                    return ((this.bookmarkFolder == null && tmp.bookmarkFolder == null)
                            || this.bookmarkFolder.Equals(tmp.bookmarkFolder))
                           && (this.depth == tmp.depth);
                }
            }
        }

        /// <summary>
        /// Tag for the placeholder "No bookmark selected"
        /// </summary>
        public class NoBookmarkSelectedTag
        {
            // singleton-pattern
            private NoBookmarkSelectedTag()
            { }

            /// <summary>
            /// Returns the only instance of this class which can be
            /// created
            /// </summary>
            /// <returns></returns>
            public static NoBookmarkSelectedTag GetNoBookmarkSelectedTag()
            {
                // Always the same instance. RefreshList, bookmarkComboBox_DrawItem and
                // comboBox_SelectedIndexChanged compare against it with ==, so any second instance
                // would not be recognised as the placeholder.
                return SingeltonSupporter.instance;
            }

            /// <summary>
            /// String representation of the "No bookmark selected" entry
            /// </summary> 
            /// <returns></returns>
            public override string ToString()
            {
                return noBookmarkSelected;
            }

            // inner class which instantiates the singleton isntance just when
            // it is first used by GetNoBookmarkSelectedTag
            private class SingeltonSupporter
            {
                /// <summary>
                /// An explicit static constructor keeps the type from being marked beforefieldinit,
                /// so the instance is created on first access of the field.
                /// </summary>
                static SingeltonSupporter() { } // force lazy instantiation
                internal static readonly NoBookmarkSelectedTag instance =
                    new NoBookmarkSelectedTag();
            }
        }

        /// <summary>
        /// Packs the current selected bookmark
        /// </summary>
        public class BookmarkTag
        {
            /// <summary>
            /// Combo entry for one stored bookmark. CreateFolderList lists the root's bookmarks at
            /// depth 0.
            /// </summary>
            private StoredBookmark bookmark;
            private int depth;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="bookmark">StoredBookmark instance</param>
            /// <param name="depth">Current depth of bookmark</param>
            public BookmarkTag(StoredBookmark bookmark, int depth)
            {
                this.bookmark = bookmark;
                this.depth = depth;
            }

            /// <summary>
            /// Property for bookmark
            /// </summary>
            public StoredBookmark Bookmark
            {
                get
                {
                    return this.bookmark;
                }
            }

            /// <summary>
            /// Property for depth
            /// </summary>
            public int Depth
            {
                get
                {
                    return this.depth;
                }
            }

            /// <summary>
            /// Overriden string representation
            /// </summary>
            /// <returns>String representation</returns>
            public override string ToString()
            {
                return bookmark.ToString();
            }

            /// <summary>
            /// Overriden Equals operator
            /// </summary>
            /// <param name="obj">Object to compare with</param>
            /// <returns>True if equals, otherwise false</returns>
            public override bool Equals(object obj)
            {
                // Equality is by bookmark.Equals and depth, so a newly built tag for the same
                // bookmark matches the one selected before a rebuild.
                BookmarkTag tmp = obj as BookmarkTag;

                if (tmp == null)
                {
                    return false;
                }
                else
                {
                    // XOR: If one of the bookmarks is not null and the other 
                    // is null it's not the same
                    if ((this.bookmark == null) ^ (tmp.bookmark == null))
                    {
                        return false;
                    }

                    // Otherwise equals-method of bookmark
                    return ((this.bookmark == null && tmp.bookmark == null)
                            || this.bookmark.Equals(tmp.bookmark))
                           && (this.depth == tmp.depth);
                }


            }
        }

        /// <summary>
        /// EventHandler for the ServerSelectedHandler event
        /// </summary>        
        public delegate void ServerSelectedHandler(object sender, ServerSelectedEventArgs e);

        #endregion

        #region EventHandling

        /// <summary>
        /// EventArgs for the ServerSelectedHandler
        /// </summary>
        public class ServerSelectedEventArgs : EventArgs
        {
            private IServer server;

            /// <summary>            
            /// Constructor
            /// </summary>
            /// <param name="server">Selected node</param>
            public ServerSelectedEventArgs(IServer server)
            {
                // Server is null when the "no bookmark selected" placeholder is chosen.
                this.server = server;
            }

            /// <summary>
            /// Node that has been selected
            /// </summary>
            public IServer Server
            {
                get
                {
                    return this.server;
                }
            }
        }

        /// <summary>
        /// Event, which is fired when a Bookmark is selected
        /// </summary>
        public event ServerSelectedHandler ServerSelected;

        /// <summary>
        /// Text that appears if no bookmark is currently selected
        /// </summary>
        private static readonly string noBookmarkSelected = Resources.NoBookmarkselected;

        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public BookmarkDropDownControl()
        {
            InitializeComponent();
            // Builds the list with the placeholder at index 0 and selects it. Null matches no
            // entry in SelectItem.
            CreateFolderList(null);
        }

        /// <summary>
        /// Select no bookmark
        /// </summary>
        public void SelectNoBookmark()
        {
            // Null matches no entry, so SelectItem falls back to index 0, the placeholder.
            SelectItem(null);
        }

        /// <summary>
        /// Creates the folder list
        /// </summary>
        /// <param name="selectedBookmark">Current selected bookmark</param>
        private void CreateFolderList(BookmarkTag selectedBookmark)
        {
            // Remove all old items
            comboBox.Items.Clear();
            DisposeSubFolders();

            // Add placeholder for no bookmark selected
            comboBox.Items.Add(NoBookmarkSelectedTag.GetNoBookmarkSelectedTag());

            // Add event to root folder
            AddEventsToFolder(BookmarkManager.GetRoot());

            // Add sub folders
            AddSubFolders(BookmarkManager.GetRoot(), 0);

            // Select the given bookmark
            SelectItem(selectedBookmark);
        }

        /// <summary>
        /// Adds the event to the given folder
        /// </summary>
        /// <param name="folder">Folder to add events to</param>
        private void AddEventsToFolder(BookmarkFolder folder)
        {
            // Removing first means repeated rebuilds never attach the handler twice. Removing a
            // handler that is not attached has no effect.
            folder.FolderInvalid -= folder_FolderInvalid;
            folder.FolderInvalid += folder_FolderInvalid;
        }

        /// <summary>
        /// Handles cross-thread call of folder_FolderInvalid
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private delegate void folder_FolderInvalidDelegate(object sender, EventArgs e);

        /// <summary>
        /// Handles the folder invalid event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void folder_FolderInvalid(object sender, EventArgs e)
        {
            // FolderInvalid may be raised off the UI thread. BeginInvoke posts the call to the UI
            // thread without blocking the raiser, because the combo may only be changed there.
            if (this.InvokeRequired == true)
            {
                BeginInvoke(new folder_FolderInvalidDelegate(folder_FolderInvalid),
                            new Object[] { sender, e });
            }
            else
            {
                // Refresh the list and display the current selected bookmark again
                RefreshList();
            }
        }

        /// <summary>
        /// Refreshes the list
        /// </summary>
        private void RefreshList()
        {
            // The rebuilt list holds new BookmarkTag instances, and BookmarkTag.Equals finds the
            // selected bookmark among them. If the selection is neither a bookmark nor the
            // placeholder, the list is left unchanged.
            if (comboBox.SelectedItem is BookmarkTag)
            {
                CreateFolderList((BookmarkTag)comboBox.SelectedItem);
            }
            else
            {
                // If no bookmark was selected refresh but keep the "no bookmark selected" label
                if (comboBox.SelectedItem ==
                    NoBookmarkSelectedTag.GetNoBookmarkSelectedTag())
                {
                    CreateFolderList(null);
                }
            }
        }

        /// <summary>
        /// Adds sub folders
        /// </summary>
        /// <param name="folder">Current folder</param>
        /// <param name="depth">Current depth</param>
        private void AddSubFolders(BookmarkFolder folder, int depth)
        {
            // Bookmarks directly in the given folder are listed at the given depth, then each
            // sub folder with its content one level deeper.
            foreach (StoredBookmark bookmark in folder.GetBookmarkEnumerator())
            {
                // In export mode, bookmarks whose server belongs to a FileModule are left out.
                // currentCopyMode is null until CurrentCopyMode is set, and the is-check is then
                // false, so nothing is filtered.
                if (this.currentCopyMode is ExportCopyMode &&
                    ModuleManager.GetModuleManager().GetModuleFromServer(bookmark.Server) is Module.FileModule)
                {
                    continue;
                }

                comboBox.Items.Add(new BookmarkTag(bookmark, depth));
            }

            foreach (string path in System.IO.Directory.GetDirectories(folder.FullPath))
            {
                BookmarkFolder subFolder = new BookmarkFolder(path);
                subFolders.Add(subFolder);
                comboBox.Items.Add(new BookmarkFolderTag(subFolder, depth));
                AddEventsToFolder(subFolder);
                AddSubFolders(subFolder, depth + 1);
            }
        }

        /// <summary>
        /// The sub folders of the list, whose watchers are stopped when the list is built again
        /// or disposed.
        /// </summary>
        private List<BookmarkFolder> subFolders = new List<BookmarkFolder>();

        private void DisposeSubFolders()
        {
            foreach (BookmarkFolder subFolder in subFolders)
            {
                subFolder.FolderInvalid -= folder_FolderInvalid;
                subFolder.Dispose();
            }
            subFolders.Clear();
        }

        #endregion

        #region Controls-Events

        /// <summary>
        /// Handles the drawing of the items
        /// </summary>        
        private void bookmarkComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Data is missed
            if (e.Index == -1)
            {
                // An index of -1 means there is no item to draw, for example an empty edit field.
                return;
            }

            // Current item
            object currentItem = comboBox.Items[e.Index];

            // Depth and string which should be printed
            int depth = 0;
            // Items that are neither folder nor bookmark tags are drawn with the placeholder text.
            string printString = NoBookmarkSelectedTag.GetNoBookmarkSelectedTag().ToString();
            Bitmap icon = null;

            // Colors
            Color backColor = e.BackColor;
            Color foreColor = e.ForeColor;

            // Get selected depth, text and icon
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                foreColor = SystemColors.GrayText;
                backColor = SystemColors.ControlLight;
            }

            if (currentItem is BookmarkFolderTag)
            {
                // Get icon
                if ((e.State & DrawItemState.ComboBoxEdit) != 0)
                {
                    // The edit field shows an open folder, and the drop-down rows show closed
                    // folders.
                    icon = Resources.folder_open;
                }
                else
                {
                    icon = Resources.folder_closed;
                }

                depth = ((BookmarkFolderTag)currentItem).Depth;
                printString = currentItem.ToString();

                if ((e.State & DrawItemState.Focus) != 0)
                {
                    // A focused folder row keeps window colours instead of the highlight colours
                    // passed in e.
                    backColor = SystemColors.Window;
                    foreColor = SystemColors.InfoText;
                }
            }
            else if (currentItem is BookmarkTag)
            {
                // Get icon
                if (((BookmarkTag)currentItem).Bookmark != null && ModuleManager.GetModuleManager().GetModuleFromServer(((BookmarkTag)currentItem).Bookmark.Server) != null)
                {
                    // A bookmark whose server has no module is drawn without an icon.
                    icon = (Bitmap)ModuleManager.GetModuleManager().GetModuleFromServer(((BookmarkTag)currentItem).Bookmark.Server).Icon16;
                }

                depth = ((BookmarkTag)currentItem).Depth;
                printString = currentItem.ToString();
            }

            // Calculate string offset
            int offset = depth * 20;

            // No indent in the edit field
            if ((e.State & DrawItemState.ComboBoxEdit) != 0)
            {
                // The edit field shows only the chosen entry, so it is never indented.
                offset = 0;
            }

            // Text starts 6 pixels in, plus 22 when an icon is drawn (16-pixel icon and a 6-pixel
            // gap). Example: depth 2 with an icon gives 2 * 20 + 6 + 22 = 68.
            int intOffset = offset + 6;

            if (icon != null)
            {
                intOffset += 22;
            }

            // The row is drawn into a bitmap of the item size and copied in one DrawImage, so its
            // parts do not appear one by one. Coordinates inside are relative to the bitmap.
            using (Bitmap drawBitmap = new Bitmap(e.Bounds.Width, e.Bounds.Height, e.Graphics))
            {
                // Make it doublebuffered
                using (Graphics drawGraphics = Graphics.FromImage(drawBitmap))
                {
                    // Fill background
                    drawGraphics.FillRectangle(new SolidBrush(backColor),
                                               new Rectangle(0, 0, drawBitmap.Width, drawBitmap.Height));

                    // No bookmark is selected
                    if (currentItem == NoBookmarkSelectedTag.GetNoBookmarkSelectedTag())
                    {
                        // The placeholder is drawn in italics to set it apart from real bookmarks.
                        using (Font fnt = new Font(e.Font, FontStyle.Italic))
                            using (SolidBrush brush = new SolidBrush(foreColor))
                            {
                                // Text is centred vertically as (item height - font height) / 2.
                                drawGraphics.DrawString(printString, fnt, brush,
                                                        new Point(intOffset, (drawBitmap.Height - e.Font.Height) / 2));
                            }
                    }
                    else
                    {
                        using (SolidBrush brush = new SolidBrush(foreColor))
                        {
                            drawGraphics.DrawString(printString, e.Font, brush,
                                                    new Point(intOffset, (drawBitmap.Height - e.Font.Height) / 2));
                        }
                    }

                    // Display icon
                    if (icon != null)
                    {
                        // The icon sits at the same 6 + offset where the text would start without
                        // an icon.
                        drawGraphics.DrawImage(icon,
                                               new Rectangle(new Point(6 + offset, 0),
                                                             new Size(16, 16)));
                    }

                    // Draw
                    e.Graphics.DrawImage(drawBitmap, e.Bounds.X, e.Bounds.Y);
                }
            }
        }

        /// <summary>
        /// Selects an item
        /// </summary>
        /// <param name="value">Item to select</param>
        private void SelectItem(object value)
        {
            // Find the corresponding combo
            foreach (object fromCombo in comboBox.Items)
            {
                // Correct object
                if (fromCombo.Equals(value))
                {
                    // Setting SelectedIndex raises SelectedIndexChanged when the index actually
                    // changes.
                    comboBox.SelectedIndex = comboBox.Items.IndexOf(fromCombo);
                    return;
                }
            }

            // No match, including null, selects the placeholder.
            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The last item acted on, compared by reference. A rebuild creates new BookmarkTag
        /// instances, so ServerSelected is raised again for the same bookmark. The placeholder is a
        /// singleton, so it is not raised again.
        /// </summary>
        private object lastSelection = null;

        /// <summary>
        /// Handles the selection of a new bookmark (= sets the SelectedItem)
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while the list is being cleared and refilled.
            if (comboBox.SelectedItem == null || comboBox.SelectedItem == lastSelection)
            {
                return;                
            }

            lastSelection = comboBox.SelectedItem;

            // A folder row cannot stay selected. Selection moves to the first bookmark at or after
            // it, or to the placeholder if none follows.
            if (comboBox.SelectedItem is BookmarkFolderTag)
            {
                int currentIndex = comboBox.SelectedIndex;
                for (int i = currentIndex; i < comboBox.Items.Count; i++)
                {
                    if (comboBox.Items[i] is BookmarkTag)
                    {
                        // This re-enters the handler for the bookmark, which raises ServerSelected
                        // there. The return keeps the event from being handled twice.
                        comboBox.SelectedIndex = i;
                        return;
                    }
                }
                comboBox.SelectedIndex = 0;
                return;
            }

            if (comboBox.SelectedItem is BookmarkTag && ((BookmarkTag)comboBox.SelectedItem).Bookmark != null)
            {
                // Exceptions from reading Server or from ServerSelected subscribers are shown in a
                // message box rather than leaving the change event.
                try
                {
                    IServer selectedServer = ((BookmarkTag)comboBox.SelectedItem).Bookmark.Server;

                    if (ServerSelected != null)
                    {
                        ServerSelected(this, new ServerSelectedEventArgs(selectedServer));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message,
                                    Resources.UnableToLoadBookmark,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
            }
            else if (comboBox.SelectedItem ==
                     NoBookmarkSelectedTag.GetNoBookmarkSelectedTag() && ServerSelected != null)
            {
                // A null server tells subscribers that no bookmark is selected.
                ServerSelected(this, new ServerSelectedEventArgs(null));
            }

        }
        #endregion

        #region Properties

        /// <summary>
        /// Setting the mode rebuilds the list so that export mode hides FileModule bookmarks. The
        /// selected bookmark is kept if it is still listed, otherwise the placeholder is selected.
        /// </summary>
        public CopyMode CurrentCopyMode
        {
            get
            {
                return currentCopyMode;
            }
            set
            {
                currentCopyMode = value;
                CreateFolderList(comboBox.SelectedItem as BookmarkTag);
            }
        }

        private CopyMode currentCopyMode;

        #endregion

        #region IDispose
        /// <summary>
        /// Resource cleanup
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // A disposed list no longer follows the folder; its handler would run on the watcher's
            // thread, as a disposed control has no window to post the call to.
            if (disposing)
            {
                BookmarkManager.GetRoot().FolderInvalid -= folder_FolderInvalid;
                DisposeSubFolders();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            comboBox = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            //
            // comboBox
            //
            comboBox.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox.FormattingEnabled = true;
            comboBox.Location = new System.Drawing.Point(0, 0);
            comboBox.Margin = new System.Windows.Forms.Padding(0);
            comboBox.Name = "comboBox";
            comboBox.Size = new System.Drawing.Size(186, 21);
            comboBox.TabIndex = 0;
            comboBox.DrawItem += new DrawItemEventHandler(this.bookmarkComboBox_DrawItem);
            comboBox.SelectedIndexChanged += new EventHandler(this.comboBox_SelectedIndexChanged);
            //
            // BookmarkDropDownControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(comboBox);
            MinimumSize = new Size(0, 21);
            Name = "BookmarkDropDownControl";
            Size = new Size(186, 21);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBox;

        #endregion        
    }
}
