namespace zenmeVel.Modules.MySQL.Controls
{
    partial class MySQLConnectionControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MySQLConnectionControl));
            this.hostLabel = new System.Windows.Forms.Label();
            this.hostTextBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.userLabel = new System.Windows.Forms.Label();
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.passwordStateLabel = new System.Windows.Forms.Label();
            this.encryptPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.databaseLabel = new System.Windows.Forms.Label();
            this.databaseComboBox = new System.Windows.Forms.ComboBox();
            this.findDatabasesButton = new System.Windows.Forms.Button();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.compressionCheckBox = new System.Windows.Forms.CheckBox();
            this.encryptedCheckBox = new System.Windows.Forms.CheckBox();
            this.convertDateTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.timeoutComboBox = new System.Windows.Forms.ComboBox();
            this.optionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // hostLabel
            // 
            resources.ApplyResources(this.hostLabel, "hostLabel");
            this.hostLabel.Name = "hostLabel";
            // 
            // hostTextBox
            // 
            resources.ApplyResources(this.hostTextBox, "hostTextBox");
            this.hostTextBox.Name = "hostTextBox";
            this.hostTextBox.TextChanged += new System.EventHandler(this.endpoint_TextChanged);
            // 
            // portLabel
            // 
            resources.ApplyResources(this.portLabel, "portLabel");
            this.portLabel.Name = "portLabel";
            // 
            // portNumericUpDown
            // 
            resources.ApplyResources(this.portNumericUpDown, "portNumericUpDown");
            this.portNumericUpDown.Name = "portNumericUpDown";
            this.portNumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.portNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.portNumericUpDown.Value = new decimal(new int[] { 3306, 0, 0, 0 });
            // 
            // userLabel
            // 
            resources.ApplyResources(this.userLabel, "userLabel");
            this.userLabel.Name = "userLabel";
            // 
            // userTextBox
            // 
            resources.ApplyResources(this.userTextBox, "userTextBox");
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.TextChanged += new System.EventHandler(this.endpoint_TextChanged);
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // passwordTextBox
            // 
            resources.ApplyResources(this.passwordTextBox, "passwordTextBox");
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
            // 
            // passwordStateLabel
            // 
            resources.ApplyResources(this.passwordStateLabel, "passwordStateLabel");
            this.passwordStateLabel.Name = "passwordStateLabel";
            // 
            // encryptPasswordCheckBox
            // 
            resources.ApplyResources(this.encryptPasswordCheckBox, "encryptPasswordCheckBox");
            this.encryptPasswordCheckBox.Name = "encryptPasswordCheckBox";
            // 
            // databaseLabel
            // 
            resources.ApplyResources(this.databaseLabel, "databaseLabel");
            this.databaseLabel.Name = "databaseLabel";
            // 
            // databaseComboBox
            // 
            resources.ApplyResources(this.databaseComboBox, "databaseComboBox");
            this.databaseComboBox.Name = "databaseComboBox";
            this.databaseComboBox.TextChanged += new System.EventHandler(this.endpoint_TextChanged);
            // 
            // findDatabasesButton
            // 
            resources.ApplyResources(this.findDatabasesButton, "findDatabasesButton");
            this.findDatabasesButton.Name = "findDatabasesButton";
            this.findDatabasesButton.UseVisualStyleBackColor = true;
            this.findDatabasesButton.Click += new System.EventHandler(this.findDatabasesButton_Click);
            // 
            // optionsGroupBox
            // 
            resources.ApplyResources(this.optionsGroupBox, "optionsGroupBox");
            this.optionsGroupBox.Controls.Add(this.compressionCheckBox);
            this.optionsGroupBox.Controls.Add(this.encryptedCheckBox);
            this.optionsGroupBox.Controls.Add(this.convertDateTimeCheckBox);
            this.optionsGroupBox.Controls.Add(this.timeoutLabel);
            this.optionsGroupBox.Controls.Add(this.timeoutComboBox);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.TabStop = false;
            // 
            // compressionCheckBox
            // 
            resources.ApplyResources(this.compressionCheckBox, "compressionCheckBox");
            this.compressionCheckBox.Name = "compressionCheckBox";
            // 
            // encryptedCheckBox
            // 
            resources.ApplyResources(this.encryptedCheckBox, "encryptedCheckBox");
            this.encryptedCheckBox.Name = "encryptedCheckBox";
            // 
            // convertDateTimeCheckBox
            // 
            resources.ApplyResources(this.convertDateTimeCheckBox, "convertDateTimeCheckBox");
            this.convertDateTimeCheckBox.Name = "convertDateTimeCheckBox";
            // 
            // timeoutLabel
            // 
            resources.ApplyResources(this.timeoutLabel, "timeoutLabel");
            this.timeoutLabel.Name = "timeoutLabel";
            // 
            // timeoutComboBox
            // 
            resources.ApplyResources(this.timeoutComboBox, "timeoutComboBox");
            this.timeoutComboBox.Name = "timeoutComboBox";
            this.timeoutComboBox.Items.AddRange(new object[] {
            "5",
            "10",
            "30",
            "60",
            "120"});
            // 
            // MySQLConnectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.hostLabel);
            this.Controls.Add(this.hostTextBox);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.portNumericUpDown);
            this.Controls.Add(this.userLabel);
            this.Controls.Add(this.userTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.passwordStateLabel);
            this.Controls.Add(this.encryptPasswordCheckBox);
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.databaseComboBox);
            this.Controls.Add(this.findDatabasesButton);
            this.Controls.Add(this.optionsGroupBox);
            this.Name = "MySQLConnectionControl";
            this.Load += new System.EventHandler(this.ConnectionControl_Load);
            this.optionsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.TextBox hostTextBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.NumericUpDown portNumericUpDown;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.TextBox userTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label passwordStateLabel;
        private System.Windows.Forms.CheckBox encryptPasswordCheckBox;
        private System.Windows.Forms.Label databaseLabel;
        private System.Windows.Forms.ComboBox databaseComboBox;
        private System.Windows.Forms.Button findDatabasesButton;
        private System.Windows.Forms.GroupBox optionsGroupBox;
        private System.Windows.Forms.CheckBox compressionCheckBox;
        private System.Windows.Forms.CheckBox encryptedCheckBox;
        private System.Windows.Forms.CheckBox convertDateTimeCheckBox;
        private System.Windows.Forms.Label timeoutLabel;
        private System.Windows.Forms.ComboBox timeoutComboBox;
    }
}
