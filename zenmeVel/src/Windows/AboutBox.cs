using System;
using System.Windows.Forms;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Shows the product, version, copyright, company and description of the program.
    /// </summary>
    public class AboutBox : Form
    {
        private PictureBox logoPictureBox;
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private Label labelCompanyName;
        private TextBox textBoxDescription;
        private Button okButton;

        public AboutBox()
        {
            // This must run first, because it creates the labels that are filled below.
            InitializeComponent();
            this.Text = String.Format("About {0}", App.AssemblyTitle);
            this.labelProductName.Text = App.AssemblyProduct;
            this.labelVersion.Text = String.Format("Version {0}", App.AssemblyVersion);
            this.labelCopyright.Text = App.AssemblyCopyright;
            this.labelCompanyName.Text = App.AssemblyCompany;
            this.textBoxDescription.Text = App.AssemblyDescription;
        }

        private void InitializeComponent()
        {
            this.logoPictureBox = new PictureBox();
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.labelCompanyName = new Label();
            this.textBoxDescription = new TextBox();
            this.okButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = global::zenmeVel.Properties.Resources.zenmevel_about;
            this.logoPictureBox.Location = new System.Drawing.Point(12, 12);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(131, 200);
            this.logoPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.logoPictureBox.TabStop = false;
            // 
            // labels
            // 
            this.labelProductName.Location = new System.Drawing.Point(155, 12);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new System.Drawing.Size(270, 17);
            this.labelVersion.Location = new System.Drawing.Point(155, 38);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(270, 17);
            this.labelCopyright.Location = new System.Drawing.Point(155, 64);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(270, 17);
            this.labelCompanyName.Location = new System.Drawing.Point(155, 90);
            this.labelCompanyName.Name = "labelCompanyName";
            this.labelCompanyName.Size = new System.Drawing.Size(270, 17);
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(155, 116);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.ScrollBars = ScrollBars.Both;
            this.textBoxDescription.Size = new System.Drawing.Size(270, 96);
            this.textBoxDescription.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.Location = new System.Drawing.Point(350, 222);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "&OK";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(437, 257);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelCompanyName);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
