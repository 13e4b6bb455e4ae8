namespace zenmeVel.Modules.SQLServer.Controls
{
    partial class SQLServerConnectionControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLServerConnectionControl));
            this.hostLabel = new System.Windows.Forms.Label();
            this.hostTextBox = new System.Windows.Forms.TextBox();
            this.authenticationLabel = new System.Windows.Forms.Label();
            this.windowsRadioButton = new System.Windows.Forms.RadioButton();
            this.sqlServerRadioButton = new System.Windows.Forms.RadioButton();
            this.userLabel = new System.Windows.Forms.Label();
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.databaseLabel = new System.Windows.Forms.Label();
            this.databaseComboBox = new System.Windows.Forms.ComboBox();
            this.findDatabasesButton = new System.Windows.Forms.Button();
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
            // authenticationLabel
            // 
            resources.ApplyResources(this.authenticationLabel, "authenticationLabel");
            this.authenticationLabel.Name = "authenticationLabel";
            // 
            // windowsRadioButton
            // 
            resources.ApplyResources(this.windowsRadioButton, "windowsRadioButton");
            this.windowsRadioButton.Name = "windowsRadioButton";
            this.windowsRadioButton.CheckedChanged += new System.EventHandler(this.authentication_CheckedChanged);
            // 
            // sqlServerRadioButton
            // 
            resources.ApplyResources(this.sqlServerRadioButton, "sqlServerRadioButton");
            this.sqlServerRadioButton.Name = "sqlServerRadioButton";
            this.sqlServerRadioButton.CheckedChanged += new System.EventHandler(this.authentication_CheckedChanged);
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
            // SQLServerConnectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.hostLabel);
            this.Controls.Add(this.hostTextBox);
            this.Controls.Add(this.authenticationLabel);
            this.Controls.Add(this.windowsRadioButton);
            this.Controls.Add(this.sqlServerRadioButton);
            this.Controls.Add(this.userLabel);
            this.Controls.Add(this.userTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.databaseComboBox);
            this.Controls.Add(this.findDatabasesButton);
            this.Name = "SQLServerConnectionControl";
            this.Load += new System.EventHandler(this.ConnectionControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.TextBox hostTextBox;
        private System.Windows.Forms.Label authenticationLabel;
        private System.Windows.Forms.RadioButton windowsRadioButton;
        private System.Windows.Forms.RadioButton sqlServerRadioButton;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.TextBox userTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label databaseLabel;
        private System.Windows.Forms.ComboBox databaseComboBox;
        private System.Windows.Forms.Button findDatabasesButton;
    }
}
