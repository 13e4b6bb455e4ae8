/*
 * Base form that gives every window a status strip, an error provider and the application icon,
 * and remembers its layout. SetStatusText stores the normal status text, SetErrorText replaces it
 * with an error text and image, and an empty error text puts the stored text back. Window size,
 * maximized state and splitter positions live under HKCU\Software\<AppDataPath>\Positions\<full
 * type name>, so each derived class has its own key. Positions are saved on every close, while
 * RestorePositions must be called by subclasses after their SplitContainers are in Controls, since
 * it visits only controls already present.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using zenmeVel.Properties;
using zenmeVel.dbEngine.Configuration;
using Microsoft.Win32;
using zenmeVel.Logging;
using System.Collections.Generic;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
using zenmeVel.dbEngine;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Classes.Server;

namespace zenmeVel.Windows
{
    /// <summary>
    /// The zenmeVel base window for all window classes (except splash window)
    /// </summary>
    public class BaseWindow : Form
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="zenmeVel.Windows.BaseWindow"/> class.
        /// </summary>
        public BaseWindow()
        {
            InitializeComponent();
			// Set after InitializeComponent; through this type the icon can be replaced only via
			// SetCustomIcon, because the Icon property below has no setter.
			base.Icon = Resources.mainIcon;
        }
        #endregion
	
		/// <summary>
		/// Last text given to SetStatusText, which ResetStatusString restores after an error text
		/// has been shown.
		/// </summary>
		private string basicStatusString = "";
		
		#region properties
		/// <summary>
        /// Gets the icon of the form
        /// </summary>
        [Browsable(false)]
		public new System.Drawing.Icon Icon 
		{
			// Hides Form.Icon behind a getter only and keeps it out of the designer's property
			// grid.
			get { return base.Icon; }
		}
		#endregion
		
		#region protected methods
		/// <summary>
        /// Sets a custon icon.
        /// </summary>
        /// <param name='icon'>
        /// The custom icon.
        /// </param>
		protected void SetCustomIcon(System.Drawing.Icon icon) {
			base.Icon = icon;
		}
		
		/// <summary>
        /// Sets the error text relating to the given control.
        /// </summary>
        /// <param name='control'>
        /// The control or <c>null</c> if the text is of more general nature.
        /// </param>
        /// <param name='text'>
        /// The error text.
        /// </param>
		protected void SetErrorText(System.Windows.Forms.Control control, string text)
		{
		    // With a control, the error provider marks that control, and an empty text clears its
		    // mark; a null control affects only the status label.
		    if (control != null)
                errorProvider.SetError(control, text);
            
            // A non-empty text takes over the status label with the error image, while an empty
            // text restores the normal status text.
            if (text != "")
            {
                statusLabel.Text = text;
                statusLabel.Image = Resources.error;
            }
            else
                ResetStatusString();
		}
		
		protected void SetStatusText(String text)
		{
		    // Updates the label and the stored text together, so a later ResetStatusString returns
		    // to this value.
		    statusLabel.Text = basicStatusString = text;
		}

        /// <summary>
        /// Sets status text to the unaltered value (after error text has been changed).
        /// </summary>
        protected void ResetStatusString()
        {
            statusLabel.Text = basicStatusString;
        }

        /// <summary>
        /// Sets the status bar loading image.
        /// </summary>
        public bool Loading
        {
            set
            {
                if (value)
                    statusLabel.Image = Resources.status;
                else
                    statusLabel.Image = Resources.empty16_16;
            }
        }

        /// <summary>
        /// Restores the positions of this window.
        /// </summary>
        protected void RestorePositions()
        {
            try
            {
                // CreateSubKey opens or creates the key, so a window with no saved data reads the
                // defaults below.
                RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + Settings.Default.AppDataPath + "\\Positions\\" + GetType().FullName);
                if (Convert.ToBoolean(key.GetValue("maximized", false)))
                    this.WindowState = FormWindowState.Maximized;
                else
                    WindowState = FormWindowState.Normal;

                // A value of 0 means no saved size; the size is applied and the window centered
                // only when both values are non-zero.
                int width = Convert.ToInt32(key.GetValue("sizeX", 0));
                int height = Convert.ToInt32(key.GetValue("sizeY", 0));
                if (width != 0 && height != 0)
                {
                    Size = new System.Drawing.Size(width, height);
                    if (Parent != null)
                        CenterToParent();
                    else
                        CenterToScreen();
                }

                foreach (Control c in GetControlsOfType(typeof(SplitContainer)))
                {
                    if (c is SplitContainer)
                    {
                        // Stored values are whole percentages of the container's width (vertical)
                        // or height; for example, 25 on a container 800 wide gives a
                        // SplitterDistance of 200. A value of 0, and containers with a fixed
                        // panel, are left unchanged.
                        int splitterdist = Convert.ToInt32(key.GetValue("splitter_" + c.Name, 0));
                        if (splitterdist != 0 && ((SplitContainer)c).FixedPanel == FixedPanel.None)
                        {
                            if (((SplitContainer)c).Orientation == Orientation.Vertical)
                                ((SplitContainer)c).SplitterDistance = (int)(c.Width / 100f * splitterdist);
                            else
                                ((SplitContainer)c).SplitterDistance = (int)(c.Height / 100f * splitterdist);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a registry error or an out-of-range SplitterDistance, is
                // logged at info level and leaves the rest of the layout unrestored.
                RootLogger.Info(string.Format(Resources.Unabletorestorepositionsofwindow0, Name), e);
            }
        }

        /// <summary>
        /// Saves the positions of this window.
        /// </summary>
        protected void SavePositions()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + Settings.Default.AppDataPath + "\\Positions\\" + GetType().FullName);
                key.SetValue("sizeX", Size.Width);
                key.SetValue("sizeY", Size.Height);
                key.SetValue("maximized", this.WindowState == FormWindowState.Maximized);
                
                List<string> names = new List<string>();
                foreach (Control c in GetControlsOfType(typeof(SplitContainer)))
                {
                    if (c is SplitContainer)
                    {
                        // Converted to a truncated integer percentage keyed by the control's Name;
                        // for example, SplitterDistance 150 in a container 600 wide stores 25.
                        if (((SplitContainer)c).Orientation == Orientation.Vertical)
                            key.SetValue("splitter_" + c.Name, (int)((float)(((SplitContainer)c).SplitterDistance) / c.Width * 100f));
                        else
                            key.SetValue("splitter_" + c.Name, (int)((float)(((SplitContainer)c).SplitterDistance) / c.Height * 100f));
                    }
                    names.Add(c.Name);
                }
            }
            catch (System.InvalidOperationException e)
            {
            	// An InvalidOperationException reaches the caller, which is OnClosed; every other
            	// exception is only logged.
            	throw e;
            }
            catch (Exception e)
            {
                RootLogger.Info(string.Format(Resources.Unabletosavepositionsofwindow0, Name), e);
            }
        }
        #endregion

        #region private methods

        private List<Control> GetControlsOfType(Type controlType)
        {
            return GetControlsOfType(Controls, controlType);
        }

        /// <summary>
        /// Depth-first walk of the whole control tree: a match is added before its own descendants,
        /// and subclasses of the type match too.
        /// </summary>
        private List<Control> GetControlsOfType(Control.ControlCollection controls, Type controlType)
        {
            List<Control> names = new List<Control>();

            foreach (Control c in controls)
            {
                if (c.GetType() == controlType || c.GetType().IsSubclassOf(controlType))
                    names.Add(c);

                names.AddRange(GetControlsOfType(c.Controls, controlType));
            }

            return names;
        }

        #endregion

        #region events
        protected override void OnClosed(EventArgs e)
        {
            // Runs on every close, before base.OnClosed raises the Closed event.
            SavePositions();
            base.OnClosed(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion

        #region Dispose & Designer Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components owns the error provider, so disposing it also disposes that provider.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
	
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 232);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(373, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // BaseWindow
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(373, 254);
            this.Controls.Add(this.statusStrip);
            this.MinimizeBox = false;
            this.Name = "BaseWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Base Window";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        #endregion
    }
}
