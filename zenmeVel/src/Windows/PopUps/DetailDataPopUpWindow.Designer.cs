namespace zenmeVel.Windows.PopUps
{
    partial class DetailDataPopUpWindow
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailDataPopUpWindow));
            this.fieldDetailsTabControl = new System.Windows.Forms.TabControl();
            this.textTabPage = new System.Windows.Forms.TabPage();
            this.fieldDetailsTextBox = new System.Windows.Forms.TextBox();
            this.fieldDetailsTextToolStrip = new System.Windows.Forms.ToolStrip();
            this.openTextButton = new System.Windows.Forms.ToolStripButton();
            this.saveTextButton = new System.Windows.Forms.ToolStripButton();
            this.imageTabPage = new System.Windows.Forms.TabPage();
            this.fieldDetailsPictureBox = new System.Windows.Forms.PictureBox();
            this.fieldDetailsImageToolStrip = new System.Windows.Forms.ToolStrip();
            this.openImageButton = new System.Windows.Forms.ToolStripButton();
            this.saveImageButton = new System.Windows.Forms.ToolStripButton();
            this.htmlTabPage = new System.Windows.Forms.TabPage();
            this.fieldDetailsWebBrowser = new System.Windows.Forms.WebBrowser();
            this.fieldDetailsTabControl.SuspendLayout();
            this.textTabPage.SuspendLayout();
            this.fieldDetailsTextToolStrip.SuspendLayout();
            this.imageTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldDetailsPictureBox)).BeginInit();
            this.fieldDetailsImageToolStrip.SuspendLayout();
            this.htmlTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // fieldDetailsTabControl
            // 
            this.fieldDetailsTabControl.AccessibleDescription = null;
            this.fieldDetailsTabControl.AccessibleName = null;
            resources.ApplyResources(this.fieldDetailsTabControl, "fieldDetailsTabControl");
            this.fieldDetailsTabControl.BackgroundImage = null;
            this.fieldDetailsTabControl.Controls.Add(this.textTabPage);
            this.fieldDetailsTabControl.Controls.Add(this.imageTabPage);
            this.fieldDetailsTabControl.Controls.Add(this.htmlTabPage);
            this.fieldDetailsTabControl.Font = null;
            this.fieldDetailsTabControl.Multiline = true;
            this.fieldDetailsTabControl.Name = "fieldDetailsTabControl";
            this.fieldDetailsTabControl.SelectedIndex = 0;
            // 
            // textTabPage
            // 
            this.textTabPage.AccessibleDescription = null;
            this.textTabPage.AccessibleName = null;
            resources.ApplyResources(this.textTabPage, "textTabPage");
            this.textTabPage.BackgroundImage = null;
            this.textTabPage.Controls.Add(this.fieldDetailsTextBox);
            this.textTabPage.Controls.Add(this.fieldDetailsTextToolStrip);
            this.textTabPage.Font = null;
            this.textTabPage.Name = "textTabPage";
            this.textTabPage.UseVisualStyleBackColor = true;
            // 
            // fieldDetailsTextBox
            // 
            this.fieldDetailsTextBox.AcceptsReturn = true;
            this.fieldDetailsTextBox.AccessibleDescription = null;
            this.fieldDetailsTextBox.AccessibleName = null;
            resources.ApplyResources(this.fieldDetailsTextBox, "fieldDetailsTextBox");
            this.fieldDetailsTextBox.BackgroundImage = null;
            this.fieldDetailsTextBox.Font = null;
            this.fieldDetailsTextBox.Name = "fieldDetailsTextBox";
            this.fieldDetailsTextBox.TextChanged += new System.EventHandler(this.fieldDetailsTextBox_TextChanged);
            // 
            // fieldDetailsTextToolStrip
            // 
            this.fieldDetailsTextToolStrip.AccessibleDescription = null;
            this.fieldDetailsTextToolStrip.AccessibleName = null;
            resources.ApplyResources(this.fieldDetailsTextToolStrip, "fieldDetailsTextToolStrip");
            this.fieldDetailsTextToolStrip.BackgroundImage = null;
            this.fieldDetailsTextToolStrip.Font = null;
            this.fieldDetailsTextToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.fieldDetailsTextToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openTextButton,
            this.saveTextButton});
            this.fieldDetailsTextToolStrip.Name = "fieldDetailsTextToolStrip";
            this.fieldDetailsTextToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // openTextButton
            // 
            this.openTextButton.AccessibleDescription = null;
            this.openTextButton.AccessibleName = null;
            resources.ApplyResources(this.openTextButton, "openTextButton");
            this.openTextButton.BackgroundImage = null;
            this.openTextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openTextButton.Image = global::zenmeVel.Properties.Resources.open;
            this.openTextButton.Name = "openTextButton";
            this.openTextButton.Click += new System.EventHandler(this.openTextButton_Click);
            // 
            // saveTextButton
            // 
            this.saveTextButton.AccessibleDescription = null;
            this.saveTextButton.AccessibleName = null;
            resources.ApplyResources(this.saveTextButton, "saveTextButton");
            this.saveTextButton.BackgroundImage = null;
            this.saveTextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveTextButton.Image = global::zenmeVel.Properties.Resources.save;
            this.saveTextButton.Name = "saveTextButton";
            this.saveTextButton.Click += new System.EventHandler(this.saveTextButton_Click);
            // 
            // imageTabPage
            // 
            this.imageTabPage.AccessibleDescription = null;
            this.imageTabPage.AccessibleName = null;
            resources.ApplyResources(this.imageTabPage, "imageTabPage");
            this.imageTabPage.BackgroundImage = null;
            this.imageTabPage.Controls.Add(this.fieldDetailsPictureBox);
            this.imageTabPage.Controls.Add(this.fieldDetailsImageToolStrip);
            this.imageTabPage.Font = null;
            this.imageTabPage.Name = "imageTabPage";
            this.imageTabPage.UseVisualStyleBackColor = true;
            // 
            // fieldDetailsPictureBox
            // 
            this.fieldDetailsPictureBox.AccessibleDescription = null;
            this.fieldDetailsPictureBox.AccessibleName = null;
            resources.ApplyResources(this.fieldDetailsPictureBox, "fieldDetailsPictureBox");
            this.fieldDetailsPictureBox.BackgroundImage = null;
            this.fieldDetailsPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fieldDetailsPictureBox.Font = null;
            this.fieldDetailsPictureBox.ImageLocation = null;
            this.fieldDetailsPictureBox.Name = "fieldDetailsPictureBox";
            this.fieldDetailsPictureBox.TabStop = false;
            // 
            // fieldDetailsImageToolStrip
            // 
            this.fieldDetailsImageToolStrip.AccessibleDescription = null;
            this.fieldDetailsImageToolStrip.AccessibleName = null;
            resources.ApplyResources(this.fieldDetailsImageToolStrip, "fieldDetailsImageToolStrip");
            this.fieldDetailsImageToolStrip.BackgroundImage = null;
            this.fieldDetailsImageToolStrip.Font = null;
            this.fieldDetailsImageToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.fieldDetailsImageToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openImageButton,
            this.saveImageButton});
            this.fieldDetailsImageToolStrip.Name = "fieldDetailsImageToolStrip";
            this.fieldDetailsImageToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // openImageButton
            // 
            this.openImageButton.AccessibleDescription = null;
            this.openImageButton.AccessibleName = null;
            resources.ApplyResources(this.openImageButton, "openImageButton");
            this.openImageButton.BackgroundImage = null;
            this.openImageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openImageButton.Image = global::zenmeVel.Properties.Resources.open;
            this.openImageButton.Name = "openImageButton";
            this.openImageButton.Click += new System.EventHandler(this.openImageButton_Click);
            // 
            // saveImageButton
            // 
            this.saveImageButton.AccessibleDescription = null;
            this.saveImageButton.AccessibleName = null;
            resources.ApplyResources(this.saveImageButton, "saveImageButton");
            this.saveImageButton.BackgroundImage = null;
            this.saveImageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveImageButton.Image = global::zenmeVel.Properties.Resources.save;
            this.saveImageButton.Name = "saveImageButton";
            this.saveImageButton.Click += new System.EventHandler(this.saveImageButton_Click);
            // 
            // htmlTabPage
            // 
            this.htmlTabPage.AccessibleDescription = null;
            this.htmlTabPage.AccessibleName = null;
            resources.ApplyResources(this.htmlTabPage, "htmlTabPage");
            this.htmlTabPage.BackgroundImage = null;
            this.htmlTabPage.Controls.Add(this.fieldDetailsWebBrowser);
            this.htmlTabPage.Font = null;
            this.htmlTabPage.Name = "htmlTabPage";
            this.htmlTabPage.UseVisualStyleBackColor = true;
            // 
            // fieldDetailsWebBrowser
            // 
            this.fieldDetailsWebBrowser.AccessibleDescription = null;
            this.fieldDetailsWebBrowser.AccessibleName = null;
            this.fieldDetailsWebBrowser.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.fieldDetailsWebBrowser, "fieldDetailsWebBrowser");
            this.fieldDetailsWebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.fieldDetailsWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.fieldDetailsWebBrowser.Name = "fieldDetailsWebBrowser";
            this.fieldDetailsWebBrowser.ScriptErrorsSuppressed = true;
            // 
            // DetailDataPopUpWindow
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.fieldDetailsTabControl);
            this.Font = null;
            this.Icon = null;
            this.Name = "DetailDataPopUpWindow";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.DetailDataPopUpWindow_Deactivate);
            this.Load += new System.EventHandler(this.DetailDataPopUpWindow_Load);
            this.fieldDetailsTabControl.ResumeLayout(false);
            this.textTabPage.ResumeLayout(false);
            this.textTabPage.PerformLayout();
            this.fieldDetailsTextToolStrip.ResumeLayout(false);
            this.fieldDetailsTextToolStrip.PerformLayout();
            this.imageTabPage.ResumeLayout(false);
            this.imageTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldDetailsPictureBox)).EndInit();
            this.fieldDetailsImageToolStrip.ResumeLayout(false);
            this.fieldDetailsImageToolStrip.PerformLayout();
            this.htmlTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl fieldDetailsTabControl;
        private System.Windows.Forms.TabPage textTabPage;
        private System.Windows.Forms.TextBox fieldDetailsTextBox;
        private System.Windows.Forms.ToolStrip fieldDetailsTextToolStrip;
        private System.Windows.Forms.ToolStripButton openTextButton;
        private System.Windows.Forms.ToolStripButton saveTextButton;
        private System.Windows.Forms.TabPage imageTabPage;
        private System.Windows.Forms.PictureBox fieldDetailsPictureBox;
        private System.Windows.Forms.ToolStrip fieldDetailsImageToolStrip;
        private System.Windows.Forms.ToolStripButton openImageButton;
        private System.Windows.Forms.ToolStripButton saveImageButton;
        private System.Windows.Forms.TabPage htmlTabPage;
        private System.Windows.Forms.WebBrowser fieldDetailsWebBrowser;
    }
}
