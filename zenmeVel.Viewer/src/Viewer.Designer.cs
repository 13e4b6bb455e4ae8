namespace zenmeVel.Viewer
{
    partial class Viewer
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.serverBrowserTreeView = new zenmeVel.Controls.Special.ServerBrowserTreeView();
            this.tableTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ribbon = new Elegant.Ui.Ribbon();
            this.applicationMenu = new Elegant.Ui.ApplicationMenu();
            this.createConnectionDropDown = new Elegant.Ui.DropDown();
            this.moduleApplicationMenuRightPanePopupMenu = new Elegant.Ui.ApplicationMenuRightPanePopupMenu();
            this.connectSeparator = new Elegant.Ui.Separator();
            this.openConnectionFileBtn = new Elegant.Ui.Button();
            this.saveAsDropDown = new Elegant.Ui.DropDown();
            this.applicationMenuRightPanePopupMenu2 = new Elegant.Ui.ApplicationMenuRightPanePopupMenu();
            this.saveAsSeparator = new Elegant.Ui.Separator();
            this.saveAsBookmarkBtn = new Elegant.Ui.Button();
            this.saveAsConnectionFileBtn = new Elegant.Ui.Button();
            this.bookmarksSeparator = new Elegant.Ui.Separator();
            this.homeRibbonTabPage = new Elegant.Ui.RibbonTabPage();
            this.clipboardRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.pasteBtn = new Elegant.Ui.Button();
            this.copyBtn = new Elegant.Ui.Button();
            this.selectAllBtn = new Elegant.Ui.Button();
            this.navigationRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.buttonGroup2 = new Elegant.Ui.ButtonGroup();
            this.firstBtn = new Elegant.Ui.Button();
            this.bwdBtn = new Elegant.Ui.Button();
            this.fwdBtn = new Elegant.Ui.Button();
            this.lastBtn = new Elegant.Ui.Button();
            this.limitBox = new Elegant.Ui.CheckBox();
            this.separator1 = new Elegant.Ui.Separator();
            this.positionBox = new Elegant.Ui.TextBox();
            this.recordsBox = new Elegant.Ui.TextBox();
            this.limitUpDown = new Elegant.Ui.NumericUpDown();
            this.reloadButton = new Elegant.Ui.Button();
            this.separator2 = new Elegant.Ui.Separator();
            this.saveChangesBtn = new Elegant.Ui.Button();
            this.quickExportRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.exportCellsBtn = new Elegant.Ui.Button();
            this.exportRecordsBtn = new Elegant.Ui.Button();
            this.exportTableBtn = new Elegant.Ui.Button();
            this.sqlRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.sqlButton = new Elegant.Ui.Button();
            this.ribbonGroup1 = new Elegant.Ui.RibbonGroup();
            this.autosizeBox = new Elegant.Ui.CheckBox();
            this.viewRibbonTabPage = new Elegant.Ui.RibbonTabPage();
            this.zenmeVelRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.newCopyJobBtn = new Elegant.Ui.Button();
            this.logRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.logBtn = new Elegant.Ui.SplitButton();
            this.popupMenu1 = new Elegant.Ui.PopupMenu();
            this.viewApplicationLogBtn = new Elegant.Ui.Button();
            this.openLogBtn = new Elegant.Ui.Button();
            this.helpRibbonTabPage = new Elegant.Ui.RibbonTabPage();
            this.aboutRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.reportABugBtn = new Elegant.Ui.Button();
            this.aboutBtn = new Elegant.Ui.Button();
            this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tableTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.moduleApplicationMenuRightPanePopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenuRightPanePopupMenu2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.homeRibbonTabPage)).BeginInit();
            this.homeRibbonTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clipboardRibbonGroup)).BeginInit();
            this.clipboardRibbonGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationRibbonGroup)).BeginInit();
            this.navigationRibbonGroup.SuspendLayout();
            this.buttonGroup2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.limitUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.quickExportRibbonGroup)).BeginInit();
            this.quickExportRibbonGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sqlRibbonGroup)).BeginInit();
            this.sqlRibbonGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroup1)).BeginInit();
            this.ribbonGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewRibbonTabPage)).BeginInit();
            this.viewRibbonTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zenmeVelRibbonGroup)).BeginInit();
            this.zenmeVelRibbonGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logRibbonGroup)).BeginInit();
            this.logRibbonGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpRibbonTabPage)).BeginInit();
            this.helpRibbonTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aboutRibbonGroup)).BeginInit();
            this.aboutRibbonGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.splitContainer, null);
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.splitContainer.Panel1, null);
            this.splitContainer.Panel1.Controls.Add(this.serverBrowserTreeView);
            // 
            // splitContainer.Panel2
            // 
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.splitContainer.Panel2, null);
            this.splitContainer.Panel2.Controls.Add(this.tableTabControl);
            // 
            // serverBrowserTreeView
            // 
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.serverBrowserTreeView, null);
            resources.ApplyResources(this.serverBrowserTreeView, "serverBrowserTreeView");
            this.serverBrowserTreeView.HideSelection = false;
            this.serverBrowserTreeView.LabelEdit = true;
            this.serverBrowserTreeView.Name = "serverBrowserTreeView";
            this.serverBrowserTreeView.Server = null;
            this.serverBrowserTreeView.BrowseableTableSelectedNewTab += new zenmeVel.Controls.Special.ServerBrowserTreeView.BrowseableTableSelectedEventHandler(this.serverBrowserTreeView_BrowseableTableSelectedNewTab);
            this.serverBrowserTreeView.BrowseableTableSelected += new zenmeVel.Controls.Special.ServerBrowserTreeView.BrowseableTableSelectedEventHandler(this.serverBrowserTreeView_BrowseableTableSelected);
            // 
            // tableTabControl
            // 
            this.tableTabControl.AllowDrop = true;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.tableTabControl, null);
            this.tableTabControl.Controls.Add(this.tabPage1);
            resources.ApplyResources(this.tableTabControl, "tableTabControl");
            this.tableTabControl.Name = "tableTabControl";
            this.tableTabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.tabPage1, null);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonAccessibleDescription = null;
            this.ribbon.ApplicationButtonAccessibleName = null;
            this.ribbon.ApplicationButtonAnimationEnabled = false;
            this.ribbon.ApplicationButtonImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.round_logo)});
            this.ribbon.ApplicationButtonPopup = this.applicationMenu;
            this.ribbon.CurrentTabPage = this.homeRibbonTabPage;
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.HelpButtonAccessibleDescription = null;
            this.ribbon.HelpButtonAccessibleName = null;
            this.ribbon.HelpButtonImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.HelpButton)});
            this.ribbon.HelpButtonVisible = true;
            this.ribbon.Id = "e967e663-839b-4a52-8839-7cf5566b18af";
            this.ribbon.MinimizeButtonAccessibleDescription = null;
            this.ribbon.MinimizeButtonAccessibleName = null;
            this.ribbon.Name = "ribbon";
            this.ribbon.QuickAccessToolbarPlacementMode = Elegant.Ui.QuickAccessToolbarPlacementMode.AboveRibbon;
            this.ribbon.TabPages.AddRange(new Elegant.Ui.RibbonTabPage[] {
            this.homeRibbonTabPage,
            this.viewRibbonTabPage,
            this.helpRibbonTabPage});
            this.ribbon.HelpButtonClick += new System.EventHandler(this.ribbon_HelpButtonClick);
            // 
            // applicationMenu
            // 
            this.applicationMenu.ContentMinimumHeight = 0;
            this.applicationMenu.ExitButtonAccessibleDescription = null;
            this.applicationMenu.ExitButtonAccessibleName = null;
            this.applicationMenu.ExitButtonCommandName = null;
            this.applicationMenu.ExitButtonText = "Beenden";
            this.applicationMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.createConnectionDropDown,
            this.openConnectionFileBtn,
            this.saveAsDropDown,
            this.bookmarksSeparator});
            this.applicationMenu.OptionsButtonAccessibleDescription = null;
            this.applicationMenu.OptionsButtonAccessibleName = null;
            this.applicationMenu.OptionsButtonCommandName = null;
            this.applicationMenu.OptionsButtonVisible = false;
            this.applicationMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.applicationMenu.Size = new System.Drawing.Size(483, 300);
            this.applicationMenu.ExitButtonClick += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // createConnectionDropDown
            // 
            this.createConnectionDropDown.Id = "28018a24-786f-4cda-a3d2-56092259f2a1";
            this.createConnectionDropDown.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.New_Large)});
            resources.ApplyResources(this.createConnectionDropDown, "createConnectionDropDown");
            this.createConnectionDropDown.Name = "createConnectionDropDown";
            this.createConnectionDropDown.Popup = this.moduleApplicationMenuRightPanePopupMenu;
            this.createConnectionDropDown.TogglePopupByClickWhenOpen = false;
            // 
            // moduleApplicationMenuRightPanePopupMenu
            // 
            this.moduleApplicationMenuRightPanePopupMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.connectSeparator});
            this.moduleApplicationMenuRightPanePopupMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.Right;
            this.moduleApplicationMenuRightPanePopupMenu.Size = new System.Drawing.Size(100, 100);
            // 
            // connectSeparator
            // 
            this.connectSeparator.Id = "ca8bb487-181c-4631-84fc-a09e5e66249f";
            resources.ApplyResources(this.connectSeparator, "connectSeparator");
            this.connectSeparator.Name = "connectSeparator";
            this.connectSeparator.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // openConnectionFileBtn
            // 
            this.openConnectionFileBtn.CommandName = "Open";
            this.openConnectionFileBtn.Id = "fe4e2c2f-9723-4cfb-be66-d17c7a4ad5b4";
            this.openConnectionFileBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.Open_Large)});
            resources.ApplyResources(this.openConnectionFileBtn, "openConnectionFileBtn");
            this.openConnectionFileBtn.Name = "openConnectionFileBtn";
            this.openConnectionFileBtn.ScreenTip.Caption = resources.GetString("openConnectionFileBtn.ScreenTip.Caption");
            this.openConnectionFileBtn.ScreenTip.Text = resources.GetString("openConnectionFileBtn.ScreenTip.Text");
            // 
            // saveAsDropDown
            // 
            resources.ApplyResources(this.saveAsDropDown, "saveAsDropDown");
            this.saveAsDropDown.Id = "496ce232-67ee-42bc-9d32-7ab613156012";
            this.saveAsDropDown.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.SaveAs_Large)});
            this.saveAsDropDown.Name = "saveAsDropDown";
            this.saveAsDropDown.Popup = this.applicationMenuRightPanePopupMenu2;
            this.saveAsDropDown.TogglePopupByClickWhenOpen = false;
            // 
            // applicationMenuRightPanePopupMenu2
            // 
            this.applicationMenuRightPanePopupMenu2.Items.AddRange(new System.Windows.Forms.Control[] {
            this.saveAsSeparator,
            this.saveAsBookmarkBtn,
            this.saveAsConnectionFileBtn});
            this.applicationMenuRightPanePopupMenu2.PlacementMode = Elegant.Ui.PopupPlacementMode.Right;
            this.applicationMenuRightPanePopupMenu2.Size = new System.Drawing.Size(100, 100);
            // 
            // saveAsSeparator
            // 
            this.saveAsSeparator.Id = "4791d2b3-9af8-41fd-859b-9c21a80d8101";
            resources.ApplyResources(this.saveAsSeparator, "saveAsSeparator");
            this.saveAsSeparator.Name = "saveAsSeparator";
            this.saveAsSeparator.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // saveAsBookmarkBtn
            // 
            this.saveAsBookmarkBtn.CommandName = "SaveAsBookmark";
            this.saveAsBookmarkBtn.Id = "0d5df9ea-6b36-40a3-99a7-1df85c81b771";
            this.saveAsBookmarkBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.SaveAs_Large)});
            resources.ApplyResources(this.saveAsBookmarkBtn, "saveAsBookmarkBtn");
            this.saveAsBookmarkBtn.Name = "saveAsBookmarkBtn";
            this.saveAsBookmarkBtn.ScreenTip.Caption = resources.GetString("saveAsBookmarkBtn.ScreenTip.Caption");
            this.saveAsBookmarkBtn.ScreenTip.Text = resources.GetString("saveAsBookmarkBtn.ScreenTip.Text");
            // 
            // saveAsConnectionFileBtn
            // 
            this.saveAsConnectionFileBtn.Id = "2c494495-3b2f-48ec-8077-e03b4fc9af15";
            this.saveAsConnectionFileBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.SaveAs_Large)});
            resources.ApplyResources(this.saveAsConnectionFileBtn, "saveAsConnectionFileBtn");
            this.saveAsConnectionFileBtn.Name = "saveAsConnectionFileBtn";
            this.saveAsConnectionFileBtn.Click += new System.EventHandler(this.saveAsConnectionFileBtn_Click);
            // 
            // bookmarksSeparator
            // 
            this.bookmarksSeparator.Id = "56d2af2b-36cf-4bf6-8991-eee5244adb44";
            resources.ApplyResources(this.bookmarksSeparator, "bookmarksSeparator");
            this.bookmarksSeparator.Name = "bookmarksSeparator";
            this.bookmarksSeparator.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            // 
            // homeRibbonTabPage
            // 
            this.homeRibbonTabPage.Controls.Add(this.clipboardRibbonGroup);
            this.homeRibbonTabPage.Controls.Add(this.navigationRibbonGroup);
            this.homeRibbonTabPage.Controls.Add(this.quickExportRibbonGroup);
            this.homeRibbonTabPage.Controls.Add(this.sqlRibbonGroup);
            this.homeRibbonTabPage.Controls.Add(this.ribbonGroup1);
            resources.ApplyResources(this.homeRibbonTabPage, "homeRibbonTabPage");
            this.homeRibbonTabPage.Id = "5c5ca4b9-1a6e-4a9a-9e99-39381ae0072f";
            this.homeRibbonTabPage.Name = "homeRibbonTabPage";
            // 
            // clipboardRibbonGroup
            // 
            this.clipboardRibbonGroup.Controls.Add(this.pasteBtn);
            this.clipboardRibbonGroup.Controls.Add(this.copyBtn);
            this.clipboardRibbonGroup.Controls.Add(this.selectAllBtn);
            this.clipboardRibbonGroup.DialogLauncherButtonVisible = false;
            resources.ApplyResources(this.clipboardRibbonGroup, "clipboardRibbonGroup");
            this.clipboardRibbonGroup.Id = "fd8e7e8d-133b-4914-a045-a7af503af7e2";
            this.clipboardRibbonGroup.Name = "clipboardRibbonGroup";
            // 
            // pasteBtn
            // 
            this.pasteBtn.CommandName = "Paste";
            this.pasteBtn.Id = "dc007585-4fc6-4825-a0f2-7f341c9e6ea5";
            this.pasteBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.pasteBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.ID_EDIT_PASTE_BIG)});
            resources.ApplyResources(this.pasteBtn, "pasteBtn");
            this.pasteBtn.Name = "pasteBtn";
            this.pasteBtn.ScreenTip.Caption = resources.GetString("pasteBtn.ScreenTip.Caption");
            this.pasteBtn.ScreenTip.Text = resources.GetString("pasteBtn.ScreenTip.Text");
            // 
            // copyBtn
            // 
            this.copyBtn.CommandName = "Copy";
            this.copyBtn.Id = "edc95a5f-f68d-4cd1-9e51-384a4bb8765e";
            this.copyBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImage";
            resources.ApplyResources(this.copyBtn, "copyBtn");
            this.copyBtn.Name = "copyBtn";
            this.copyBtn.ScreenTip.Caption = resources.GetString("copyBtn.ScreenTip.Caption");
            this.copyBtn.ScreenTip.Text = resources.GetString("copyBtn.ScreenTip.Text");
            this.copyBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.ID_EDIT_COPY_SMALL)});
            // 
            // selectAllBtn
            // 
            this.selectAllBtn.CommandName = "SelectAll";
            this.selectAllBtn.Id = "b26658ac-5993-4913-9d0d-2af07d360b72";
            this.selectAllBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImage";
            resources.ApplyResources(this.selectAllBtn, "selectAllBtn");
            this.selectAllBtn.Name = "selectAllBtn";
            this.selectAllBtn.ScreenTip.Caption = resources.GetString("selectAllBtn.ScreenTip.Caption");
            this.selectAllBtn.ScreenTip.Text = resources.GetString("selectAllBtn.ScreenTip.Text");
            this.selectAllBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.selectAll)});
            // 
            // navigationRibbonGroup
            // 
            this.navigationRibbonGroup.Controls.Add(this.buttonGroup2);
            this.navigationRibbonGroup.Controls.Add(this.limitBox);
            this.navigationRibbonGroup.Controls.Add(this.separator1);
            this.navigationRibbonGroup.Controls.Add(this.positionBox);
            this.navigationRibbonGroup.Controls.Add(this.recordsBox);
            this.navigationRibbonGroup.Controls.Add(this.limitUpDown);
            this.navigationRibbonGroup.Controls.Add(this.reloadButton);
            this.navigationRibbonGroup.Controls.Add(this.separator2);
            this.navigationRibbonGroup.Controls.Add(this.saveChangesBtn);
            this.navigationRibbonGroup.DialogLauncherButtonVisible = false;
            resources.ApplyResources(this.navigationRibbonGroup, "navigationRibbonGroup");
            this.navigationRibbonGroup.Id = "26c463d8-a7b1-40a0-8bd2-60217284a985";
            this.navigationRibbonGroup.Name = "navigationRibbonGroup";
            // 
            // buttonGroup2
            // 
            resources.ApplyResources(this.buttonGroup2, "buttonGroup2");
            this.buttonGroup2.Controls.Add(this.firstBtn);
            this.buttonGroup2.Controls.Add(this.bwdBtn);
            this.buttonGroup2.Controls.Add(this.fwdBtn);
            this.buttonGroup2.Controls.Add(this.lastBtn);
            this.buttonGroup2.Id = "98435031-ee03-46de-b910-ae6f97d18e16";
            this.buttonGroup2.Name = "buttonGroup2";
            // 
            // firstBtn
            // 
            this.firstBtn.CommandName = "MoveToFirst";
            this.firstBtn.Id = "a2546db7-e558-400e-9baf-d1dcf6f7e270";
            this.firstBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.first)});
            resources.ApplyResources(this.firstBtn, "firstBtn");
            this.firstBtn.Name = "firstBtn";
            this.firstBtn.ScreenTip.Caption = resources.GetString("firstBtn.ScreenTip.Caption");
            this.firstBtn.ScreenTip.Text = resources.GetString("firstBtn.ScreenTip.Text");
            this.firstBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.first)});
            this.firstBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // bwdBtn
            // 
            this.bwdBtn.CommandName = "MoveBwd";
            this.bwdBtn.Id = "bf91df41-ad86-4420-94d1-e456f271b960";
            this.bwdBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.bwd)});
            resources.ApplyResources(this.bwdBtn, "bwdBtn");
            this.bwdBtn.Name = "bwdBtn";
            this.bwdBtn.ScreenTip.Caption = resources.GetString("bwdBtn.ScreenTip.Caption");
            this.bwdBtn.ScreenTip.Text = resources.GetString("bwdBtn.ScreenTip.Text");
            this.bwdBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.bwd)});
            this.bwdBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // fwdBtn
            // 
            this.fwdBtn.CommandName = "MoveFwd";
            this.fwdBtn.Id = "20a1e701-dcce-4df7-8e42-e38eb73f7072";
            this.fwdBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.fwd)});
            resources.ApplyResources(this.fwdBtn, "fwdBtn");
            this.fwdBtn.Name = "fwdBtn";
            this.fwdBtn.ScreenTip.Caption = resources.GetString("fwdBtn.ScreenTip.Caption");
            this.fwdBtn.ScreenTip.Text = resources.GetString("fwdBtn.ScreenTip.Text");
            this.fwdBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.fwd)});
            this.fwdBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // lastBtn
            // 
            this.lastBtn.CommandName = "MoveToLast";
            this.lastBtn.Id = "76143b63-7d4e-47ea-a594-7daad86f34cd";
            this.lastBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.last)});
            resources.ApplyResources(this.lastBtn, "lastBtn");
            this.lastBtn.Name = "lastBtn";
            this.lastBtn.ScreenTip.Caption = resources.GetString("lastBtn.ScreenTip.Caption");
            this.lastBtn.ScreenTip.Text = resources.GetString("lastBtn.ScreenTip.Text");
            this.lastBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.last)});
            this.lastBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // limitBox
            // 
            this.limitBox.Checked = true;
            this.limitBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.limitBox.Id = "49a9f826-3492-4833-8df9-a33711f64d53";
            resources.ApplyResources(this.limitBox, "limitBox");
            this.limitBox.Name = "limitBox";
            this.limitBox.ScreenTip.Caption = resources.GetString("limitBox.ScreenTip.Caption");
            this.limitBox.ScreenTip.Text = resources.GetString("limitBox.ScreenTip.Text");
            this.limitBox.CheckedChanged += new System.EventHandler(this.limitButton_Changes);
            // 
            // separator1
            // 
            this.separator1.Id = "09313969-f2ff-4c58-9bda-aee135ddd8dd";
            resources.ApplyResources(this.separator1, "separator1");
            this.separator1.Name = "separator1";
            // 
            // positionBox
            // 
            this.positionBox.BackColor = System.Drawing.SystemColors.Window;
            this.positionBox.Id = "0d1ad4f2-04eb-4018-81ba-7847175be784";
            this.positionBox.InformativenessFixedLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithImageAndLabel";
            resources.ApplyResources(this.positionBox, "positionBox");
            this.positionBox.Name = "positionBox";
            this.positionBox.TextEditorWidth = 42;
            this.positionBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.limitTextBox_KeyDown);
            // 
            // recordsBox
            // 
            this.recordsBox.Id = "7a07f300-40ab-4ad9-9cf9-76fd85262e47";
            this.recordsBox.InformativenessFixedLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithImageAndLabel";
            this.recordsBox.InformativenessMinimumLevel = "Elegant.Ui.TextBoxInformativenessLevel:TextBoxWithImageAndLabel";
            this.recordsBox.LabelAreaWidthTemplate = "Position:";
            resources.ApplyResources(this.recordsBox, "recordsBox");
            this.recordsBox.Name = "recordsBox";
            this.recordsBox.ReadOnly = true;
            this.recordsBox.TextEditorWidth = 42;
            // 
            // limitUpDown
            // 
            this.limitUpDown.BackColor = System.Drawing.SystemColors.Window;
            this.limitUpDown.EditorImage = null;
            this.limitUpDown.EditorImageSize = new System.Drawing.Size(0, 0);
            this.limitUpDown.Id = "0fc053d7-a90c-4ab4-892e-5dfb8d4c1839";
            this.limitUpDown.InformativenessFixedLevel = "Elegant.Ui.NumericUpDownInformativenessLevel:NumericUpDownWithImageAndLabel";
            this.limitUpDown.LabelAreaWidthTemplate = "Position:";
            resources.ApplyResources(this.limitUpDown, "limitUpDown");
            this.limitUpDown.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.limitUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.limitUpDown.Name = "limitUpDown";
            this.limitUpDown.TextEditorWidth = 25;
            this.limitUpDown.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.limitUpDown.KeyDown += new System.Windows.Forms.KeyEventHandler(this.limitTextBox_KeyDown);
            // 
            // reloadButton
            // 
            this.reloadButton.CausesValidation = false;
            this.reloadButton.CommandName = "Reload";
            this.reloadButton.Id = "e247409a-3374-4a7c-9faf-7565452e0087";
            this.reloadButton.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.reload_large)});
            resources.ApplyResources(this.reloadButton, "reloadButton");
            this.reloadButton.Name = "reloadButton";
            this.reloadButton.ScreenTip.Caption = resources.GetString("reloadButton.ScreenTip.Caption");
            this.reloadButton.ScreenTip.Text = resources.GetString("reloadButton.ScreenTip.Text");
            // 
            // separator2
            // 
            this.separator2.Id = "bc96347e-65ef-4cd0-aabf-a62d833aae67";
            resources.ApplyResources(this.separator2, "separator2");
            this.separator2.Name = "separator2";
            // 
            // saveChangesBtn
            // 
            this.saveChangesBtn.CommandName = "SaveChanges";
            this.saveChangesBtn.Id = "6540a971-9985-49c4-b9ba-4c7abf41d8de";
            this.saveChangesBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.Save_Large)});
            resources.ApplyResources(this.saveChangesBtn, "saveChangesBtn");
            this.saveChangesBtn.Name = "saveChangesBtn";
            this.saveChangesBtn.ScreenTip.Caption = resources.GetString("saveChangesBtn.ScreenTip.Caption");
            this.saveChangesBtn.ScreenTip.Text = resources.GetString("saveChangesBtn.ScreenTip.Text");
            // 
            // quickExportRibbonGroup
            // 
            this.quickExportRibbonGroup.Controls.Add(this.exportCellsBtn);
            this.quickExportRibbonGroup.Controls.Add(this.exportRecordsBtn);
            this.quickExportRibbonGroup.Controls.Add(this.exportTableBtn);
            this.quickExportRibbonGroup.DialogLauncherButtonVisible = false;
            resources.ApplyResources(this.quickExportRibbonGroup, "quickExportRibbonGroup");
            this.quickExportRibbonGroup.Id = "03effaab-6d02-485e-ad2d-e96bd422a5a6";
            this.quickExportRibbonGroup.Name = "quickExportRibbonGroup";
            // 
            // exportCellsBtn
            // 
            this.exportCellsBtn.Id = "6c12f006-c755-4ab3-b85f-65ebaa416e06";
            this.exportCellsBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.displayed_cells)});
            resources.ApplyResources(this.exportCellsBtn, "exportCellsBtn");
            this.exportCellsBtn.Name = "exportCellsBtn";
            this.exportCellsBtn.ScreenTip.Caption = resources.GetString("exportCellsBtn.ScreenTip.Caption");
            this.exportCellsBtn.ScreenTip.Text = resources.GetString("exportCellsBtn.ScreenTip.Text");
            this.exportCellsBtn.Click += new System.EventHandler(this.quickExportSelectedcellsToolStripMenuItem_Click);
            // 
            // exportRecordsBtn
            // 
            this.exportRecordsBtn.Id = "b766c337-1f5d-4665-a501-c18107f3b006";
            this.exportRecordsBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.displayed_records)});
            resources.ApplyResources(this.exportRecordsBtn, "exportRecordsBtn");
            this.exportRecordsBtn.Name = "exportRecordsBtn";
            this.exportRecordsBtn.ScreenTip.Caption = resources.GetString("exportRecordsBtn.ScreenTip.Caption");
            this.exportRecordsBtn.ScreenTip.Text = resources.GetString("exportRecordsBtn.ScreenTip.Text");
            this.exportRecordsBtn.Click += new System.EventHandler(this.exportDisplayedRecordsToolStripMenuItem_Click);
            // 
            // exportTableBtn
            // 
            this.exportTableBtn.Id = "3c0bc421-e1b3-48ac-9266-54ce87be0984";
            this.exportTableBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.quick_table)});
            resources.ApplyResources(this.exportTableBtn, "exportTableBtn");
            this.exportTableBtn.Name = "exportTableBtn";
            this.exportTableBtn.ScreenTip.Caption = resources.GetString("exportTableBtn.ScreenTip.Caption");
            this.exportTableBtn.ScreenTip.Text = resources.GetString("exportTableBtn.ScreenTip.Text");
            this.exportTableBtn.Click += new System.EventHandler(this.quickExporttableToolStripMenuItem_Click);
            // 
            // sqlRibbonGroup
            // 
            this.sqlRibbonGroup.Controls.Add(this.sqlButton);
            this.sqlRibbonGroup.DialogLauncherButtonVisible = false;
            resources.ApplyResources(this.sqlRibbonGroup, "sqlRibbonGroup");
            this.sqlRibbonGroup.Id = "8a86732b-8f51-412d-863f-75adf509aff7";
            this.sqlRibbonGroup.Name = "sqlRibbonGroup";
            // 
            // sqlButton
            // 
            this.sqlButton.CommandName = "OpenSQLEditor";
            this.sqlButton.Id = "80cdf53e-2687-40c3-8266-d734585fe5b6";
            this.sqlButton.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.sql2)});
            resources.ApplyResources(this.sqlButton, "sqlButton");
            this.sqlButton.Name = "sqlButton";
            this.sqlButton.ScreenTip.Caption = resources.GetString("sqlButton.ScreenTip.Caption");
            this.sqlButton.ScreenTip.Text = resources.GetString("sqlButton.ScreenTip.Text");
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Controls.Add(this.autosizeBox);
            this.ribbonGroup1.Id = "17ac4d3b-744b-4822-b4db-e85a03f3b2e7";
            resources.ApplyResources(this.ribbonGroup1, "ribbonGroup1");
            this.ribbonGroup1.Name = "ribbonGroup1";
            // 
            // autosizeBox
            // 
            this.autosizeBox.Id = "ee07fd08-2e1f-4231-9a50-0a3a09e189cf";
            resources.ApplyResources(this.autosizeBox, "autosizeBox");
            this.autosizeBox.Name = "autosizeBox";
            this.autosizeBox.CheckedChanged += new System.EventHandler(this.autosizeButton_Changes);
            // 
            // viewRibbonTabPage
            // 
            this.viewRibbonTabPage.Controls.Add(this.zenmeVelRibbonGroup);
            this.viewRibbonTabPage.Controls.Add(this.logRibbonGroup);
            resources.ApplyResources(this.viewRibbonTabPage, "viewRibbonTabPage");
            this.viewRibbonTabPage.Id = "8a3666fd-4054-4523-b4cc-6c5ddb8039c4";
            this.viewRibbonTabPage.Name = "viewRibbonTabPage";
            // 
            // zenmeVelRibbonGroup
            // 
            this.zenmeVelRibbonGroup.Controls.Add(this.newCopyJobBtn);
            this.zenmeVelRibbonGroup.DialogLauncherButtonVisible = false;
            this.zenmeVelRibbonGroup.Id = "4d03a329-fcb8-4e4b-868e-4f33a96eda4e";
            resources.ApplyResources(this.zenmeVelRibbonGroup, "zenmeVelRibbonGroup");
            this.zenmeVelRibbonGroup.Name = "zenmeVelRibbonGroup";
            // 
            // newCopyJobBtn
            // 
            this.newCopyJobBtn.Id = "8b415c10-5e45-4e85-be1a-7f7cb54caa66";
            this.newCopyJobBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.round_logo)});
            resources.ApplyResources(this.newCopyJobBtn, "newCopyJobBtn");
            this.newCopyJobBtn.Name = "newCopyJobBtn";
            this.newCopyJobBtn.Click += new System.EventHandler(this.openNewCopyJobStripMenuItem_Click);
            // 
            // logRibbonGroup
            // 
            this.logRibbonGroup.Controls.Add(this.logBtn);
            this.logRibbonGroup.DialogLauncherButtonVisible = false;
            this.logRibbonGroup.Id = "9fcec085-6457-429e-9a8b-ab4cdb95e44e";
            resources.ApplyResources(this.logRibbonGroup, "logRibbonGroup");
            this.logRibbonGroup.Name = "logRibbonGroup";
            // 
            // logBtn
            // 
            this.logBtn.Id = "5063d604-ad2d-4ba7-81b3-51d85dfcc874";
            this.logBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.log2)});
            resources.ApplyResources(this.logBtn, "logBtn");
            this.logBtn.Name = "logBtn";
            this.logBtn.Popup = this.popupMenu1;
            this.logBtn.ButtonClick += new System.EventHandler(this.viewApplicationLogToolStripMenuItem_Click);
            // 
            // popupMenu1
            // 
            this.popupMenu1.Items.AddRange(new System.Windows.Forms.Control[] {
            this.viewApplicationLogBtn,
            this.openLogBtn});
            this.popupMenu1.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.popupMenu1.Size = new System.Drawing.Size(100, 100);
            // 
            // viewApplicationLogBtn
            // 
            this.viewApplicationLogBtn.Id = "9bbccf3a-e60e-422a-914f-1a764ace091a";
            resources.ApplyResources(this.viewApplicationLogBtn, "viewApplicationLogBtn");
            this.viewApplicationLogBtn.Name = "viewApplicationLogBtn";
            this.viewApplicationLogBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.book_reportHS)});
            this.viewApplicationLogBtn.Click += new System.EventHandler(this.viewApplicationLogToolStripMenuItem_Click);
            // 
            // openLogBtn
            // 
            this.openLogBtn.Id = "40ef4193-d99c-458f-a728-8ea2103d5424";
            resources.ApplyResources(this.openLogBtn, "openLogBtn");
            this.openLogBtn.Name = "openLogBtn";
            this.openLogBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.book_reportHS)});
            this.openLogBtn.Click += new System.EventHandler(this.openLogDirectoryToolStripMenuItem_Click);
            // 
            // helpRibbonTabPage
            // 
            this.helpRibbonTabPage.Controls.Add(this.aboutRibbonGroup);
            resources.ApplyResources(this.helpRibbonTabPage, "helpRibbonTabPage");
            this.helpRibbonTabPage.Id = "1cd18814-89aa-4894-bfc9-d892f9d6a4f4";
            this.helpRibbonTabPage.Name = "helpRibbonTabPage";
            // 
            // aboutRibbonGroup
            // 
            this.aboutRibbonGroup.Controls.Add(this.reportABugBtn);
            this.aboutRibbonGroup.Controls.Add(this.aboutBtn);
            this.aboutRibbonGroup.DialogLauncherButtonVisible = false;
            this.aboutRibbonGroup.Id = "b8f129d1-53dc-4b4c-a107-3a9999ad0a62";
            resources.ApplyResources(this.aboutRibbonGroup, "aboutRibbonGroup");
            this.aboutRibbonGroup.Name = "aboutRibbonGroup";
            // 
            // reportABugBtn
            // 
            this.reportABugBtn.Id = "1766de04-aec1-40df-86fd-1e0c994b3bea";
            this.reportABugBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.bugreport)});
            resources.ApplyResources(this.reportABugBtn, "reportABugBtn");
            this.reportABugBtn.Name = "reportABugBtn";
            this.reportABugBtn.Click += new System.EventHandler(this.reportAbugToolStripMenuItem_Click);
            // 
            // aboutBtn
            // 
            this.aboutBtn.Id = "d8833a21-a3f1-45f6-8192-034fb091d99b";
            this.aboutBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Viewer.Properties.Resources.about)});
            resources.ApplyResources(this.aboutBtn, "aboutBtn");
            this.aboutBtn.Name = "aboutBtn";
            this.aboutBtn.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // Viewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this, null);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.ribbon);
            this.KeyPreview = true;
            this.Name = "Viewer";
            this.Load += new System.EventHandler(this.Viewer_Load);
            this.Shown += new System.EventHandler(this.Viewer_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Viewer_FormClosing);
            this.Controls.SetChildIndex(this.ribbon, 0);
            this.Controls.SetChildIndex(this.splitContainer, 0);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.tableTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.moduleApplicationMenuRightPanePopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenuRightPanePopupMenu2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.homeRibbonTabPage)).EndInit();
            this.homeRibbonTabPage.ResumeLayout(false);
            this.homeRibbonTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clipboardRibbonGroup)).EndInit();
            this.clipboardRibbonGroup.ResumeLayout(false);
            this.clipboardRibbonGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationRibbonGroup)).EndInit();
            this.navigationRibbonGroup.ResumeLayout(false);
            this.navigationRibbonGroup.PerformLayout();
            this.buttonGroup2.ResumeLayout(false);
            this.buttonGroup2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.limitUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.quickExportRibbonGroup)).EndInit();
            this.quickExportRibbonGroup.ResumeLayout(false);
            this.quickExportRibbonGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sqlRibbonGroup)).EndInit();
            this.sqlRibbonGroup.ResumeLayout(false);
            this.sqlRibbonGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroup1)).EndInit();
            this.ribbonGroup1.ResumeLayout(false);
            this.ribbonGroup1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewRibbonTabPage)).EndInit();
            this.viewRibbonTabPage.ResumeLayout(false);
            this.viewRibbonTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zenmeVelRibbonGroup)).EndInit();
            this.zenmeVelRibbonGroup.ResumeLayout(false);
            this.zenmeVelRibbonGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logRibbonGroup)).EndInit();
            this.logRibbonGroup.ResumeLayout(false);
            this.logRibbonGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpRibbonTabPage)).EndInit();
            this.helpRibbonTabPage.ResumeLayout(false);
            this.helpRibbonTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aboutRibbonGroup)).EndInit();
            this.aboutRibbonGroup.ResumeLayout(false);
            this.aboutRibbonGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Elegant.Ui.Ribbon ribbon;
        private Elegant.Ui.RibbonTabPage homeRibbonTabPage;
        private Elegant.Ui.RibbonGroup navigationRibbonGroup;
        private Elegant.Ui.ApplicationMenu applicationMenu;
        private Elegant.Ui.Button firstBtn;
        private Elegant.Ui.RibbonGroup quickExportRibbonGroup;
        private Elegant.Ui.RibbonGroup logRibbonGroup;
        private Elegant.Ui.SplitButton logBtn;
        private Elegant.Ui.Button bwdBtn;
        private Elegant.Ui.Button fwdBtn;
        private Elegant.Ui.Button lastBtn;
        private Elegant.Ui.NumericUpDown limitUpDown;
        private Elegant.Ui.Button exportCellsBtn;
        private Elegant.Ui.Button exportRecordsBtn;
        private Elegant.Ui.Button exportTableBtn;
        private Elegant.Ui.RibbonGroup sqlRibbonGroup;
        private Elegant.Ui.Button sqlButton;
        private zenmeVel.Controls.Special.ServerBrowserTreeView serverBrowserTreeView;
        private Elegant.Ui.PopupMenu popupMenu1;
        private Elegant.Ui.Button viewApplicationLogBtn;
        private Elegant.Ui.Button openLogBtn;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Elegant.Ui.DropDown createConnectionDropDown;
        private Elegant.Ui.ApplicationMenuRightPanePopupMenu moduleApplicationMenuRightPanePopupMenu;
        private Elegant.Ui.TextBox positionBox;
        private Elegant.Ui.ButtonGroup buttonGroup2;
        private Elegant.Ui.TextBox recordsBox;
        private Elegant.Ui.CheckBox limitBox;
        private Elegant.Ui.Separator separator1;
        private Elegant.Ui.RibbonTabPage viewRibbonTabPage;
        private Elegant.Ui.RibbonGroup zenmeVelRibbonGroup;
        private Elegant.Ui.Button newCopyJobBtn;
        private Elegant.Ui.RibbonGroup clipboardRibbonGroup;
        private Elegant.Ui.Button pasteBtn;
        private Elegant.Ui.Button copyBtn;
        private Elegant.Ui.Button selectAllBtn;
        private Elegant.Ui.Button saveChangesBtn;
        private Elegant.Ui.Separator separator2;
        private Elegant.Ui.Button openConnectionFileBtn;
        private Elegant.Ui.Separator bookmarksSeparator;
        private Elegant.Ui.DropDown saveAsDropDown;
        private Elegant.Ui.ApplicationMenuRightPanePopupMenu applicationMenuRightPanePopupMenu2;
        private Elegant.Ui.Button saveAsBookmarkBtn;
        private Elegant.Ui.Button saveAsConnectionFileBtn;
        private Elegant.Ui.Separator saveAsSeparator;
        private Elegant.Ui.Separator connectSeparator;
        private Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;
        private Elegant.Ui.RibbonTabPage helpRibbonTabPage;
        private Elegant.Ui.RibbonGroup aboutRibbonGroup;
        private Elegant.Ui.Button reportABugBtn;
        private Elegant.Ui.Button aboutBtn;
        private Elegant.Ui.Button reloadButton;
        private Elegant.Ui.RibbonGroup ribbonGroup1;
        private Elegant.Ui.CheckBox autosizeBox;
        private System.Windows.Forms.TabControl tableTabControl;
        private System.Windows.Forms.TabPage tabPage1;
    }
}
