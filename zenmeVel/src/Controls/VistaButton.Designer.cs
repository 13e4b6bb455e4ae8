namespace zenmeVel.Controls {
    partial class VistaButton {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VistaButton));
            this.oldPanel = new System.Windows.Forms.Panel();
            this.oldPictureBox = new System.Windows.Forms.PictureBox();
            this.oldLabel = new System.Windows.Forms.Label();
            this.oldButton = new System.Windows.Forms.Button();
            this.newPanel = new System.Windows.Forms.Panel();
            this.newButton = new CommandLink();
            this.oldPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oldPictureBox)).BeginInit();
            this.newPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // oldPanel
            // 
            resources.ApplyResources(this.oldPanel, "oldPanel");
            this.oldPanel.Controls.Add(this.oldPictureBox);
            this.oldPanel.Controls.Add(this.oldLabel);
            this.oldPanel.Controls.Add(this.oldButton);
            this.oldPanel.Name = "oldPanel";
            // 
            // oldPictureBox
            // 
            this.oldPictureBox.Image = global::zenmeVel.Properties.Resources.start;
            resources.ApplyResources(this.oldPictureBox, "oldPictureBox");
            this.oldPictureBox.Name = "oldPictureBox";
            this.oldPictureBox.TabStop = false;
            // 
            // oldLabel
            // 
            resources.ApplyResources(this.oldLabel, "oldLabel");
            this.oldLabel.Name = "oldLabel";
            // 
            // oldButton
            // 
            resources.ApplyResources(this.oldButton, "oldButton");
            this.oldButton.Name = "oldButton";
            this.oldButton.UseVisualStyleBackColor = true;
            this.oldButton.Click += new System.EventHandler(this.oldButton_Click);
            // 
            // newPanel
            // 
            this.newPanel.Controls.Add(this.newButton);
            resources.ApplyResources(this.newPanel, "newPanel");
            this.newPanel.Name = "newPanel";
            // 
            // newButton
            // 
            resources.ApplyResources(this.newButton, "newButton");
            this.newButton.Name = "newButton";
            this.newButton.Note = "";
            this.newButton.UseVisualStyleBackColor = true;
            this.newButton.Click += new System.EventHandler(this.newButton_Click);
            // 
            // VistaButton
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.newPanel);
            this.Controls.Add(this.oldPanel);
            this.MinimumSize = new System.Drawing.Size(261, 61);
            this.Name = "VistaButton";
            this.oldPanel.ResumeLayout(false);
            this.oldPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oldPictureBox)).EndInit();
            this.newPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel oldPanel;
        private System.Windows.Forms.Button oldButton;
        private System.Windows.Forms.Label oldLabel;
        private System.Windows.Forms.PictureBox oldPictureBox;
        private System.Windows.Forms.Panel newPanel;
        private CommandLink newButton;
    }
}
