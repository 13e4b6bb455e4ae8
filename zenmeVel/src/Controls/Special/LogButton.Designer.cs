namespace zenmeVel.Controls.Special
{
    partial class LogButton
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
            this.components = new System.ComponentModel.Container();
            this.button = new System.Windows.Forms.Button();
            this.logExportMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveAsXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.reportToDevelopersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logExportMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // button
            // 
            this.button.Image = global::zenmeVel.Properties.Resources.book_reportHS;
            this.button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button.Location = new System.Drawing.Point(0, 0);
            this.button.Margin = new System.Windows.Forms.Padding(0);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(75, 23);
            this.button.TabIndex = 8;
            this.button.Text = "&Log";
            this.button.Click += new System.EventHandler(this.button_Click);
            // 
            // logExportMenu
            // 
            this.logExportMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsXMLToolStripMenuItem,
            this.saveAsHTMLToolStripMenuItem,
            this.toolStripMenuItem1,
            this.reportToDevelopersToolStripMenuItem});
            this.logExportMenu.Name = "logExportMenu";
            this.logExportMenu.Size = new System.Drawing.Size(269, 76);
            // 
            // saveAsXMLToolStripMenuItem
            // 
            this.saveAsXMLToolStripMenuItem.Name = "saveAsXMLToolStripMenuItem";
            this.saveAsXMLToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.saveAsXMLToolStripMenuItem.Text = "Save as &XML...";
            this.saveAsXMLToolStripMenuItem.Click += new System.EventHandler(this.saveAsXMLToolStripMenuItem_Click);
            // 
            // saveAsHTMLToolStripMenuItem
            // 
            this.saveAsHTMLToolStripMenuItem.Name = "saveAsHTMLToolStripMenuItem";
            this.saveAsHTMLToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.saveAsHTMLToolStripMenuItem.Text = "Save as &HTML...";
            this.saveAsHTMLToolStripMenuItem.Click += new System.EventHandler(this.saveAsHTMLToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(265, 6);
            // 
            // reportToDevelopersToolStripMenuItem
            // 
            this.reportToDevelopersToolStripMenuItem.Name = "reportToDevelopersToolStripMenuItem";
            this.reportToDevelopersToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.reportToDevelopersToolStripMenuItem.Text = "&Report a problem to the developers...";
            this.reportToDevelopersToolStripMenuItem.Click += new System.EventHandler(this.reportToDevelopersToolStripMenuItem_Click);
            // 
            // LogButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button);
            this.Name = "LogButton";
            this.Size = new System.Drawing.Size(75, 23);
            this.logExportMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button button;
        private System.Windows.Forms.ContextMenuStrip logExportMenu;
        private System.Windows.Forms.ToolStripMenuItem saveAsXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsHTMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem reportToDevelopersToolStripMenuItem;
    }
}
