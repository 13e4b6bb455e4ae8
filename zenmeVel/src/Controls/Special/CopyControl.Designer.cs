namespace zenmeVel.Controls.Special
{
    partial class CopyControl
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelMode = new System.Windows.Forms.TableLayoutPanel();
            this.transferButton = new VistaButton();
            this.updateButton = new VistaButton();
            this.appendButton = new VistaButton();
            this.updateExisitingButton = new VistaButton();
            this.copyButton = new VistaButton();
            this.exportButton = new VistaButton();
            this.demoPanel = new System.Windows.Forms.Panel();
            this.demoLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.serverDatabaseSelectionControlA = new ServerDatabaseSelectionControl();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.serverDatabaseSelectionControlB = new ServerDatabaseSelectionControl();
            this.additionalDestinationGroupBox = new System.Windows.Forms.GroupBox();
            this.additionalDestinationComboBox = new Elegant.Ui.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.addAdditionalButton = new System.Windows.Forms.Button();
            this.downBtn = new System.Windows.Forms.Button();
            this.mappingGridView = new System.Windows.Forms.DataGridView();
            this.upBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mappingContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectnoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.invertSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.selectonlyThisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllexceptThisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mappingToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.deleteAllBtn = new Elegant.Ui.Button();
            this.autoMapBtn = new Elegant.Ui.Button();
            this.oneOnOneMapBtn = new Elegant.Ui.Button();
            this.modePanel = new System.Windows.Forms.Panel();
            this.connectionPanel = new System.Windows.Forms.Panel();
            this.mappingPanel = new System.Windows.Forms.Panel();
            this.advancedButton = new Elegant.Ui.Button();
            this.nextButton = new Elegant.Ui.Button();
            this.backBtn = new Elegant.Ui.Button();
            this.copyStatusReportControl = new CopyStatusReportControl();
            this.copyConnectionDisplay = new CopyConnectionDisplay();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewLinkColumn1 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dataGridViewImageColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewImageColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewImageColumn4 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewLinkColumn2 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dataGridViewLinkColumn3 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExportColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FilterColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.SourceIconColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.SourceColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this.ArrowColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.DestinationIconColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.DestinationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FieldMappingColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this.UnmapColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this.panelMode.SuspendLayout();
            this.demoPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.additionalDestinationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingGridView)).BeginInit();
            this.mappingContextMenu.SuspendLayout();
            this.modePanel.SuspendLayout();
            this.connectionPanel.SuspendLayout();
            this.mappingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMode
            // 
            resources.ApplyResources(this.panelMode, "panelMode");
            this.panelMode.Controls.Add(this.transferButton, 0, 0);
            this.panelMode.Controls.Add(this.updateButton, 1, 0);
            this.panelMode.Controls.Add(this.appendButton, 0, 2);
            this.panelMode.Controls.Add(this.updateExisitingButton, 1, 1);
            this.panelMode.Controls.Add(this.copyButton, 0, 1);
            this.panelMode.Controls.Add(this.exportButton, 1, 2);
            this.panelMode.Controls.Add(this.demoPanel, 0, 3);
            this.panelMode.Name = "panelMode";
            // 
            // transferButton
            // 
            this.transferButton.Caption = "Transfer";
            resources.ApplyResources(this.transferButton, "transferButton");
            this.transferButton.MinimumSize = new System.Drawing.Size(261, 61);
            this.transferButton.Name = "transferButton";
            this.transferButton.Note = "Insert all source records";
            this.transferButton.OnButtonClicked += new System.EventHandler(this.transferButton_Click);
            // 
            // updateButton
            // 
            this.updateButton.Caption = "&Update";
            resources.ApplyResources(this.updateButton, "updateButton");
            this.updateButton.MinimumSize = new System.Drawing.Size(261, 61);
            this.updateButton.Name = "updateButton";
            this.updateButton.Note = "Update destination data and insert not existing records";
            this.updateButton.OnButtonClicked += new System.EventHandler(this.updateButton_Click);
            // 
            // appendButton
            // 
            this.appendButton.Caption = "Append";
            resources.ApplyResources(this.appendButton, "appendButton");
            this.appendButton.MinimumSize = new System.Drawing.Size(261, 61);
            this.appendButton.Name = "appendButton";
            this.appendButton.Note = "Insert only not existing records";
            this.appendButton.OnButtonClicked += new System.EventHandler(this.appendButton_Click);
            // 
            // updateExisitingButton
            // 
            this.updateExisitingButton.Caption = "Update existing";
            resources.ApplyResources(this.updateExisitingButton, "updateExisitingButton");
            this.updateExisitingButton.MinimumSize = new System.Drawing.Size(261, 61);
            this.updateExisitingButton.Name = "updateExisitingButton";
            this.updateExisitingButton.Note = "Update only existing destination records";
            this.updateExisitingButton.OnButtonClicked += new System.EventHandler(this.updateExisitingButton_Click);
            // 
            // copyButton
            // 
            this.copyButton.Caption = "Delete && Copy";
            resources.ApplyResources(this.copyButton, "copyButton");
            this.copyButton.MinimumSize = new System.Drawing.Size(261, 61);
            this.copyButton.Name = "copyButton";
            this.copyButton.Note = "Delete destination data and insert all source records";
            this.copyButton.OnButtonClicked += new System.EventHandler(this.copyButton_Click);
            // 
            // exportButton
            // 
            this.exportButton.Caption = "&Export";
            resources.ApplyResources(this.exportButton, "exportButton");
            this.exportButton.MinimumSize = new System.Drawing.Size(261, 61);
            this.exportButton.Name = "exportButton";
            this.exportButton.Note = "Export entire table";
            this.exportButton.OnButtonClicked += new System.EventHandler(this.exportButton_OnButtonClicked);
            // 
            // demoPanel
            // 
            this.demoPanel.BackColor = System.Drawing.Color.Gold;
            this.demoPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMode.SetColumnSpan(this.demoPanel, 2);
            this.demoPanel.Controls.Add(this.demoLabel);
            resources.ApplyResources(this.demoPanel, "demoPanel");
            this.demoPanel.Name = "demoPanel";
            // 
            // demoLabel
            // 
            resources.ApplyResources(this.demoLabel, "demoLabel");
            this.demoLabel.Name = "demoLabel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.serverDatabaseSelectionControlA);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // serverDatabaseSelectionControlA
            // 
            resources.ApplyResources(this.serverDatabaseSelectionControlA, "serverDatabaseSelectionControlA");
            this.serverDatabaseSelectionControlA.BackColor = System.Drawing.Color.Transparent;
            this.serverDatabaseSelectionControlA.CurrentCopyMode = null;
            this.serverDatabaseSelectionControlA.Name = "serverDatabaseSelectionControlA";
            this.serverDatabaseSelectionControlA.StartNumber = 1;
            this.serverDatabaseSelectionControlA.Load += new System.EventHandler(this.serverDatabaseSelectionControlA_Load);
            this.serverDatabaseSelectionControlA.ConnectionChanged += new ServerDatabaseSelectionControl.ConnectionChangedHandler(this.serverDatabaseSelectionControlA_ConnectionChanged);
            this.serverDatabaseSelectionControlA.LastNumberChanged += new System.EventHandler(this.serverDatabaseSelectionControlA_LastNumberChanged);
            this.serverDatabaseSelectionControlA.SetErrorText += new ServerDatabaseSelectionControl.SetErrorTextHandler(this.serverDatabaseSelectionControlA_SetErrorText);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.serverDatabaseSelectionControlB);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // serverDatabaseSelectionControlB
            // 
            this.serverDatabaseSelectionControlB.BackColor = System.Drawing.Color.Transparent;
            this.serverDatabaseSelectionControlB.CurrentCopyMode = null;
            resources.ApplyResources(this.serverDatabaseSelectionControlB, "serverDatabaseSelectionControlB");
            this.serverDatabaseSelectionControlB.Name = "serverDatabaseSelectionControlB";
            this.serverDatabaseSelectionControlB.StartNumber = 2;
            this.serverDatabaseSelectionControlB.ConnectionChanged += new ServerDatabaseSelectionControl.ConnectionChangedHandler(this.serverDatabaseSelectionControlB_ConnectionChanged);
            this.serverDatabaseSelectionControlB.SetErrorText += new ServerDatabaseSelectionControl.SetErrorTextHandler(this.serverDatabaseSelectionControlB_SetErrorText);
            // 
            // additionalDestinationGroupBox
            // 
            resources.ApplyResources(this.additionalDestinationGroupBox, "additionalDestinationGroupBox");
            this.additionalDestinationGroupBox.Controls.Add(this.additionalDestinationComboBox);
            this.additionalDestinationGroupBox.Controls.Add(this.label2);
            this.additionalDestinationGroupBox.Controls.Add(this.addAdditionalButton);
            this.additionalDestinationGroupBox.Name = "additionalDestinationGroupBox";
            this.additionalDestinationGroupBox.TabStop = false;
            // 
            // additionalDestinationComboBox
            // 
            this.additionalDestinationComboBox.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.additionalDestinationComboBox.DropDownHeight = 106;
            this.additionalDestinationComboBox.DroppedDown = false;
            this.additionalDestinationComboBox.FormatInfo = null;
            this.additionalDestinationComboBox.FormatString = "";
            this.additionalDestinationComboBox.FormattingEnabled = false;
            this.additionalDestinationComboBox.Id = "36087f0d-a7a9-464c-a542-ead2e51e96a4";
            resources.ApplyResources(this.additionalDestinationComboBox, "additionalDestinationComboBox");
            this.additionalDestinationComboBox.Name = "additionalDestinationComboBox";
            this.additionalDestinationComboBox.Sorted = false;
            this.additionalDestinationComboBox.TextEditorWidth = 176;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // addAdditionalButton
            // 
            resources.ApplyResources(this.addAdditionalButton, "addAdditionalButton");
            this.addAdditionalButton.Image = Properties.Resources.add;
            this.addAdditionalButton.Name = "addAdditionalButton";
            this.mappingToolTip.SetToolTip(this.addAdditionalButton, resources.GetString("addAdditionalButton.ToolTip"));
            this.addAdditionalButton.UseVisualStyleBackColor = true;
            this.addAdditionalButton.Click += new System.EventHandler(this.addAdditionalButton_Click);
            // 
            // downBtn
            // 
            resources.ApplyResources(this.downBtn, "downBtn");
            this.downBtn.Name = "downBtn";
            this.downBtn.UseVisualStyleBackColor = true;
            this.downBtn.Click += new System.EventHandler(this.downBtn_Click);
            // 
            // mappingGridView
            // 
            this.mappingGridView.AllowUserToAddRows = false;
            this.mappingGridView.AllowUserToDeleteRows = false;
            this.mappingGridView.AllowUserToResizeColumns = false;
            this.mappingGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.mappingGridView, "mappingGridView");
            this.mappingGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mappingGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mappingGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ExportColumn,
            this.FilterColumn,
            this.SourceIconColumn,
            this.SourceColumn,
            this.ArrowColumn,
            this.DestinationIconColumn,
            this.DestinationColumn,
            this.FieldMappingColumn,
            this.UnmapColumn});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.mappingGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.mappingGridView.MultiSelect = false;
            this.mappingGridView.Name = "mappingGridView";
            this.mappingGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mappingGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.mappingGridView_CellValueChanged);
            this.mappingGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.mappingGridView_CellMouseClick);
            this.mappingGridView.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.mappingGridView_CellMouseLeave);
            this.mappingGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.mappingGridView_CellMouseEnter);
            this.mappingGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.mappingGridView_CurrentCellDirtyStateChanged);
            this.mappingGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.mappingGridView_CellContentClick);
            // 
            // upBtn
            // 
            resources.ApplyResources(this.upBtn, "upBtn");
            this.upBtn.Name = "upBtn";
            this.upBtn.UseVisualStyleBackColor = true;
            this.upBtn.Click += new System.EventHandler(this.upBtn_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // mappingContextMenu
            // 
            this.mappingContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.selectnoneToolStripMenuItem,
            this.toolStripMenuItem2,
            this.invertSelectionToolStripMenuItem,
            this.toolStripMenuItem3,
            this.selectonlyThisToolStripMenuItem,
            this.selectAllexceptThisToolStripMenuItem});
            this.mappingContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.mappingContextMenu, "mappingContextMenu");
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // selectnoneToolStripMenuItem
            // 
            this.selectnoneToolStripMenuItem.Name = "selectnoneToolStripMenuItem";
            resources.ApplyResources(this.selectnoneToolStripMenuItem, "selectnoneToolStripMenuItem");
            this.selectnoneToolStripMenuItem.Click += new System.EventHandler(this.selectnoneToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // invertSelectionToolStripMenuItem
            // 
            this.invertSelectionToolStripMenuItem.Name = "invertSelectionToolStripMenuItem";
            resources.ApplyResources(this.invertSelectionToolStripMenuItem, "invertSelectionToolStripMenuItem");
            this.invertSelectionToolStripMenuItem.Click += new System.EventHandler(this.invertSelectionToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // selectonlyThisToolStripMenuItem
            // 
            this.selectonlyThisToolStripMenuItem.Name = "selectonlyThisToolStripMenuItem";
            resources.ApplyResources(this.selectonlyThisToolStripMenuItem, "selectonlyThisToolStripMenuItem");
            this.selectonlyThisToolStripMenuItem.Click += new System.EventHandler(this.selectonlyThisToolStripMenuItem_Click);
            // 
            // selectAllexceptThisToolStripMenuItem
            // 
            this.selectAllexceptThisToolStripMenuItem.Name = "selectAllexceptThisToolStripMenuItem";
            resources.ApplyResources(this.selectAllexceptThisToolStripMenuItem, "selectAllexceptThisToolStripMenuItem");
            this.selectAllexceptThisToolStripMenuItem.Click += new System.EventHandler(this.selectAllexceptThisToolStripMenuItem_Click);
            // 
            // mappingToolTip
            // 
            this.mappingToolTip.Active = Properties.Settings.Default.ShowTooltips;
            this.mappingToolTip.IsBalloon = true;
            // 
            // deleteAllBtn
            // 
            resources.ApplyResources(this.deleteAllBtn, "deleteAllBtn");
            this.deleteAllBtn.Id = "ae27197a-8488-42a0-81fd-4c995e99b287";
            this.deleteAllBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.deleteAllBtn.Name = "deleteAllBtn";
            this.deleteAllBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.delete)});
            this.deleteAllBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.mappingToolTip.SetToolTip(this.deleteAllBtn, resources.GetString("deleteAllBtn.ToolTip"));
            this.deleteAllBtn.Click += new System.EventHandler(this.deleteAllBtn_Click);
            // 
            // autoMapBtn
            // 
            resources.ApplyResources(this.autoMapBtn, "autoMapBtn");
            this.autoMapBtn.Id = "7d10ba2e-d5fe-418a-8b79-122ba27748ae";
            this.autoMapBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.autoMapBtn.Name = "autoMapBtn";
            this.autoMapBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.Edit_UndoHS)});
            this.autoMapBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.mappingToolTip.SetToolTip(this.autoMapBtn, resources.GetString("autoMapBtn.ToolTip"));
            this.autoMapBtn.Click += new System.EventHandler(this.autoMapBtn_Click);
            // 
            // oneOnOneMapBtn
            // 
            resources.ApplyResources(this.oneOnOneMapBtn, "oneOnOneMapBtn");
            this.oneOnOneMapBtn.Id = "1b7c34e4-869e-43b5-8539-9b78c075eac4";
            this.oneOnOneMapBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.oneOnOneMapBtn.Name = "oneOnOneMapBtn";
            this.oneOnOneMapBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.ArrangeSideBySideHS)});
            this.oneOnOneMapBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.mappingToolTip.SetToolTip(this.oneOnOneMapBtn, resources.GetString("oneOnOneMapBtn.ToolTip"));
            this.oneOnOneMapBtn.Click += new System.EventHandler(this.oneOnOneMapBtn_Click);
            // 
            // modePanel
            // 
            resources.ApplyResources(this.modePanel, "modePanel");
            this.modePanel.Controls.Add(this.panelMode);
            this.modePanel.Name = "modePanel";
            // 
            // connectionPanel
            // 
            resources.ApplyResources(this.connectionPanel, "connectionPanel");
            this.connectionPanel.Controls.Add(this.label6);
            this.connectionPanel.Controls.Add(this.groupBox2);
            this.connectionPanel.Controls.Add(this.groupBox1);
            this.connectionPanel.Controls.Add(this.label7);
            this.connectionPanel.Name = "connectionPanel";
            // 
            // mappingPanel
            // 
            resources.ApplyResources(this.mappingPanel, "mappingPanel");
            this.mappingPanel.Controls.Add(this.oneOnOneMapBtn);
            this.mappingPanel.Controls.Add(this.autoMapBtn);
            this.mappingPanel.Controls.Add(this.deleteAllBtn);
            this.mappingPanel.Controls.Add(this.advancedButton);
            this.mappingPanel.Controls.Add(this.downBtn);
            this.mappingPanel.Controls.Add(this.additionalDestinationGroupBox);
            this.mappingPanel.Controls.Add(this.upBtn);
            this.mappingPanel.Controls.Add(this.label1);
            this.mappingPanel.Controls.Add(this.mappingGridView);
            this.mappingPanel.Name = "mappingPanel";
            // 
            // advancedButton
            // 
            resources.ApplyResources(this.advancedButton, "advancedButton");
            this.advancedButton.Id = "dcb81398-9d38-4c4c-aace-7e63ffe2963e";
            this.advancedButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.OptionsHS)});
            this.advancedButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Id = "99033836-292d-40f4-8bd6-fc5332793283";
            this.nextButton.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.nextButton.Name = "nextButton";
            this.nextButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.fwd)});
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // backBtn
            // 
            resources.ApplyResources(this.backBtn, "backBtn");
            this.backBtn.Id = "100cb07b-211f-4fab-9941-f95c884c61d9";
            this.backBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.backBtn.Name = "backBtn";
            this.backBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.bwd)});
            this.backBtn.Click += new System.EventHandler(this.backBtn_Click);
            // 
            // copyStatusReportControl
            // 
            resources.ApplyResources(this.copyStatusReportControl, "copyStatusReportControl");
            this.copyStatusReportControl.Name = "copyStatusReportControl";
            this.copyStatusReportControl.Load += new System.EventHandler(this.copyStatusReportControl_Load);
            this.copyStatusReportControl.ProcessCompleted += new System.EventHandler<CopyStatusReportControl.ProcessCompletedEventArgs>(this.copyStatusReportControl_ProcessCompleted);
            this.copyStatusReportControl.ProcessStarted += new System.EventHandler(this.copyStatusReportControl_ProcessStarted);
            // 
            // copyConnectionDisplay
            // 
            resources.ApplyResources(this.copyConnectionDisplay, "copyConnectionDisplay");
            this.copyConnectionDisplay.CurrentStatus = CopyConnectionDisplay.Status.CopyModeSelection;
            this.copyConnectionDisplay.Name = "copyConnectionDisplay";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewImageColumn1.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Image = Properties.Resources.empty16_16;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewLinkColumn1
            // 
            this.dataGridViewLinkColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewLinkColumn1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewLinkColumn1.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewLinkColumn1, "dataGridViewLinkColumn1");
            this.dataGridViewLinkColumn1.Name = "dataGridViewLinkColumn1";
            this.dataGridViewLinkColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn2
            // 
            this.dataGridViewImageColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewImageColumn2.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dataGridViewImageColumn2, "dataGridViewImageColumn2");
            this.dataGridViewImageColumn2.Image = Properties.Resources.empty16_16;
            this.dataGridViewImageColumn2.Name = "dataGridViewImageColumn2";
            this.dataGridViewImageColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn3
            // 
            this.dataGridViewImageColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewImageColumn3, "dataGridViewImageColumn3");
            this.dataGridViewImageColumn3.Image = Properties.Resources.empty16_16;
            this.dataGridViewImageColumn3.Name = "dataGridViewImageColumn3";
            this.dataGridViewImageColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn4
            // 
            this.dataGridViewImageColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewImageColumn4.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dataGridViewImageColumn4, "dataGridViewImageColumn4");
            this.dataGridViewImageColumn4.Image = Properties.Resources.empty16_16;
            this.dataGridViewImageColumn4.Name = "dataGridViewImageColumn4";
            this.dataGridViewImageColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewLinkColumn2
            // 
            this.dataGridViewLinkColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.dataGridViewLinkColumn2, "dataGridViewLinkColumn2");
            this.dataGridViewLinkColumn2.Name = "dataGridViewLinkColumn2";
            this.dataGridViewLinkColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewLinkColumn3
            // 
            this.dataGridViewLinkColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.dataGridViewLinkColumn3, "dataGridViewLinkColumn3");
            this.dataGridViewLinkColumn3.Name = "dataGridViewLinkColumn3";
            this.dataGridViewLinkColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // ExportColumn
            // 
            this.ExportColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ExportColumn, "ExportColumn");
            this.ExportColumn.Name = "ExportColumn";
            this.ExportColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // FilterColumn
            // 
            this.FilterColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.FilterColumn, "FilterColumn");
            this.FilterColumn.Image = Properties.Resources.empty16_16;
            this.FilterColumn.Name = "FilterColumn";
            this.FilterColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // SourceIconColumn
            // 
            this.SourceIconColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SourceIconColumn.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.SourceIconColumn, "SourceIconColumn");
            this.SourceIconColumn.Image = Properties.Resources.empty16_16;
            this.SourceIconColumn.Name = "SourceIconColumn";
            this.SourceIconColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // SourceColumn
            // 
            this.SourceColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.SourceColumn.DefaultCellStyle = dataGridViewCellStyle8;
            this.SourceColumn.FillWeight = 50F;
            resources.ApplyResources(this.SourceColumn, "SourceColumn");
            this.SourceColumn.Name = "SourceColumn";
            this.SourceColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.SourceColumn.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // ArrowColumn
            // 
            this.ArrowColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.ArrowColumn, "ArrowColumn");
            this.ArrowColumn.Image = Properties.Resources.empty16_16;
            this.ArrowColumn.Name = "ArrowColumn";
            this.ArrowColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // DestinationIconColumn
            // 
            this.DestinationIconColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.DestinationIconColumn.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.DestinationIconColumn, "DestinationIconColumn");
            this.DestinationIconColumn.Image = Properties.Resources.empty16_16;
            this.DestinationIconColumn.Name = "DestinationIconColumn";
            this.DestinationIconColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // DestinationColumn
            // 
            this.DestinationColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DestinationColumn.FillWeight = 50F;
            resources.ApplyResources(this.DestinationColumn, "DestinationColumn");
            this.DestinationColumn.Name = "DestinationColumn";
            this.DestinationColumn.ReadOnly = true;
            this.DestinationColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.DestinationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FieldMappingColumn
            // 
            this.FieldMappingColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.FieldMappingColumn, "FieldMappingColumn");
            this.FieldMappingColumn.Name = "FieldMappingColumn";
            this.FieldMappingColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.FieldMappingColumn.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // UnmapColumn
            // 
            this.UnmapColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.UnmapColumn, "UnmapColumn");
            this.UnmapColumn.Name = "UnmapColumn";
            this.UnmapColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.UnmapColumn.Text = "Unmap";
            this.UnmapColumn.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // CopyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.backBtn);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.modePanel);
            this.Controls.Add(this.connectionPanel);
            this.Controls.Add(this.mappingPanel);
            this.Controls.Add(this.copyStatusReportControl);
            this.Controls.Add(this.copyConnectionDisplay);
            this.Name = "CopyControl";
            this.Load += new System.EventHandler(this.CopyControl_Load);
            this.panelMode.ResumeLayout(false);
            this.demoPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.additionalDestinationGroupBox.ResumeLayout(false);
            this.additionalDestinationGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingGridView)).EndInit();
            this.mappingContextMenu.ResumeLayout(false);
            this.modePanel.ResumeLayout(false);
            this.connectionPanel.ResumeLayout(false);
            this.connectionPanel.PerformLayout();
            this.mappingPanel.ResumeLayout(false);
            this.mappingPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel panelMode;
        private VistaButton transferButton;
        private VistaButton updateButton;
        private VistaButton appendButton;
        private VistaButton updateExisitingButton;
        private VistaButton copyButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox2;
        private CopyStatusReportControl copyStatusReportControl;
        private CopyConnectionDisplay copyConnectionDisplay;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridView mappingGridView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button downBtn;
        private System.Windows.Forms.Button upBtn;
        private System.Windows.Forms.GroupBox additionalDestinationGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button addAdditionalButton;
        private VistaButton exportButton;
        private System.Windows.Forms.ToolTip mappingToolTip;
        private System.Windows.Forms.ContextMenuStrip mappingContextMenu;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectnoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem invertSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem selectonlyThisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllexceptThisToolStripMenuItem;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn2;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn3;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn4;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn2;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn3;
        private ServerDatabaseSelectionControl serverDatabaseSelectionControlA;
        private ServerDatabaseSelectionControl serverDatabaseSelectionControlB;
        private System.Windows.Forms.Panel demoPanel;
        private System.Windows.Forms.Label demoLabel;
        private System.Windows.Forms.Panel modePanel;
        private System.Windows.Forms.Panel connectionPanel;
        private System.Windows.Forms.Panel mappingPanel;
        private Elegant.Ui.Button nextButton;
        private Elegant.Ui.Button backBtn;
        private Elegant.Ui.Button advancedButton;
        private Elegant.Ui.Button deleteAllBtn;
        private Elegant.Ui.Button autoMapBtn;
        private Elegant.Ui.Button oneOnOneMapBtn;
        private Elegant.Ui.ComboBox additionalDestinationComboBox;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ExportColumn;
        private System.Windows.Forms.DataGridViewImageColumn FilterColumn;
        private System.Windows.Forms.DataGridViewImageColumn SourceIconColumn;
        private System.Windows.Forms.DataGridViewLinkColumn SourceColumn;
        private System.Windows.Forms.DataGridViewImageColumn ArrowColumn;
        private System.Windows.Forms.DataGridViewImageColumn DestinationIconColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DestinationColumn;
        private System.Windows.Forms.DataGridViewLinkColumn FieldMappingColumn;
        private System.Windows.Forms.DataGridViewLinkColumn UnmapColumn;
    }
}
