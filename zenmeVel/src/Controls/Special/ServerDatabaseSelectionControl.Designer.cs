namespace zenmeVel.Controls.Special
{
    partial class ServerDatabaseSelectionControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerDatabaseSelectionControl));
            this.databaseLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.actualDatabaseLabel = new System.Windows.Forms.Label();
            this.dbLabel = new System.Windows.Forms.Label();
            this.number1 = new System.Windows.Forms.Label();
            this.number2 = new System.Windows.Forms.Label();
            this.actualServerLabel = new zenmeVel.Controls.IconLinkLabel();
            this.databaseDropDownControl = new zenmeVel.Controls.Special.DatabaseDropDownControl();
            this.bookmarkDropDownControl = new zenmeVel.Controls.Special.BookmarkDropDownControl();
            this.setDestLink = new zenmeVel.Controls.IconLinkLabel();
            this.SuspendLayout();
            // 
            // databaseLabel
            // 
            this.databaseLabel.AccessibleDescription = null;
            this.databaseLabel.AccessibleName = null;
            resources.ApplyResources(this.databaseLabel, "databaseLabel");
            this.databaseLabel.Name = "databaseLabel";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // actualDatabaseLabel
            // 
            this.actualDatabaseLabel.AccessibleDescription = null;
            this.actualDatabaseLabel.AccessibleName = null;
            resources.ApplyResources(this.actualDatabaseLabel, "actualDatabaseLabel");
            this.actualDatabaseLabel.Font = null;
            this.actualDatabaseLabel.Name = "actualDatabaseLabel";
            // 
            // dbLabel
            // 
            this.dbLabel.AccessibleDescription = null;
            this.dbLabel.AccessibleName = null;
            resources.ApplyResources(this.dbLabel, "dbLabel");
            this.dbLabel.Name = "dbLabel";
            // 
            // number1
            // 
            this.number1.AccessibleDescription = null;
            this.number1.AccessibleName = null;
            resources.ApplyResources(this.number1, "number1");
            this.number1.Name = "number1";
            // 
            // number2
            // 
            this.number2.AccessibleDescription = null;
            this.number2.AccessibleName = null;
            resources.ApplyResources(this.number2, "number2");
            this.number2.Name = "number2";
            // 
            // actualServerLabel
            // 
            this.actualServerLabel.AccessibleDescription = null;
            this.actualServerLabel.AccessibleName = null;
            resources.ApplyResources(this.actualServerLabel, "actualServerLabel");
            this.actualServerLabel.Font = null;
            this.actualServerLabel.IconPadding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.actualServerLabel.Name = "actualServerLabel";
            this.actualServerLabel.TabStop = true;
            this.actualServerLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.actualServerLabel_LinkClicked);
            // 
            // databaseDropDownControl
            // 
            this.databaseDropDownControl.AccessibleDescription = null;
            this.databaseDropDownControl.AccessibleName = null;
            resources.ApplyResources(this.databaseDropDownControl, "databaseDropDownControl");
            this.databaseDropDownControl.BackgroundImage = null;
            this.databaseDropDownControl.Font = null;
            this.databaseDropDownControl.MinimumSize = new System.Drawing.Size(0, 21);
            this.databaseDropDownControl.Name = "databaseDropDownControl";
            this.databaseDropDownControl.TableParentSelected += new zenmeVel.Controls.Special.DatabaseDropDownControl.TableParentSelectedHandler(this.databaseDropDownControl_TableParentSelected);
            this.databaseDropDownControl.Validating += new System.ComponentModel.CancelEventHandler(this.databaseDropDownControl_Validating);
            // 
            // bookmarkDropDownControl
            // 
            this.bookmarkDropDownControl.AccessibleDescription = null;
            this.bookmarkDropDownControl.AccessibleName = null;
            resources.ApplyResources(this.bookmarkDropDownControl, "bookmarkDropDownControl");
            this.bookmarkDropDownControl.BackgroundImage = null;
            this.bookmarkDropDownControl.CurrentCopyMode = null;
            this.bookmarkDropDownControl.Font = null;
            this.bookmarkDropDownControl.MinimumSize = new System.Drawing.Size(0, 21);
            this.bookmarkDropDownControl.Name = "bookmarkDropDownControl";
            this.bookmarkDropDownControl.ServerSelected += new zenmeVel.Controls.Special.BookmarkDropDownControl.ServerSelectedHandler(this.bookmarkDropDownControl_ServerSelected);
            // 
            // setDestLink
            // 
            this.setDestLink.AccessibleDescription = null;
            this.setDestLink.AccessibleName = null;
            resources.ApplyResources(this.setDestLink, "setDestLink");
            this.setDestLink.Font = null;
            this.setDestLink.Icon = global::zenmeVel.Properties.Resources.add_bookmark;
            this.setDestLink.IconPadding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.setDestLink.Name = "setDestLink";
            this.setDestLink.TabStop = true;
            this.setDestLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.setDestLink_LinkClicked);
            this.setDestLink.Validating += new System.ComponentModel.CancelEventHandler(this.setDestLink_Validating);
            // 
            // ServerDatabaseSelectionControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.number2);
            this.Controls.Add(this.number1);
            this.Controls.Add(this.actualDatabaseLabel);
            this.Controls.Add(this.dbLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.actualServerLabel);
            this.Controls.Add(this.databaseDropDownControl);
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.bookmarkDropDownControl);
            this.Controls.Add(this.setDestLink);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "ServerDatabaseSelectionControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DatabaseDropDownControl databaseDropDownControl;        
        private System.Windows.Forms.Label databaseLabel;
        private BookmarkDropDownControl bookmarkDropDownControl;
        private IconLinkLabel setDestLink;
        private System.Windows.Forms.Label label1;
        private IconLinkLabel actualServerLabel;
        private System.Windows.Forms.Label label3;        
        private System.Windows.Forms.Label actualDatabaseLabel;
        private System.Windows.Forms.Label dbLabel;
        private System.Windows.Forms.Label number1;        
        private System.Windows.Forms.Label number2;
    }
}
