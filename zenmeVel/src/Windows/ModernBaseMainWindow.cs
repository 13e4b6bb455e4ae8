/*
 * Gives main windows a drop target for files dragged from the shell, plus helpers that build
 * application-menu controls. DragOver and DragDrop, wired in InitializeComponent, run the same
 * test on the first dropped file. Bookmark and profile extensions go to the overridable
 * OpenZenmeVelFile. Any other extension is looked up in the module manager, and the file is
 * accepted only when that lookup gives a FileServer. On drop, the server is set up from the path
 * and confirmed in a connection manager dialog, and a clone of the dialog's server starts a
 * viewer.
 */
namespace zenmeVel.Windows
{
    using ModuleInterface.Interfaces.Nodes;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Elegant.Ui;
    using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
    using zenmeVel.ModuleInterface.Classes.Server;
    using zenmeVel.dbEngine;

    public class ModernBaseMainWindow : ModernBaseWindow
    {

        private System.ComponentModel.IContainer components;

        public ModernBaseMainWindow()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        private void ModernBaseMainWindow_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Only sets the cursor effect and opens nothing; its checks mirror BaseWindow_DragDrop, so
        /// changing one without the other makes the cursor promise a drop that does nothing.
        /// </summary>
        private void BaseWindow_DragOver(object sender, DragEventArgs drgevent)
        {
            //if we are in design time, do nothing
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            // Reset before the try, so every early return and every swallowed exception leaves the
            // drop refused.
            drgevent.Effect = DragDropEffects.None;
            try
            {
                if (drgevent.Data is DataObject
                    && ((DataObject)drgevent.Data).GetFileDropList().Count > 0)
                {
                    //multiselect not supported, only take the first dragged object
                    string filePath = ((DataObject)drgevent.Data).GetFileDropList()[0];
                    // GetExtension keeps the leading dot, and ToLower makes the match
                    // case-insensitive, so "Data.CSV" gives ".csv". Rejecting anything shorter
                    // than two characters keeps Substring(1) below from producing an empty lookup
                    // key.
                    string extension = System.IO.Path.GetExtension(filePath).ToLower();
                    if (string.IsNullOrEmpty(extension)
                        || extension.Length < 2)
                    {
                        return;
                    }

                    //it is a bookmark or connection profile
                    if (extension == Properties.Settings.Default.zenmeVelBookmark
                        || extension == Properties.Settings.Default.zenmeVelProfile)
                    {
                        drgevent.Effect = DragDropEffects.Link;
                        return;
                    }

                    //strip '.'
                    extension = extension.Substring(1);
                    //check the server type support it, if not, the drop is not allowed.
                    FileServer server = ModuleManager.GetModuleManager().GetServerFromFileExtension(extension) as FileServer;
                    if (server == null)
                    {
                        return;
                    }

                    drgevent.Effect = DragDropEffects.Link;
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repeats the DragOver checks and then acts on the file; the bare catch below swallows
        /// failures from the lookup, the dialog and the viewer start alike, so a failed drop ends
        /// silently.
        /// </summary>
        private void BaseWindow_DragDrop(object sender, DragEventArgs drgevent)
        {

            //if we are in design time, do nothing
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            drgevent.Effect = DragDropEffects.None;
            try
            {
                if (drgevent.Data is DataObject
                    && ((DataObject)drgevent.Data).GetFileDropList().Count > 0)
                {
                    //multiselect not supported, only take the first dragged object
                    string filePath = ((DataObject)drgevent.Data).GetFileDropList()[0];

                    string extension = System.IO.Path.GetExtension(filePath).ToLower();
                    if (string.IsNullOrEmpty(extension)
                        || extension.Length < 2)
                    {
                        return;
                    }

                    //it is a bookmark or connection profile
                    if (extension == Properties.Settings.Default.zenmeVelBookmark
                        || extension == Properties.Settings.Default.zenmeVelProfile)
                    {
                        // In this class the hook does nothing, so bookmark and profile drops only
                        // have an effect in subclasses that override it.
                        OpenZenmeVelFile(filePath);
                        return;
                    }

                    //strip '.'
                    extension = extension.Substring(1);
                    //check the server type support it, if not, the drop is not allowed.
                    FileServer server = ModuleManager.GetModuleManager().GetServerFromFileExtension(extension) as FileServer;
                    if (server == null)
                    {
                        return;
                    }

                    // The server returned by the lookup is configured from the dropped path before
                    // it is handed to the connection dialog.
                    server.InitServerFromFilePath(filePath);
                    ConnectionManagerWindow cmw = new ConnectionManagerWindow(server, false, true, null, "",false,true);
                    if (cmw.ShowDialog() == DialogResult.OK)
                    {
                        // The viewer gets a clone of the dialog's Server, not the looked-up
                        // instance. If that server is not a FileServer, the cast throws, the catch
                        // swallows it, and no viewer starts.
                        server = (FileServer)((ICloneable)cmw.Server).Clone();
                        App.StartViewer((IServer)server, null);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Receives the full path of a dropped bookmark or connection profile, whose extension has
        /// already been matched against the settings.
        /// </summary>
        protected virtual void OpenZenmeVelFile(string path)
        {
        }

        /// <summary>
        /// A null image, or one up to 16 pixels wide, counts as small: it goes into SmallImages and
        /// the control is 296x23. A 32-pixel image goes into LargeImages at 296x38. A new GUID
        /// serves as both Id and Name, so each call yields a distinct control. Unlike CreateButton,
        /// no Location is set here.
        /// </summary>
        protected Elegant.Ui.DropDown CreateDropDown(string text, System.Drawing.Image image, object tag, Elegant.Ui.ApplicationMenuRightPanePopupMenu popup)
        {
            Elegant.Ui.DropDown dropDown = new Elegant.Ui.DropDown();

            bool small = false;
            if (image == null || image.Width <= 16)
            {
                small = true;
            }

            dropDown.Id = System.Guid.NewGuid().ToString();
            if (image != null)
            {
                if (small)
                {
                    dropDown.SmallImages.Images.AddRange(new ControlImage[] {
                        new ControlImage("Normal", image)});
                }
                else
                {
                    dropDown.LargeImages.Images.AddRange(new ControlImage[] {
                        new ControlImage("Normal", image)});

                }
            }

            dropDown.Name = dropDown.Id;
            
            dropDown.Text = text;
    
            dropDown.Tag = tag;

            if (small)
            {
                dropDown.Size = new System.Drawing.Size(296, 23);
            }
            else
            {
                dropDown.Size = new System.Drawing.Size(296, 38);
            }
            
            dropDown.TogglePopupByClickWhenOpen = false;
            dropDown.Popup = popup;

            return dropDown;
        }

        //returns the right pane
        protected ApplicationMenuRightPanePopupMenu CreatePopUpMenu()
        {
            //the right pane
            ApplicationMenuRightPanePopupMenu popup = new ApplicationMenuRightPanePopupMenu();
            popup.PlacementMode = Elegant.Ui.PopupPlacementMode.TopRightRight;
            return popup;
        }

        /// <summary>
        /// Builds a fixed 296x27 horizontal separator at x 2 and the caller's top, so a caller
        /// stacking items should advance top by 27 after it.
        /// </summary>
        protected Elegant.Ui.Separator CreateSeperator(string text, int top)
        {
            Elegant.Ui.Separator separator = new Elegant.Ui.Separator();

            separator.Id = System.Guid.NewGuid().ToString();
            separator.Name = separator.Id;
            separator.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            
            separator.Text = text;
            
            separator.Size = new System.Drawing.Size(296, 27);
            // Fixes the informativeness level to the named separator-with-text setting, so this
            // separator keeps its text caption.
            separator.InformativenessFixedLevel = "Elegant.Ui.ApplicationMenuSeparatorInformativenessLevel:SeparatorWithText";

            separator.Location = new System.Drawing.Point(2, top);
            return separator;
        }

        /// <summary>
        /// Uses the same small-or-large rule as CreateDropDown: a 16-pixel image gives 296x23, a
        /// 48-pixel image gives 296x38. Callers placing controls one after another should advance
        /// top by that height.
        /// </summary>
        protected Elegant.Ui.Button CreateButton(string text, System.Drawing.Image image, object tag, EventHandler handler,int top)
        {
            Elegant.Ui.Button button = new Elegant.Ui.Button();

            bool small = false;
            if (image == null || image.Width <= 16)
            {
                small = true;
            }
            button.Id = System.Guid.NewGuid().ToString();
            if (image != null)
            {
                if (small)
                {
                    button.SmallImages.Images.AddRange(new ControlImage[] {
                        new ControlImage("Normal", image)});
                }
                else
                {
                    button.LargeImages.Images.AddRange(new ControlImage[] {
                        new ControlImage("Normal", image)});
                }
            }
            button.Name = button.Id;
            
            button.Text = text;
    
            // The handler is attached directly, so the caller owns it, and a null handler simply
            // adds no Click behaviour.
            button.Click += handler;
            button.Tag = tag;
            if (small)
            {
                button.Size = new System.Drawing.Size(296, 23);
            }
            else
            {
                button.Size = new System.Drawing.Size(296, 38);
            }
            // The x of 2 matches CreateSeperator, so buttons and separators line up in one column
            // of the right pane.
            button.Location = new System.Drawing.Point(2, top);
            return button;
        }
    

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			// Only the designer container is disposed here, and only on an explicit Dispose rather
			// than from the finalizer path; the base class handles everything else.
			if(disposing)
			{
                if(components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer

		/// <summary>
        /// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ModernBaseMainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(373, 275);
            this.MinimizeBox = true;
            this.Name = "ModernBaseMainWindow";
            this.ShowInTaskbar = true;
            this.Load += new System.EventHandler(this.ModernBaseMainWindow_Load);
            this.DragDrop += new DragEventHandler(BaseWindow_DragDrop);
            this.DragOver += new DragEventHandler(BaseWindow_DragOver);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        #endregion
    
    }

}
