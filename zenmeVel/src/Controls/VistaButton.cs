/*
 * Shows one of two button layouts in a single user control: a command link on Win32NT version 6 or
 * later, otherwise a panel with a plain button, label and picture. The constructor picks the
 * layout once. Note and Caption send their text only to the controls of that layout. Clicks from
 * either button are raised again through one event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace zenmeVel.Controls {
    /// <summary>
    /// using regular button in Vista looks strange. so use a command link for Vista
    /// </summary>
    public partial class VistaButton : UserControl {
        bool vista = false;

        public VistaButton() {
            OperatingSystem os = Environment.OSVersion;
            // Major version 6 or higher selects the command link; for example, major version 5
            // keeps the plain layout.
            if (os.Platform == PlatformID.Win32NT && os.Version.Major >= 6) //vista
                vista = true;
            InitializeComponent();
            // Both panels exist only after InitializeComponent, so hiding one has to come after
            // it.
            if (vista) {
                this.oldPanel.Visible = false;
            }
            else {
                this.newPanel.Visible = false;
            }
        }

        string note = "";
        [DefaultValue("")]
        [Browsable(true)]
        public string Note{
            get{ return note;}
            set{ note = value;
                if (vista)
                    this.newButton.Note = note;
                else
                    this.oldLabel.Text = note;
            }
        }

        string caption = "";
        [DefaultValue("Button Text")]
        [Browsable(true)]
        public string Caption{
            get{ return caption;}
            set{ caption = value;
                if (vista)
                    this.newButton.Text = caption;
                else
                    this.oldButton.Text = caption;
            }
        }

        [Browsable(false)]
        public bool Vista {
            get { return vista; }
        }

        private void newButton_Click(object sender, EventArgs e) {
            // The event passes this control as the sender, not the inner button.
            if (buttonClicked != null)
                buttonClicked.Invoke(this, e);
        }

        private void oldButton_Click(object sender, EventArgs e) {
            if (buttonClicked != null)
                buttonClicked.Invoke(this, e);
        }

        EventHandler buttonClicked;
        public event EventHandler OnButtonClicked {
            add {
                this.buttonClicked += value;
            }
            remove {
                this.buttonClicked -= value;
            }
        }
    }
}
