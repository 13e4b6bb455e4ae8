/*
 * Shows a small topmost dialog that checks for a newer release once it appears. Showing the form
 * starts an asynchronous call to the version-info SOAP service, tagged with a fresh Guid. The
 * completion handler compares the reply with the running assembly's version, stops the progress
 * bar with a message and may reveal a download link. Closing cancels the pending call by that
 * Guid.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using zenmeVel.CommonUtils.SOAPClients;

namespace zenmeVel.CommonUtils.Windows
{
    public class UpdaterInfoWindow : Form
    {
        VersionInfo_Service versionInfo;
        Guid guid = Guid.Empty;

        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar;
        private Label infoLabel;
        private LinkLabel downloadLink;
        private Button closeBtn;

        #region constructor
        public UpdaterInfoWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region VersionInfo
        /// <summary>
        /// Checks the reply against the executing assembly's version. For example, running 4.2.10
        /// against a reply of 4, 2, 11 differs only in build, so the update message and link
        /// appear. A different major shows the internal-error text. A cancelled call changes
        /// nothing, so the bar keeps its marquee.
        /// </summary>
        void versionInfo_versionInfoProcessCompleted(object sender, versionInfoProcessCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                System.Version v = Assembly.GetExecutingAssembly().GetName().Version;

                if (v.Major != e.Result)
                    Stop(Properties.Resources.InternalError);
                else if (v.Minor != e.minor || v.Build != e.build)
                {
                    Stop(Properties.Resources.UpdatedVersionExists);
                    // The link handler reads this Tag to open the address the server supplied.
                    downloadLink.Tag = e.download_url;
                    downloadLink.Visible = true;
                }
                else
                    Stop(Properties.Resources.UpToDate);
            }
            else if (e.Error != null)
                Stop(e.Error.Message);
        }
        #endregion

        #region Download URL

        /// <summary>
        /// Sets a full continuous bar so the dialog reads as finished.
        /// </summary>
        void Stop(string text)
        {
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = 100;
            infoLabel.Text = text;
        }

        private void downloadLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Fallback used when no reply has stored an address in the link's Tag.
            string url = "http://www.updates.example/my/download";
            if (downloadLink.Tag != null)
                url = downloadLink.Tag.ToString();
            zenmeVel.CommonUtils.Utilities.BrowserOpener.OpenURL(url);
        }

        #endregion

        #region Close

        private void closeBtn_Click(object sender, EventArgs e)
        {
            Cancel();
            this.Close();
        }

        /// <summary>
        /// The Guid passed as user state identifies the pending call, and any exception from
        /// cancelling is ignored.
        /// </summary>
        void Cancel()
        {
            try
            {
                if (versionInfo != null)
                    versionInfo.CancelAsync(guid);
            }
            catch(Exception)
            {
            }
        }

        private void UpdaterInfoWindow_Shown(object sender, EventArgs e)
        {
            // Cancels any earlier call before versionInfo and guid are replaced.
            Cancel();
            progressBar.Style = ProgressBarStyle.Marquee;

            versionInfo = new VersionInfo_Service();
            versionInfo.versionInfoProcessCompleted += new versionInfoProcessCompletedEventHandler(versionInfo_versionInfoProcessCompleted);
            guid = Guid.NewGuid();
            versionInfo.versionInfoProcessAsync(4u, guid);
        }

        #endregion

        #region Designer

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
            this.progressBar = new ProgressBar();
            this.infoLabel = new Label();
            this.downloadLink = new LinkLabel();
            this.closeBtn = new Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 53);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(385, 23);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // infoLabel
            // 
            this.infoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infoLabel.Location = new System.Drawing.Point(12, 9);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(382, 41);
            this.infoLabel.TabIndex = 0;
            this.infoLabel.Text = "zenmeVel checks for available updates...";
            // 
            // downloadLink
            // 
            this.downloadLink.AutoSize = true;
            this.downloadLink.Location = new System.Drawing.Point(9, 87);
            this.downloadLink.Name = "downloadLink";
            this.downloadLink.Size = new System.Drawing.Size(146, 13);
            this.downloadLink.TabIndex = 2;
            this.downloadLink.TabStop = true;
            this.downloadLink.Text = "Download the current version";
            this.downloadLink.Visible = false;
            this.downloadLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.downloadLink_LinkClicked);
            // 
            // closeBtn
            // 
            this.closeBtn.DialogResult = DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(322, 82);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 3;
            this.closeBtn.Text = "&Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new EventHandler(this.closeBtn_Click);
            // 
            // UpdaterInfoWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(409, 115);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.downloadLink);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdaterInfoWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Check for Updates";
            this.TopMost = true;
            this.Shown += new EventHandler(this.UpdaterInfoWindow_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
