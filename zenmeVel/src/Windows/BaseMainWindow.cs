/*
 * Handles files dropped onto main windows by looking only at the first dropped file. While a drag
 * hovers, the file is offered as a link in two cases: its lowercased extension equals the bookmark
 * or profile extension from settings, or a FileServer module is registered for the extension
 * without its dot. On drop, the same test picks the route. Bookmark and profile files go to the
 * subclass's OpenZenmeVelFile, and other files initialize a FileServer, pass through a
 * ConnectionManagerWindow and, on OK, open in a viewer. Any exception in either handler is
 * swallowed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace zenmeVel.Windows
{
	/// <summary>
	/// abstract base main windows class for multiple inherting classes.
	/// </summary>
    [TypeDescriptionProvider (typeof (ConcreteBaseMainWindowClassProvider))]
	public abstract class BaseMainWindow : BaseWindow
	{
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// The BaseWindow constructor runs first, building the status strip and setting AllowDrop;
		/// this InitializeComponent then re-enables the minimize box and taskbar entry and attaches
		/// the drag handlers.
		/// </summary>
		public BaseMainWindow()
        {
			InitializeComponent();
		}
        			
		/// <summary>
		/// Receives the full path of the first dropped file when its extension matches the bookmark
		/// or profile setting; each subclass decides how to open it.
		/// </summary>
		protected abstract void OpenZenmeVelFile(string path);

        private void BaseMainWindow_Load(object sender, EventArgs e)
        {
            
        }

        private void BaseWindow_DragOver(object sender, DragEventArgs drgevent)
        {
            // Starts at None, so every early return or swallowed exception refuses the drop.
            drgevent.Effect = DragDropEffects.None;
            try
            {
                if (drgevent.Data is DataObject && ((DataObject)drgevent.Data).GetFileDropList().Count > 0)
                {
                    string file = ((DataObject)drgevent.Data).GetFileDropList()[0];
                    string extension = System.IO.Path.GetExtension(file).ToLower();
                    // Rejects an empty extension or a lone dot; for example, "Trace.ABC" passes as
                    // ".abc".
                    if (string.IsNullOrEmpty(extension) || extension.Length < 2)
                        return; //fail silently

                    if (extension == Properties.Settings.Default.zenmeVelBookmark || extension == Properties.Settings.Default.zenmeVelProfile)
                    {
                        drgevent.Effect = DragDropEffects.Link;
                    }
                    else
                    {
                        // Module lookup uses the extension without its dot, so ".abc" is looked up
                        // as "abc", and only a FileServer result makes the drop acceptable.
                        extension = extension.Substring(1);
                        dbEngine.ModuleManager modman = dbEngine.ModuleManager.GetModuleManager();
                        ModuleInterface.Classes.Server.FileServer exittobeused = modman.GetServerFromFileExtension(extension) as ModuleInterface.Classes.Server.FileServer;
                        if (exittobeused == null) return;
                        drgevent.Effect = DragDropEffects.Link;
                    }
                }
            }
            catch { }
        }

        private void BaseWindow_DragDrop(object sender, DragEventArgs drgevent)
        {
            drgevent.Effect = DragDropEffects.None;
            try
            {
                if (drgevent.Data is DataObject && ((DataObject)drgevent.Data).GetFileDropList().Count > 0)
                {
                    // Repeats the DragOver test, so only files that test would accept are acted
                    // on.
                    string file = ((DataObject)drgevent.Data).GetFileDropList()[0];
                    string extension = System.IO.Path.GetExtension(file).ToLower();
                    if (string.IsNullOrEmpty(extension) || extension.Length < 2)
                        return; //fail silently

                    if (extension == Properties.Settings.Default.zenmeVelBookmark || extension == Properties.Settings.Default.zenmeVelProfile)
                    {
                        OpenZenmeVelFile(file);
                    }
                    else 
                    {
                        extension = extension.Substring(1);
                        dbEngine.ModuleManager modman = dbEngine.ModuleManager.GetModuleManager();
                        ModuleInterface.Classes.Server.FileServer exittobeused = modman.GetServerFromFileExtension(extension) as ModuleInterface.Classes.Server.FileServer;
                        if (exittobeused == null) return;
                        // The server is set up from the dropped path before it is handed to the
                        // dialog.
                        exittobeused.InitServerFromFilePath(file);
                        ConnectionManagerWindow cmw = new ConnectionManagerWindow(exittobeused,false, true);
                        if (cmw.ShowDialog() == DialogResult.OK)
                        {
                            // The viewer receives a Clone of the dialog's Server, not the instance
                            // created above; any result other than OK starts nothing.
                            exittobeused = (ModuleInterface.Classes.Server.FileServer)cmw.Server.Clone();
                            App.StartViewer(exittobeused, null);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseMainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(373, 254);
            this.MinimizeBox = true;
            this.Name = "BaseMainWindow";
            this.ShowInTaskbar = true;
            this.Load += new System.EventHandler(this.BaseMainWindow_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.BaseWindow_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.BaseWindow_DragOver);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
    /// <summary>
    /// A non-abstract subclass with an empty OpenZenmeVelFile, so an instance of the base type can be
    /// created.
    /// </summary>
    internal class ConcreteBaseMainWindow : BaseMainWindow
    {
        protected override void OpenZenmeVelFile(string path) { }
    }
}
