/*
 * Shows a fixed-size dialog with the state of the evaluation license, read from the shared
 * evaluation manager when the form loads. Before expiry it fills in the designer's day-count
 * template. After expiry it shows one of two resource messages, depending on whether fraud was
 * detected. The link label opens the vendor page in a browser.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using zenmeVel.ActivationClient.Manager;
using global::zenmeVel.CommonUtils.Utilities;

namespace zenmeVel.Windows
{
    public class EvaluationWindow : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        public EvaluationWindow()
        {
            InitializeComponent();
        }

        private void EvaluationWindow_Load(object sender, EventArgs e)
        {
            if (!EvaluationManager.GetEvaluationManager().Expired)
            {
                // The designer text is a composite format string, so DaysInUse 5 and MaxUsingDays
                // 30 give "You are on day 5 of your 30 day evaluation." A second fill would find
                // no placeholders left.
                this.evaluationBox.Text = String.Format(this.evaluationBox.Text, EvaluationManager.GetEvaluationManager().DaysInUse, EvaluationManager.MaxUsingDays);
            }
            else
                if (!EvaluationManager.GetEvaluationManager().FraudDetected)
                {
                    this.evaluationBox.Text = Properties.Resources.YourEvaluationLicenseHasExpired;
                }
                else
                {
                    this.evaluationBox.Text = Properties.Resources.EvaluationKeyCorrupted;
                }
        }

        private void zenmeVelLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserOpener.OpenURL("http://www.vendor.example");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvaluationWindow));
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.okButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.evaluationBox = new System.Windows.Forms.Label();
            this.zenmeVelLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = global::zenmeVel.Properties.Resources.zenmevel_about;
            this.logoPictureBox.Location = new System.Drawing.Point(12, 12);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(131, 259);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.logoPictureBox.TabIndex = 12;
            this.logoPictureBox.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.Location = new System.Drawing.Point(348, 249);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 22);
            this.okButton.TabIndex = 24;
            this.okButton.Text = "&OK";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(167, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(256, 114);
            this.label1.TabIndex = 25;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // evaluationBox
            // 
            this.evaluationBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.evaluationBox.Location = new System.Drawing.Point(167, 169);
            this.evaluationBox.Name = "evaluationBox";
            this.evaluationBox.Size = new System.Drawing.Size(256, 64);
            this.evaluationBox.TabIndex = 26;
            this.evaluationBox.Text = "You are on day {0} of your {1} day evaluation.";
            // 
            // zenmeVelLink
            // 
            this.zenmeVelLink.AutoSize = true;
            this.zenmeVelLink.Location = new System.Drawing.Point(167, 126);
            this.zenmeVelLink.Name = "zenmeVelLink";
            this.zenmeVelLink.Size = new System.Drawing.Size(123, 13);
            this.zenmeVelLink.TabIndex = 27;
            this.zenmeVelLink.TabStop = true;
            this.zenmeVelLink.Text = "http://www.vendor.example";
            this.zenmeVelLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.zenmeVelLink_LinkClicked);
            // 
            // EvaluationWindow
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(435, 283);
            this.Controls.Add(this.zenmeVelLink);
            this.Controls.Add(this.evaluationBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EvaluationWindow";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Thank you for evaluating zenmeVel Pro!";
            this.Load += new System.EventHandler(this.EvaluationWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private PictureBox logoPictureBox;
        private Button okButton;
        private Label label1;
        private Label evaluationBox;
        private LinkLabel zenmeVelLink;
    }
}
