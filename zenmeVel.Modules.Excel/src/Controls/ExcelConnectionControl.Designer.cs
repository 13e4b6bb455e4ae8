namespace zenmeVel.Modules.Excel.Controls
{
    partial class ExcelConnectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox file;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.CheckBox fieldHeaderBox;
        private System.Windows.Forms.CheckBox interpretAsTextCheckBox;
        private System.Windows.Forms.ComboBox excelFormatComboBox;
        private System.Windows.Forms.Label label2;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcelConnectionControl));
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.excelFormatComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.interpretAsTextCheckBox = new System.Windows.Forms.CheckBox();
            this.fieldHeaderBox = new System.Windows.Forms.CheckBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.file = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.excelFormatComboBox);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.interpretAsTextCheckBox);
            this.tabPage1.Controls.Add(this.fieldHeaderBox);
            this.tabPage1.Controls.Add(this.browseButton);
            this.tabPage1.Controls.Add(this.file);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // excelFormatComboBox
            // 
            this.excelFormatComboBox.AccessibleDescription = null;
            this.excelFormatComboBox.AccessibleName = null;
            resources.ApplyResources(this.excelFormatComboBox, "excelFormatComboBox");
            this.excelFormatComboBox.BackgroundImage = null;
            this.excelFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.excelFormatComboBox.Font = null;
            this.excelFormatComboBox.FormattingEnabled = true;
            this.excelFormatComboBox.Items.AddRange(new object[] {
            resources.GetString("excelFormatComboBox.Items"),
            resources.GetString("excelFormatComboBox.Items1")});
            this.excelFormatComboBox.Name = "excelFormatComboBox";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // interpretAsTextCheckBox
            // 
            this.interpretAsTextCheckBox.AccessibleDescription = null;
            this.interpretAsTextCheckBox.AccessibleName = null;
            resources.ApplyResources(this.interpretAsTextCheckBox, "interpretAsTextCheckBox");
            this.interpretAsTextCheckBox.BackgroundImage = null;
            this.interpretAsTextCheckBox.Font = null;
            this.interpretAsTextCheckBox.Name = "interpretAsTextCheckBox";
            this.interpretAsTextCheckBox.UseVisualStyleBackColor = true;
            // 
            // fieldHeaderBox
            // 
            this.fieldHeaderBox.AccessibleDescription = null;
            this.fieldHeaderBox.AccessibleName = null;
            resources.ApplyResources(this.fieldHeaderBox, "fieldHeaderBox");
            this.fieldHeaderBox.BackgroundImage = null;
            this.fieldHeaderBox.Font = null;
            this.fieldHeaderBox.Name = "fieldHeaderBox";
            this.fieldHeaderBox.UseVisualStyleBackColor = true;
            // 
            // browseButton
            // 
            this.browseButton.AccessibleDescription = null;
            this.browseButton.AccessibleName = null;
            resources.ApplyResources(this.browseButton, "browseButton");
            this.browseButton.BackgroundImage = null;
            this.browseButton.Font = null;
            this.browseButton.Name = "browseButton";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // file
            // 
            this.file.AccessibleDescription = null;
            this.file.AccessibleName = null;
            resources.ApplyResources(this.file, "file");
            this.file.BackgroundImage = null;
            this.file.Font = null;
            this.file.Name = "file";
            this.file.ReadOnly = true;
            this.file.TextChanged += new System.EventHandler(this.file_TextChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // tabControl
            // 
            this.tabControl.AccessibleDescription = null;
            this.tabControl.AccessibleName = null;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.BackgroundImage = null;
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Font = null;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // ExcelConnectionControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tabControl);
            this.Font = null;
            this.Name = "ExcelConnectionControl";
            this.Load += new System.EventHandler(this.ConnectionControl_Load);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
