namespace zenmeVel
{
    partial class AppWindow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ribbon = new Elegant.Ui.Ribbon();
            this.applicationMenu = new Elegant.Ui.ApplicationMenu();
            this.menuNewJobBtn = new Elegant.Ui.Button();
            this.menuOpenCopyJobBtn = new Elegant.Ui.Button();
            this.menuSaveJobBtn = new Elegant.Ui.Button();
            this.menuOpenConnectionBtn = new Elegant.Ui.Button();
            this.menuOpenFileDatabaseBtn = new Elegant.Ui.Button();
            this.homeRibbonTabPage = new Elegant.Ui.RibbonTabPage();
            this.newJobRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.newCopyJobBtn = new Elegant.Ui.Button();
            this.newTransferCopyJobBtn = new Elegant.Ui.Button();
            this.newUpdateCopyJobBtn = new Elegant.Ui.Button();
            this.newDeleteCopyCopyJobBtn = new Elegant.Ui.Button();
            this.newUpdateExistingCopyJobBtn = new Elegant.Ui.Button();
            this.newAppendCopyJobBtn = new Elegant.Ui.Button();
            this.newExportCopyJobBtn = new Elegant.Ui.Button();
            this.fileRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.openCopyJobFileBtn = new Elegant.Ui.Button();
            this.saveJobAsFileBtn = new Elegant.Ui.Button();
            this.openConnectionFileBtn = new Elegant.Ui.Button();
            this.openFileDatabaseBtn = new Elegant.Ui.Button();
            this.toolsRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.conversionOptionsBtn = new Elegant.Ui.Button();
            this.viewViewerBtn = new Elegant.Ui.Button();
            this.helpRibbonTabPage = new Elegant.Ui.RibbonTabPage();
            this.logRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.viewApplicationLogBtn = new Elegant.Ui.Button();
            this.viewOpenLogDirBtn = new Elegant.Ui.Button();
            this.helpRibbonGroup = new Elegant.Ui.RibbonGroup();
            this.helpBtn = new Elegant.Ui.Button();
            this.aboutBtn = new Elegant.Ui.Button();
            this.bugReportBtn = new Elegant.Ui.Button();
            this.updateCheckBtn = new Elegant.Ui.Button();
            this.copyControl = new zenmeVel.Controls.Special.CopyControl();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.homeRibbonTabPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpRibbonTabPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newJobRibbonGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileRibbonGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsRibbonGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logRibbonGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpRibbonGroup)).BeginInit();
            this.homeRibbonTabPage.SuspendLayout();
            this.newJobRibbonGroup.SuspendLayout();
            this.fileRibbonGroup.SuspendLayout();
            this.toolsRibbonGroup.SuspendLayout();
            this.helpRibbonTabPage.SuspendLayout();
            this.logRibbonGroup.SuspendLayout();
            this.helpRibbonGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.zenmevel_about)});
            this.ribbon.ApplicationButtonPopup = this.applicationMenu;
            this.ribbon.CurrentTabPage = this.homeRibbonTabPage;
            this.ribbon.Dock = System.Windows.Forms.DockStyle.Top;
            this.ribbon.HelpButtonImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.field)});
            this.ribbon.HelpButtonVisible = true;
            this.ribbon.Id = "95a2716f-317b-5fbc-8a2c-31f06b4df911";
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Name = "ribbon";
            this.ribbon.QuickAccessToolbarPlacementMode = Elegant.Ui.QuickAccessToolbarPlacementMode.AboveRibbon;
            this.ribbon.Size = new System.Drawing.Size(800, 140);
            this.ribbon.TabIndex = 1;
            this.ribbon.TabPages.AddRange(new Elegant.Ui.RibbonTabPage[] {
            this.homeRibbonTabPage,
            this.helpRibbonTabPage});
            this.ribbon.HelpButtonClick += new System.EventHandler(this.ribbon_HelpButtonClick);
            // 
            // applicationMenu
            // 
            this.applicationMenu.ContentMinimumHeight = 0;
            this.applicationMenu.ExitButtonCommandName = "Exit";
            this.applicationMenu.ExitButtonText = "Exit";
            this.applicationMenu.Items.AddRange(new System.Windows.Forms.Control[] {
            this.menuNewJobBtn,
            this.menuOpenCopyJobBtn,
            this.menuSaveJobBtn,
            this.menuOpenConnectionBtn,
            this.menuOpenFileDatabaseBtn});
            this.applicationMenu.OptionsButtonCommandName = "ConversionOptions";
            this.applicationMenu.OptionsButtonVisible = true;
            this.applicationMenu.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.applicationMenu.Size = new System.Drawing.Size(483, 300);
            // 
            // menuNewJobBtn
            // 
            this.menuNewJobBtn.CommandName = "NewCopyJob";
            this.menuNewJobBtn.Id = "02e09c3a-1484-5b99-bdc5-07ecb396f82a";
            this.menuNewJobBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.ID_INSERT_TABLE_LARGE)});
            this.menuNewJobBtn.Location = new System.Drawing.Point(2, 2);
            this.menuNewJobBtn.Name = "menuNewJobBtn";
            this.menuNewJobBtn.Size = new System.Drawing.Size(296, 38);
            this.menuNewJobBtn.Text = "New copy job";
            // 
            // menuOpenCopyJobBtn
            // 
            this.menuOpenCopyJobBtn.CommandName = "OpenCopyJobFile";
            this.menuOpenCopyJobBtn.Id = "bea54fe4-16c0-5f8e-a1d6-5152a6bc0b5a";
            this.menuOpenCopyJobBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.open)});
            this.menuOpenCopyJobBtn.Location = new System.Drawing.Point(2, 40);
            this.menuOpenCopyJobBtn.Name = "menuOpenCopyJobBtn";
            this.menuOpenCopyJobBtn.Size = new System.Drawing.Size(296, 38);
            this.menuOpenCopyJobBtn.Text = "Open copy job...";
            // 
            // menuSaveJobBtn
            // 
            this.menuSaveJobBtn.CommandName = "SaveJobAsFile";
            this.menuSaveJobBtn.Id = "595f6664-620f-5554-acd5-04c2c1c57f5a";
            this.menuSaveJobBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.save)});
            this.menuSaveJobBtn.Location = new System.Drawing.Point(2, 78);
            this.menuSaveJobBtn.Name = "menuSaveJobBtn";
            this.menuSaveJobBtn.Size = new System.Drawing.Size(296, 38);
            this.menuSaveJobBtn.Text = "Save copy job as...";
            // 
            // menuOpenConnectionBtn
            // 
            this.menuOpenConnectionBtn.CommandName = "OpenConnectionFile";
            this.menuOpenConnectionBtn.Id = "fdc0215f-0d82-5f59-984e-533ea5272c54";
            this.menuOpenConnectionBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.folder_open)});
            this.menuOpenConnectionBtn.Location = new System.Drawing.Point(2, 116);
            this.menuOpenConnectionBtn.Name = "menuOpenConnectionBtn";
            this.menuOpenConnectionBtn.Size = new System.Drawing.Size(296, 38);
            this.menuOpenConnectionBtn.Text = "Open connection file...";
            // 
            // menuOpenFileDatabaseBtn
            // 
            this.menuOpenFileDatabaseBtn.CommandName = "OpenFileDatabase";
            this.menuOpenFileDatabaseBtn.Id = "152268ae-eb6f-56fa-8c87-410382b7d0ea";
            this.menuOpenFileDatabaseBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.db)});
            this.menuOpenFileDatabaseBtn.Location = new System.Drawing.Point(2, 154);
            this.menuOpenFileDatabaseBtn.Name = "menuOpenFileDatabaseBtn";
            this.menuOpenFileDatabaseBtn.Size = new System.Drawing.Size(296, 38);
            this.menuOpenFileDatabaseBtn.Text = "Open database file...";
            // 
            // homeRibbonTabPage
            // 
            this.homeRibbonTabPage.Controls.Add(this.newJobRibbonGroup);
            this.homeRibbonTabPage.Controls.Add(this.fileRibbonGroup);
            this.homeRibbonTabPage.Controls.Add(this.toolsRibbonGroup);
            this.homeRibbonTabPage.Id = "b759be72-3189-5631-ac86-96f1db0046ad";
            this.homeRibbonTabPage.Name = "homeRibbonTabPage";
            this.homeRibbonTabPage.Text = "Start";
            // 
            // newJobRibbonGroup
            // 
            this.newJobRibbonGroup.Controls.Add(this.newCopyJobBtn);
            this.newJobRibbonGroup.Controls.Add(this.newTransferCopyJobBtn);
            this.newJobRibbonGroup.Controls.Add(this.newUpdateCopyJobBtn);
            this.newJobRibbonGroup.Controls.Add(this.newDeleteCopyCopyJobBtn);
            this.newJobRibbonGroup.Controls.Add(this.newUpdateExistingCopyJobBtn);
            this.newJobRibbonGroup.Controls.Add(this.newAppendCopyJobBtn);
            this.newJobRibbonGroup.Controls.Add(this.newExportCopyJobBtn);
            this.newJobRibbonGroup.DialogLauncherButtonVisible = false;
            this.newJobRibbonGroup.Id = "b5e22177-b4f3-5182-b222-bc6c899843ff";
            this.newJobRibbonGroup.Location = new System.Drawing.Point(4, 3);
            this.newJobRibbonGroup.Name = "newJobRibbonGroup";
            this.newJobRibbonGroup.Size = new System.Drawing.Size(752, 92);
            this.newJobRibbonGroup.Text = "New copy job";
            // 
            // newCopyJobBtn
            // 
            this.newCopyJobBtn.CommandName = "NewCopyJob";
            this.newCopyJobBtn.Id = "761e7525-3f1d-54c2-9613-458c448482da";
            this.newCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.newCopyJobBtn.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.ID_INSERT_TABLE_LARGE)});
            this.newCopyJobBtn.Location = new System.Drawing.Point(4, 2);
            this.newCopyJobBtn.Name = "newCopyJobBtn";
            this.newCopyJobBtn.Size = new System.Drawing.Size(70, 66);
            this.newCopyJobBtn.Text = "New job";
            // 
            // newTransferCopyJobBtn
            // 
            this.newTransferCopyJobBtn.CommandName = "NewTransferCopyJob";
            this.newTransferCopyJobBtn.Id = "8a46efd1-b8f4-5cf0-a1f4-8ff3af76c717";
            this.newTransferCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.newTransferCopyJobBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.start)});
            this.newTransferCopyJobBtn.Location = new System.Drawing.Point(76, 2);
            this.newTransferCopyJobBtn.Name = "newTransferCopyJobBtn";
            this.newTransferCopyJobBtn.Size = new System.Drawing.Size(110, 22);
            this.newTransferCopyJobBtn.Text = "Transfer";
            // 
            // newUpdateCopyJobBtn
            // 
            this.newUpdateCopyJobBtn.CommandName = "NewUpdateCopyJob";
            this.newUpdateCopyJobBtn.Id = "52f06f49-3bfe-5c3e-aab9-12fbb658fe74";
            this.newUpdateCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.newUpdateCopyJobBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.reload)});
            this.newUpdateCopyJobBtn.Location = new System.Drawing.Point(188, 2);
            this.newUpdateCopyJobBtn.Name = "newUpdateCopyJobBtn";
            this.newUpdateCopyJobBtn.Size = new System.Drawing.Size(110, 22);
            this.newUpdateCopyJobBtn.Text = "Update";
            // 
            // newDeleteCopyCopyJobBtn
            // 
            this.newDeleteCopyCopyJobBtn.CommandName = "NewDeleteCopyCopyJob";
            this.newDeleteCopyCopyJobBtn.Id = "0f159f18-9273-591d-bf8e-01f7508afba4";
            this.newDeleteCopyCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.newDeleteCopyCopyJobBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.copyarrow)});
            this.newDeleteCopyCopyJobBtn.Location = new System.Drawing.Point(300, 2);
            this.newDeleteCopyCopyJobBtn.Name = "newDeleteCopyCopyJobBtn";
            this.newDeleteCopyCopyJobBtn.Size = new System.Drawing.Size(110, 22);
            this.newDeleteCopyCopyJobBtn.Text = "Delete && Copy";
            // 
            // newUpdateExistingCopyJobBtn
            // 
            this.newUpdateExistingCopyJobBtn.CommandName = "NewUpdateExistingCopyJob";
            this.newUpdateExistingCopyJobBtn.Id = "eee2d705-74ae-5a2e-947f-8b2e3f86e505";
            this.newUpdateExistingCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.newUpdateExistingCopyJobBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.Edit_UndoHS)});
            this.newUpdateExistingCopyJobBtn.Location = new System.Drawing.Point(412, 2);
            this.newUpdateExistingCopyJobBtn.Name = "newUpdateExistingCopyJobBtn";
            this.newUpdateExistingCopyJobBtn.Size = new System.Drawing.Size(110, 22);
            this.newUpdateExistingCopyJobBtn.Text = "Update existing";
            // 
            // newAppendCopyJobBtn
            // 
            this.newAppendCopyJobBtn.CommandName = "NewAppendCopyJob";
            this.newAppendCopyJobBtn.Id = "c6a446a5-a712-5230-96e4-ac958452bea4";
            this.newAppendCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.newAppendCopyJobBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.add)});
            this.newAppendCopyJobBtn.Location = new System.Drawing.Point(524, 2);
            this.newAppendCopyJobBtn.Name = "newAppendCopyJobBtn";
            this.newAppendCopyJobBtn.Size = new System.Drawing.Size(110, 22);
            this.newAppendCopyJobBtn.Text = "Append";
            // 
            // newExportCopyJobBtn
            // 
            this.newExportCopyJobBtn.CommandName = "NewExportCopyJob";
            this.newExportCopyJobBtn.Id = "5b60a8ae-ef9c-5d6c-92d1-5b3694723f86";
            this.newExportCopyJobBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.newExportCopyJobBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.export_source)});
            this.newExportCopyJobBtn.Location = new System.Drawing.Point(636, 2);
            this.newExportCopyJobBtn.Name = "newExportCopyJobBtn";
            this.newExportCopyJobBtn.Size = new System.Drawing.Size(110, 22);
            this.newExportCopyJobBtn.Text = "Export";
            // 
            // fileRibbonGroup
            // 
            this.fileRibbonGroup.Controls.Add(this.openCopyJobFileBtn);
            this.fileRibbonGroup.Controls.Add(this.saveJobAsFileBtn);
            this.fileRibbonGroup.Controls.Add(this.openConnectionFileBtn);
            this.fileRibbonGroup.Controls.Add(this.openFileDatabaseBtn);
            this.fileRibbonGroup.DialogLauncherButtonVisible = false;
            this.fileRibbonGroup.Id = "c2ebb0ed-9266-5ed3-a9d6-4ee25e090be5";
            this.fileRibbonGroup.Location = new System.Drawing.Point(760, 3);
            this.fileRibbonGroup.Name = "fileRibbonGroup";
            this.fileRibbonGroup.Size = new System.Drawing.Size(456, 92);
            this.fileRibbonGroup.Text = "Files";
            // 
            // openCopyJobFileBtn
            // 
            this.openCopyJobFileBtn.CommandName = "OpenCopyJobFile";
            this.openCopyJobFileBtn.Id = "479e65fe-f26f-5db2-abf7-263c1670193e";
            this.openCopyJobFileBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.openCopyJobFileBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.open)});
            this.openCopyJobFileBtn.Location = new System.Drawing.Point(4, 2);
            this.openCopyJobFileBtn.Name = "openCopyJobFileBtn";
            this.openCopyJobFileBtn.Size = new System.Drawing.Size(110, 22);
            this.openCopyJobFileBtn.Text = "Open job";
            // 
            // saveJobAsFileBtn
            // 
            this.saveJobAsFileBtn.CommandName = "SaveJobAsFile";
            this.saveJobAsFileBtn.Id = "b338fe0f-b40f-5f49-98a0-bab7d4e3616b";
            this.saveJobAsFileBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.saveJobAsFileBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.save)});
            this.saveJobAsFileBtn.Location = new System.Drawing.Point(116, 2);
            this.saveJobAsFileBtn.Name = "saveJobAsFileBtn";
            this.saveJobAsFileBtn.Size = new System.Drawing.Size(110, 22);
            this.saveJobAsFileBtn.Text = "Save job";
            // 
            // openConnectionFileBtn
            // 
            this.openConnectionFileBtn.CommandName = "OpenConnectionFile";
            this.openConnectionFileBtn.Id = "2c7ea480-57de-595a-a6df-513bbac4e065";
            this.openConnectionFileBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.openConnectionFileBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.folder_open)});
            this.openConnectionFileBtn.Location = new System.Drawing.Point(228, 2);
            this.openConnectionFileBtn.Name = "openConnectionFileBtn";
            this.openConnectionFileBtn.Size = new System.Drawing.Size(110, 22);
            this.openConnectionFileBtn.Text = "Open connection";
            // 
            // openFileDatabaseBtn
            // 
            this.openFileDatabaseBtn.CommandName = "OpenFileDatabase";
            this.openFileDatabaseBtn.Id = "ab8feb74-87fa-5c58-a929-2118922e9d2c";
            this.openFileDatabaseBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.openFileDatabaseBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.db)});
            this.openFileDatabaseBtn.Location = new System.Drawing.Point(340, 2);
            this.openFileDatabaseBtn.Name = "openFileDatabaseBtn";
            this.openFileDatabaseBtn.Size = new System.Drawing.Size(110, 22);
            this.openFileDatabaseBtn.Text = "Open database file";
            // 
            // toolsRibbonGroup
            // 
            this.toolsRibbonGroup.Controls.Add(this.conversionOptionsBtn);
            this.toolsRibbonGroup.Controls.Add(this.viewViewerBtn);
            this.toolsRibbonGroup.DialogLauncherButtonVisible = false;
            this.toolsRibbonGroup.Id = "37ed09a9-a13a-527a-9289-86f4fe3fbbea";
            this.toolsRibbonGroup.Location = new System.Drawing.Point(1220, 3);
            this.toolsRibbonGroup.Name = "toolsRibbonGroup";
            this.toolsRibbonGroup.Size = new System.Drawing.Size(232, 92);
            this.toolsRibbonGroup.Text = "Tools";
            // 
            // conversionOptionsBtn
            // 
            this.conversionOptionsBtn.CommandName = "ConversionOptions";
            this.conversionOptionsBtn.Id = "6a1b49ec-7fb6-530a-a8ba-a19e69b66463";
            this.conversionOptionsBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.conversionOptionsBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.OptionsHS)});
            this.conversionOptionsBtn.Location = new System.Drawing.Point(4, 2);
            this.conversionOptionsBtn.Name = "conversionOptionsBtn";
            this.conversionOptionsBtn.Size = new System.Drawing.Size(110, 22);
            this.conversionOptionsBtn.Text = "Conversion options";
            // 
            // viewViewerBtn
            // 
            this.viewViewerBtn.CommandName = "ViewViewer";
            this.viewViewerBtn.Id = "5bc0b59d-25f1-5124-8cec-f1b5639fcc46";
            this.viewViewerBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.viewViewerBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.table)});
            this.viewViewerBtn.Location = new System.Drawing.Point(116, 2);
            this.viewViewerBtn.Name = "viewViewerBtn";
            this.viewViewerBtn.Size = new System.Drawing.Size(110, 22);
            this.viewViewerBtn.Text = "Viewer";
            // 
            // helpRibbonTabPage
            // 
            this.helpRibbonTabPage.Controls.Add(this.logRibbonGroup);
            this.helpRibbonTabPage.Controls.Add(this.helpRibbonGroup);
            this.helpRibbonTabPage.Id = "a4c4e1a5-0e01-5dea-b8ac-060df174d9b5";
            this.helpRibbonTabPage.Name = "helpRibbonTabPage";
            this.helpRibbonTabPage.Text = "Help";
            // 
            // logRibbonGroup
            // 
            this.logRibbonGroup.Controls.Add(this.viewApplicationLogBtn);
            this.logRibbonGroup.Controls.Add(this.viewOpenLogDirBtn);
            this.logRibbonGroup.DialogLauncherButtonVisible = false;
            this.logRibbonGroup.Id = "24287aa0-920a-5626-ab6c-cb924f7b1227";
            this.logRibbonGroup.Location = new System.Drawing.Point(4, 3);
            this.logRibbonGroup.Name = "logRibbonGroup";
            this.logRibbonGroup.Size = new System.Drawing.Size(232, 92);
            this.logRibbonGroup.Text = "Logs";
            // 
            // viewApplicationLogBtn
            // 
            this.viewApplicationLogBtn.CommandName = "ViewApplicationLog";
            this.viewApplicationLogBtn.Id = "4f79b3a5-c5b2-5a1e-850e-1f1f0784c9b8";
            this.viewApplicationLogBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.viewApplicationLogBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.book_reportHS)});
            this.viewApplicationLogBtn.Location = new System.Drawing.Point(4, 2);
            this.viewApplicationLogBtn.Name = "viewApplicationLogBtn";
            this.viewApplicationLogBtn.Size = new System.Drawing.Size(110, 22);
            this.viewApplicationLogBtn.Text = "Application log";
            // 
            // viewOpenLogDirBtn
            // 
            this.viewOpenLogDirBtn.CommandName = "ViewOpenLogDir";
            this.viewOpenLogDirBtn.Id = "e675a118-38a7-590d-9768-5012e367cc23";
            this.viewOpenLogDirBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.viewOpenLogDirBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.folder_closed)});
            this.viewOpenLogDirBtn.Location = new System.Drawing.Point(116, 2);
            this.viewOpenLogDirBtn.Name = "viewOpenLogDirBtn";
            this.viewOpenLogDirBtn.Size = new System.Drawing.Size(110, 22);
            this.viewOpenLogDirBtn.Text = "Copy logs folder";
            // 
            // helpRibbonGroup
            // 
            this.helpRibbonGroup.Controls.Add(this.helpBtn);
            this.helpRibbonGroup.Controls.Add(this.aboutBtn);
            this.helpRibbonGroup.Controls.Add(this.bugReportBtn);
            this.helpRibbonGroup.Controls.Add(this.updateCheckBtn);
            this.helpRibbonGroup.DialogLauncherButtonVisible = false;
            this.helpRibbonGroup.Id = "aba847d2-651b-54cf-9c1a-8579f804750f";
            this.helpRibbonGroup.Location = new System.Drawing.Point(240, 3);
            this.helpRibbonGroup.Name = "helpRibbonGroup";
            this.helpRibbonGroup.Size = new System.Drawing.Size(456, 92);
            this.helpRibbonGroup.Text = "Help";
            // 
            // helpBtn
            // 
            this.helpBtn.CommandName = "Help";
            this.helpBtn.Id = "0d54d977-85b6-56c4-80b7-ec82791c03db";
            this.helpBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.helpBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.field)});
            this.helpBtn.Location = new System.Drawing.Point(4, 2);
            this.helpBtn.Name = "helpBtn";
            this.helpBtn.Size = new System.Drawing.Size(110, 22);
            this.helpBtn.Text = "Help";
            // 
            // aboutBtn
            // 
            this.aboutBtn.CommandName = "About";
            this.aboutBtn.Id = "89420d4a-2c1e-51bb-aae0-370fdf19dbcb";
            this.aboutBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.aboutBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.zenmevel_about)});
            this.aboutBtn.Location = new System.Drawing.Point(116, 2);
            this.aboutBtn.Name = "aboutBtn";
            this.aboutBtn.Size = new System.Drawing.Size(110, 22);
            this.aboutBtn.Text = "About";
            // 
            // bugReportBtn
            // 
            this.bugReportBtn.CommandName = "BugReport";
            this.bugReportBtn.Id = "e7ca94f8-2515-50d0-8bf8-491accba5a29";
            this.bugReportBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.bugReportBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.error)});
            this.bugReportBtn.Location = new System.Drawing.Point(228, 2);
            this.bugReportBtn.Name = "bugReportBtn";
            this.bugReportBtn.Size = new System.Drawing.Size(110, 22);
            this.bugReportBtn.Text = "Report a bug";
            // 
            // updateCheckBtn
            // 
            this.updateCheckBtn.CommandName = "UpdateCheck";
            this.updateCheckBtn.Id = "0bf6433c-d84f-5776-a58c-c6255e24ed0e";
            this.updateCheckBtn.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.updateCheckBtn.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::zenmeVel.Properties.Resources.down)});
            this.updateCheckBtn.Location = new System.Drawing.Point(340, 2);
            this.updateCheckBtn.Name = "updateCheckBtn";
            this.updateCheckBtn.Size = new System.Drawing.Size(110, 22);
            this.updateCheckBtn.Text = "Check for updates";
            // 
            // copyControl
            // 
            this.copyControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.copyControl.Location = new System.Drawing.Point(0, 140);
            this.copyControl.Name = "copyControl";
            this.copyControl.TabIndex = 0;
            // 
            // AppWindow
            // 
            this.ClientSize = new System.Drawing.Size(800, 720);
            this.Controls.Add(this.copyControl);
            this.Controls.Add(this.ribbon);
            this.Name = "AppWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "zenmeVel";
            this.Load += new System.EventHandler(this.AppWindow_Load);
            this.Shown += new System.EventHandler(this.AppWindow_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.helpRibbonGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logRibbonGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolsRibbonGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileRibbonGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newJobRibbonGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpRibbonTabPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.homeRibbonTabPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            this.newJobRibbonGroup.ResumeLayout(false);
            this.fileRibbonGroup.ResumeLayout(false);
            this.toolsRibbonGroup.ResumeLayout(false);
            this.homeRibbonTabPage.ResumeLayout(false);
            this.logRibbonGroup.ResumeLayout(false);
            this.helpRibbonGroup.ResumeLayout(false);
            this.helpRibbonTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Elegant.Ui.Ribbon ribbon;
        private Elegant.Ui.ApplicationMenu applicationMenu;
        private Elegant.Ui.Button menuNewJobBtn;
        private Elegant.Ui.Button menuOpenCopyJobBtn;
        private Elegant.Ui.Button menuSaveJobBtn;
        private Elegant.Ui.Button menuOpenConnectionBtn;
        private Elegant.Ui.Button menuOpenFileDatabaseBtn;
        private Elegant.Ui.RibbonTabPage homeRibbonTabPage;
        private Elegant.Ui.RibbonGroup newJobRibbonGroup;
        private Elegant.Ui.Button newCopyJobBtn;
        private Elegant.Ui.Button newTransferCopyJobBtn;
        private Elegant.Ui.Button newUpdateCopyJobBtn;
        private Elegant.Ui.Button newDeleteCopyCopyJobBtn;
        private Elegant.Ui.Button newUpdateExistingCopyJobBtn;
        private Elegant.Ui.Button newAppendCopyJobBtn;
        private Elegant.Ui.Button newExportCopyJobBtn;
        private Elegant.Ui.RibbonGroup fileRibbonGroup;
        private Elegant.Ui.Button openCopyJobFileBtn;
        private Elegant.Ui.Button saveJobAsFileBtn;
        private Elegant.Ui.Button openConnectionFileBtn;
        private Elegant.Ui.Button openFileDatabaseBtn;
        private Elegant.Ui.RibbonGroup toolsRibbonGroup;
        private Elegant.Ui.Button conversionOptionsBtn;
        private Elegant.Ui.Button viewViewerBtn;
        private Elegant.Ui.RibbonTabPage helpRibbonTabPage;
        private Elegant.Ui.RibbonGroup logRibbonGroup;
        private Elegant.Ui.Button viewApplicationLogBtn;
        private Elegant.Ui.Button viewOpenLogDirBtn;
        private Elegant.Ui.RibbonGroup helpRibbonGroup;
        private Elegant.Ui.Button helpBtn;
        private Elegant.Ui.Button aboutBtn;
        private Elegant.Ui.Button bugReportBtn;
        private Elegant.Ui.Button updateCheckBtn;
        private zenmeVel.Controls.Special.CopyControl copyControl;
    }
}
