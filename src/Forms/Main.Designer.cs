using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : XtraForm
    {
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.panelTop = new DevExpress.XtraEditors.PanelControl();
			this.pictureLogo = new DevExpress.XtraEditors.PictureEdit();
			this.panelBottom = new DevExpress.XtraEditors.PanelControl();
			this.buttonExit = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.tabPageACTDatabases = new DevExpress.XtraTab.XtraTabPage();
			this.tabPageAdvancedImport = new DevExpress.XtraTab.XtraTabPage();
			this.xtraPageOptions = new DevExpress.XtraTab.XtraTabPage();
			this.tabPageTools = new DevExpress.XtraTab.XtraTabPage();
			this.tabPageHelpAbout = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.textSourceDatabase = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.textSourceUsername = new DevExpress.XtraEditors.TextEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.textSourcePassword = new DevExpress.XtraEditors.TextEdit();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.textSourceDBTag = new DevExpress.XtraEditors.TextEdit();
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.textDestDatabase = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.textDestUsername = new DevExpress.XtraEditors.TextEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.textDestPassword = new DevExpress.XtraEditors.TextEdit();
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.buttonCSVTempLocation = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.labelDatabaseInLocation = new DevExpress.XtraEditors.LabelControl();
			this.pictureDatabases = new DevExpress.XtraEditors.PictureEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.buttonExportData = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportAll = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportFromExcel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportFromCSV = new DevExpress.XtraEditors.SimpleButton();
			this.buttonSaveSetup = new DevExpress.XtraEditors.SimpleButton();
			this.buttonBackup = new DevExpress.XtraEditors.SimpleButton();
			this.groupBasics = new DevExpress.XtraEditors.GroupControl();
			this.buttonImportUsers = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportPicklists = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportProcesses = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportActivityTypes = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportResources = new DevExpress.XtraEditors.SimpleButton();
			this.buttonFieldPicklists = new DevExpress.XtraEditors.SimpleButton();
			this.buttonLayouts = new DevExpress.XtraEditors.SimpleButton();
			this.groupMainEntities = new DevExpress.XtraEditors.GroupControl();
			this.buttonImportContacts = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportCompanies = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportGroups = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportOpportunities = new DevExpress.XtraEditors.SimpleButton();
			this.buttonProducts = new DevExpress.XtraEditors.SimpleButton();
			this.buttonProductServices = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCustomTables = new DevExpress.XtraEditors.SimpleButton();
			this.groupSubEntities = new DevExpress.XtraEditors.GroupControl();
			this.buttonImportActivities = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportClearedActivities = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportHistory = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportNotes = new DevExpress.XtraEditors.SimpleButton();
			this.buttonSecondary = new DevExpress.XtraEditors.SimpleButton();
			this.buttonEmail = new DevExpress.XtraEditors.SimpleButton();
			this.buttonPhone = new DevExpress.XtraEditors.SimpleButton();
			this.groupRelations = new DevExpress.XtraEditors.GroupControl();
			this.buttonImportCompanyMembership = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportGroupMembership = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOppMembership = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOppStatus = new DevExpress.XtraEditors.SimpleButton();
			this.buttonImportRelationships = new DevExpress.XtraEditors.SimpleButton();
			this.buttonPrivateRecords = new DevExpress.XtraEditors.SimpleButton();
			this.checkNoActLogin = new DevExpress.XtraEditors.CheckEdit();
			this.checkImportClearedActivities = new DevExpress.XtraEditors.CheckEdit();
			this.checkStripRtfHtml = new DevExpress.XtraEditors.CheckEdit();
			this.checkDontIDMatch = new DevExpress.XtraEditors.CheckEdit();
			this.checkRemoveExistingUIDLOGFiles = new DevExpress.XtraEditors.CheckEdit();
			this.checkSkipRecords = new DevExpress.XtraEditors.CheckEdit();
			this.labelMatchRecords = new System.Windows.Forms.Label();
			this.spinRecordSkip = new DevExpress.XtraEditors.SpinEdit();
			this.buttonShowClearedActivities = new DevExpress.XtraEditors.SimpleButton();
			this.buttonReindexDatabase = new DevExpress.XtraEditors.SimpleButton();
			this.buttonBackupDatabase = new DevExpress.XtraEditors.SimpleButton();
			this.buttonDeleteTempFiles = new DevExpress.XtraEditors.SimpleButton();
			this.labelTempFileData = new DevExpress.XtraEditors.LabelControl();
			this.buttonExportOriginalIDs = new DevExpress.XtraEditors.SimpleButton();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonStripRTFHTMLCodes = new DevExpress.XtraEditors.SimpleButton();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonImages = new DevExpress.XtraEditors.SimpleButton();
			this.label5 = new System.Windows.Forms.Label();
			this.buttonCreateBlankAttachments = new DevExpress.XtraEditors.SimpleButton();
			this.label6 = new System.Windows.Forms.Label();
			this.buttonTestProcedures = new DevExpress.XtraEditors.SimpleButton();
			this.textLicenseData = new System.Windows.Forms.TextBox();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.hyperlinkKeystroke = new DevExpress.XtraEditors.HyperlinkLabelControl();
			this.labelCopyright = new DevExpress.XtraEditors.LabelControl();
			this.buttonAbout = new DevExpress.XtraEditors.SimpleButton();
			this.buttonHelpManual = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOnlineSupport = new DevExpress.XtraEditors.SimpleButton();
			this.buttonContactSupport = new DevExpress.XtraEditors.SimpleButton();
			this.buttonKeystrokeProducts = new DevExpress.XtraEditors.SimpleButton();
			this.buttonDeactivate = new DevExpress.XtraEditors.SimpleButton();
			this.linkSupport = new DevExpress.XtraEditors.HyperlinkLabelControl();
			this.linkService = new DevExpress.XtraEditors.HyperlinkLabelControl();
			((System.ComponentModel.ISupportInitialize)(this.pictureLogo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourceDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourceUsername.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourcePassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourceDBTag.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textDestDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textDestUsername.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textDestPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonCSVTempLocation.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureDatabases.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkNoActLogin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkImportClearedActivities.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkStripRtfHtml.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkDontIDMatch.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkRemoveExistingUIDLOGFiles.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkSkipRecords.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinRecordSkip.Properties)).BeginInit();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.xtraTabControl.SuspendLayout();
			this.tabPageACTDatabases.SuspendLayout();
			this.tabPageAdvancedImport.SuspendLayout();
			this.xtraPageOptions.SuspendLayout();
			this.tabPageTools.SuspendLayout();
			this.tabPageHelpAbout.SuspendLayout();
			this.groupControl1.SuspendLayout();
			this.groupControl2.SuspendLayout();
			this.groupControl3.SuspendLayout();
			this.groupBasics.SuspendLayout();
			this.groupMainEntities.SuspendLayout();
			this.groupSubEntities.SuspendLayout();
			this.groupRelations.SuspendLayout();
			this.SuspendLayout();
			// 
			// defaultLookAndFeel1
			// 
			this.defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2013";
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.pictureLogo);
			this.panelTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(784, 70);
			this.panelTop.TabIndex = 0;
			// 
			// pictureLogo
			// 
			this.pictureLogo.EditValue = resources.GetObject("pictureLogo.EditValue");
			this.pictureLogo.Location = new System.Drawing.Point(12, 6);
			this.pictureLogo.Name = "pictureLogo";
			this.pictureLogo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureLogo.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
			this.pictureLogo.Size = new System.Drawing.Size(260, 58);
			this.pictureLogo.TabIndex = 0;
			this.pictureLogo.Click += new System.EventHandler(this.pictureLogo_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonExit);
			this.panelBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(784, 46);
			this.panelBottom.TabIndex = 1;
			// 
			// buttonExit
			// 
			this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExit.Location = new System.Drawing.Point(676, 8);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(96, 30);
			this.buttonExit.TabIndex = 0;
			this.buttonExit.Text = "E&xit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.SelectedTabPage = this.tabPageACTDatabases;
			this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageACTDatabases,
            this.tabPageAdvancedImport,
            this.xtraPageOptions,
            this.tabPageTools,
            this.tabPageHelpAbout});
			this.xtraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraTabControl.Name = "xtraTabControl";
			this.xtraTabControl.Size = new System.Drawing.Size(784, 445);
			this.xtraTabControl.TabIndex = 2;
			this.xtraTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl_SelectedPageChanged);
			// 
			// tabPageACTDatabases
			// 
			this.tabPageACTDatabases.Controls.Add(this.buttonBackup);
			this.tabPageACTDatabases.Controls.Add(this.buttonSaveSetup);
			this.tabPageACTDatabases.Controls.Add(this.buttonImportFromCSV);
			this.tabPageACTDatabases.Controls.Add(this.buttonImportFromExcel);
			this.tabPageACTDatabases.Controls.Add(this.buttonImportAll);
			this.tabPageACTDatabases.Controls.Add(this.buttonExportData);
			this.tabPageACTDatabases.Controls.Add(this.labelControl9);
			this.tabPageACTDatabases.Controls.Add(this.labelControl8);
			this.tabPageACTDatabases.Controls.Add(this.pictureDatabases);
			this.tabPageACTDatabases.Controls.Add(this.groupControl3);
			this.tabPageACTDatabases.Controls.Add(this.groupControl2);
			this.tabPageACTDatabases.Controls.Add(this.groupControl1);
			this.tabPageACTDatabases.Name = "tabPageACTDatabases";
			this.tabPageACTDatabases.Size = new System.Drawing.Size(778, 417);
			this.tabPageACTDatabases.Text = "Databases and Setup";
			// 
			// tabPageAdvancedImport
			// 
			this.tabPageAdvancedImport.Controls.Add(this.groupRelations);
			this.tabPageAdvancedImport.Controls.Add(this.groupSubEntities);
			this.tabPageAdvancedImport.Controls.Add(this.groupMainEntities);
			this.tabPageAdvancedImport.Controls.Add(this.groupBasics);
			this.tabPageAdvancedImport.Name = "tabPageAdvancedImport";
			this.tabPageAdvancedImport.PageVisible = false;
			this.tabPageAdvancedImport.Size = new System.Drawing.Size(778, 417);
			this.tabPageAdvancedImport.Text = "Advanced Import";
			// 
			// xtraPageOptions
			// 
			this.xtraPageOptions.Controls.Add(this.spinRecordSkip);
			this.xtraPageOptions.Controls.Add(this.labelMatchRecords);
			this.xtraPageOptions.Controls.Add(this.checkSkipRecords);
			this.xtraPageOptions.Controls.Add(this.checkRemoveExistingUIDLOGFiles);
			this.xtraPageOptions.Controls.Add(this.checkDontIDMatch);
			this.xtraPageOptions.Controls.Add(this.checkStripRtfHtml);
			this.xtraPageOptions.Controls.Add(this.checkImportClearedActivities);
			this.xtraPageOptions.Controls.Add(this.checkNoActLogin);
			this.xtraPageOptions.Name = "xtraPageOptions";
			this.xtraPageOptions.Size = new System.Drawing.Size(778, 417);
			this.xtraPageOptions.Text = "Options";
			// 
			// tabPageTools
			// 
			this.tabPageTools.Controls.Add(this.buttonTestProcedures);
			this.tabPageTools.Controls.Add(this.label6);
			this.tabPageTools.Controls.Add(this.buttonCreateBlankAttachments);
			this.tabPageTools.Controls.Add(this.label5);
			this.tabPageTools.Controls.Add(this.buttonImages);
			this.tabPageTools.Controls.Add(this.label4);
			this.tabPageTools.Controls.Add(this.buttonStripRTFHTMLCodes);
			this.tabPageTools.Controls.Add(this.label3);
			this.tabPageTools.Controls.Add(this.buttonExportOriginalIDs);
			this.tabPageTools.Controls.Add(this.labelTempFileData);
			this.tabPageTools.Controls.Add(this.buttonDeleteTempFiles);
			this.tabPageTools.Controls.Add(this.buttonBackupDatabase);
			this.tabPageTools.Controls.Add(this.buttonReindexDatabase);
			this.tabPageTools.Controls.Add(this.buttonShowClearedActivities);
			this.tabPageTools.Name = "tabPageTools";
			this.tabPageTools.Size = new System.Drawing.Size(778, 417);
			this.tabPageTools.Text = "Tools";
			// 
			// tabPageHelpAbout
			// 
			this.tabPageHelpAbout.Controls.Add(this.linkService);
			this.tabPageHelpAbout.Controls.Add(this.linkSupport);
			this.tabPageHelpAbout.Controls.Add(this.buttonDeactivate);
			this.tabPageHelpAbout.Controls.Add(this.buttonKeystrokeProducts);
			this.tabPageHelpAbout.Controls.Add(this.buttonContactSupport);
			this.tabPageHelpAbout.Controls.Add(this.buttonOnlineSupport);
			this.tabPageHelpAbout.Controls.Add(this.buttonHelpManual);
			this.tabPageHelpAbout.Controls.Add(this.buttonAbout);
			this.tabPageHelpAbout.Controls.Add(this.labelCopyright);
			this.tabPageHelpAbout.Controls.Add(this.hyperlinkKeystroke);
			this.tabPageHelpAbout.Controls.Add(this.labelControl12);
			this.tabPageHelpAbout.Controls.Add(this.textLicenseData);
			this.tabPageHelpAbout.Name = "tabPageHelpAbout";
			this.tabPageHelpAbout.Size = new System.Drawing.Size(778, 417);
			this.tabPageHelpAbout.Text = "Help / About";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.textSourceDBTag);
			this.groupControl1.Controls.Add(this.labelControl11);
			this.groupControl1.Controls.Add(this.textSourcePassword);
			this.groupControl1.Controls.Add(this.labelControl3);
			this.groupControl1.Controls.Add(this.textSourceUsername);
			this.groupControl1.Controls.Add(this.labelControl2);
			this.groupControl1.Controls.Add(this.textSourceDatabase);
			this.groupControl1.Controls.Add(this.labelControl1);
			this.groupControl1.Location = new System.Drawing.Point(12, 12);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(370, 150);
			this.groupControl1.TabIndex = 0;
			this.groupControl1.Text = "Source Act! Database (export)";
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(12, 33);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Database:";
			// 
			// textSourceDatabase
			// 
			this.textSourceDatabase.Location = new System.Drawing.Point(100, 30);
			this.textSourceDatabase.Name = "textSourceDatabase";
			this.textSourceDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.textSourceDatabase.Size = new System.Drawing.Size(255, 20);
			this.textSourceDatabase.TabIndex = 1;
			this.textSourceDatabase.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.textSourceDatabase_ButtonClick);
			this.textSourceDatabase.TextChanged += new System.EventHandler(this.textSourceDatabase_TextChanged);
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(12, 61);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "Username:";
			// 
			// textSourceUsername
			// 
			this.textSourceUsername.Location = new System.Drawing.Point(100, 58);
			this.textSourceUsername.Name = "textSourceUsername";
			this.textSourceUsername.Size = new System.Drawing.Size(255, 20);
			this.textSourceUsername.TabIndex = 3;
			this.textSourceUsername.TextChanged += new System.EventHandler(this.textSourceDatabase_TextChanged);
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(12, 89);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.TabIndex = 4;
			this.labelControl3.Text = "Password:";
			// 
			// textSourcePassword
			// 
			this.textSourcePassword.Location = new System.Drawing.Point(100, 86);
			this.textSourcePassword.Name = "textSourcePassword";
			this.textSourcePassword.Properties.PasswordChar = '*';
			this.textSourcePassword.Size = new System.Drawing.Size(255, 20);
			this.textSourcePassword.TabIndex = 5;
			// 
			// labelControl11
			// 
			this.labelControl11.Location = new System.Drawing.Point(12, 117);
			this.labelControl11.Name = "labelControl11";
			this.labelControl11.TabIndex = 6;
			this.labelControl11.Text = "Database tag:";
			// 
			// textSourceDBTag
			// 
			this.textSourceDBTag.Location = new System.Drawing.Point(100, 114);
			this.textSourceDBTag.Name = "textSourceDBTag";
			this.textSourceDBTag.Size = new System.Drawing.Size(255, 20);
			this.textSourceDBTag.TabIndex = 7;
			// 
			// groupControl2
			// 
			this.groupControl2.Controls.Add(this.textDestPassword);
			this.groupControl2.Controls.Add(this.labelControl4);
			this.groupControl2.Controls.Add(this.textDestUsername);
			this.groupControl2.Controls.Add(this.labelControl5);
			this.groupControl2.Controls.Add(this.textDestDatabase);
			this.groupControl2.Controls.Add(this.labelControl6);
			this.groupControl2.Location = new System.Drawing.Point(396, 12);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(370, 150);
			this.groupControl2.TabIndex = 1;
			this.groupControl2.Text = "Destination Act! Database (import)";
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(12, 33);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.TabIndex = 0;
			this.labelControl6.Text = "Database:";
			// 
			// textDestDatabase
			// 
			this.textDestDatabase.Location = new System.Drawing.Point(100, 30);
			this.textDestDatabase.Name = "textDestDatabase";
			this.textDestDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.textDestDatabase.Size = new System.Drawing.Size(255, 20);
			this.textDestDatabase.TabIndex = 1;
			this.textDestDatabase.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.textDestDatabase_ButtonClick);
			this.textDestDatabase.TextChanged += new System.EventHandler(this.textDestDatabase_TextChanged);
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(12, 61);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.TabIndex = 2;
			this.labelControl5.Text = "Username:";
			// 
			// textDestUsername
			// 
			this.textDestUsername.Location = new System.Drawing.Point(100, 58);
			this.textDestUsername.Name = "textDestUsername";
			this.textDestUsername.Size = new System.Drawing.Size(255, 20);
			this.textDestUsername.TabIndex = 3;
			this.textDestUsername.TextChanged += new System.EventHandler(this.textDestDatabase_TextChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(12, 89);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.TabIndex = 4;
			this.labelControl4.Text = "Password:";
			// 
			// textDestPassword
			// 
			this.textDestPassword.Location = new System.Drawing.Point(100, 86);
			this.textDestPassword.Name = "textDestPassword";
			this.textDestPassword.Properties.PasswordChar = '*';
			this.textDestPassword.Size = new System.Drawing.Size(255, 20);
			this.textDestPassword.TabIndex = 5;
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.labelDatabaseInLocation);
			this.groupControl3.Controls.Add(this.labelControl10);
			this.groupControl3.Controls.Add(this.buttonCSVTempLocation);
			this.groupControl3.Controls.Add(this.labelControl7);
			this.groupControl3.Location = new System.Drawing.Point(12, 172);
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.Size = new System.Drawing.Size(754, 90);
			this.groupControl3.TabIndex = 2;
			this.groupControl3.Text = "Import Files Folder";
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(12, 33);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.TabIndex = 0;
			this.labelControl7.Text = "Folder:";
			// 
			// buttonCSVTempLocation
			// 
			this.buttonCSVTempLocation.Location = new System.Drawing.Point(100, 30);
			this.buttonCSVTempLocation.Name = "buttonCSVTempLocation";
			this.buttonCSVTempLocation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonCSVTempLocation.Size = new System.Drawing.Size(640, 20);
			this.buttonCSVTempLocation.TabIndex = 1;
			this.buttonCSVTempLocation.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonCSVTempLocation_ButtonClick);
			this.buttonCSVTempLocation.TextChanged += new System.EventHandler(this.textSourceDatabase_TextChanged);
			// 
			// labelControl10
			// 
			this.labelControl10.Location = new System.Drawing.Point(12, 62);
			this.labelControl10.Name = "labelControl10";
			this.labelControl10.TabIndex = 2;
			this.labelControl10.Text = "Database in folder:";
			// 
			// labelDatabaseInLocation
			// 
			this.labelDatabaseInLocation.Location = new System.Drawing.Point(120, 62);
			this.labelDatabaseInLocation.Name = "labelDatabaseInLocation";
			this.labelDatabaseInLocation.TabIndex = 3;
			this.labelDatabaseInLocation.Text = "";
			// 
			// pictureDatabases
			// 
			this.pictureDatabases.EditValue = resources.GetObject("pictureDatabases.EditValue");
			this.pictureDatabases.Location = new System.Drawing.Point(12, 274);
			this.pictureDatabases.Name = "pictureDatabases";
			this.pictureDatabases.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pictureDatabases.Size = new System.Drawing.Size(120, 120);
			this.pictureDatabases.TabIndex = 3;
			this.pictureDatabases.DoubleClick += new System.EventHandler(this.pictureDatabases_DoubleClick);
			// 
			// labelControl8
			// 
			this.labelControl8.Location = new System.Drawing.Point(150, 280);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.TabIndex = 4;
			this.labelControl8.Text = "1. Export the source database into the import files folder.";
			// 
			// labelControl9
			// 
			this.labelControl9.Location = new System.Drawing.Point(150, 340);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.TabIndex = 5;
			this.labelControl9.Text = "2. Import the files of the folder into the destination database.";
			// 
			// buttonExportData
			// 
			this.buttonExportData.Enabled = false;
			this.buttonExportData.Location = new System.Drawing.Point(150, 300);
			this.buttonExportData.Name = "buttonExportData";
			this.buttonExportData.Size = new System.Drawing.Size(150, 30);
			this.buttonExportData.TabIndex = 6;
			this.buttonExportData.Text = "&Export Data";
			this.buttonExportData.Click += new System.EventHandler(this.buttonExportData_Click);
			// 
			// buttonImportAll
			// 
			this.buttonImportAll.Enabled = false;
			this.buttonImportAll.Location = new System.Drawing.Point(150, 360);
			this.buttonImportAll.Name = "buttonImportAll";
			this.buttonImportAll.Size = new System.Drawing.Size(150, 30);
			this.buttonImportAll.TabIndex = 7;
			this.buttonImportAll.Text = "&Import All";
			this.buttonImportAll.Click += new System.EventHandler(this.buttonImportAll_Click);
			// 
			// buttonImportFromExcel
			// 
			this.buttonImportFromExcel.Enabled = false;
			this.buttonImportFromExcel.Location = new System.Drawing.Point(310, 360);
			this.buttonImportFromExcel.Name = "buttonImportFromExcel";
			this.buttonImportFromExcel.Size = new System.Drawing.Size(150, 30);
			this.buttonImportFromExcel.TabIndex = 8;
			this.buttonImportFromExcel.Text = "Import from E&xcel";
			this.buttonImportFromExcel.Click += new System.EventHandler(this.buttonImportFromExcel_Click);
			// 
			// buttonImportFromCSV
			// 
			this.buttonImportFromCSV.Enabled = false;
			this.buttonImportFromCSV.Location = new System.Drawing.Point(470, 360);
			this.buttonImportFromCSV.Name = "buttonImportFromCSV";
			this.buttonImportFromCSV.Size = new System.Drawing.Size(150, 30);
			this.buttonImportFromCSV.TabIndex = 9;
			this.buttonImportFromCSV.Text = "Import from &CSV";
			this.buttonImportFromCSV.Click += new System.EventHandler(this.buttonImportFromCSV_Click);
			// 
			// buttonSaveSetup
			// 
			this.buttonSaveSetup.Location = new System.Drawing.Point(626, 300);
			this.buttonSaveSetup.Name = "buttonSaveSetup";
			this.buttonSaveSetup.Size = new System.Drawing.Size(140, 30);
			this.buttonSaveSetup.TabIndex = 10;
			this.buttonSaveSetup.Text = "&Save Setup";
			this.buttonSaveSetup.Click += new System.EventHandler(this.buttonSaveSetup_Click);
			// 
			// buttonBackup
			// 
			this.buttonBackup.Location = new System.Drawing.Point(626, 360);
			this.buttonBackup.Name = "buttonBackup";
			this.buttonBackup.Size = new System.Drawing.Size(140, 30);
			this.buttonBackup.TabIndex = 11;
			this.buttonBackup.Text = "&Backup Destination";
			this.buttonBackup.Click += new System.EventHandler(this.buttonBackup_Click);
			// 
			// groupBasics
			// 
			this.groupBasics.Controls.Add(this.buttonLayouts);
			this.groupBasics.Controls.Add(this.buttonFieldPicklists);
			this.groupBasics.Controls.Add(this.buttonImportResources);
			this.groupBasics.Controls.Add(this.buttonImportActivityTypes);
			this.groupBasics.Controls.Add(this.buttonImportProcesses);
			this.groupBasics.Controls.Add(this.buttonImportPicklists);
			this.groupBasics.Controls.Add(this.buttonImportUsers);
			this.groupBasics.Location = new System.Drawing.Point(12, 12);
			this.groupBasics.Name = "groupBasics";
			this.groupBasics.Size = new System.Drawing.Size(180, 300);
			this.groupBasics.TabIndex = 0;
			this.groupBasics.Text = "Basics";
			// 
			// buttonImportUsers
			// 
			this.buttonImportUsers.Location = new System.Drawing.Point(10, 30);
			this.buttonImportUsers.Name = "buttonImportUsers";
			this.buttonImportUsers.Size = new System.Drawing.Size(160, 30);
			this.buttonImportUsers.TabIndex = 0;
			this.buttonImportUsers.Text = "Users / Teams";
			this.buttonImportUsers.Click += new System.EventHandler(this.buttonImportUsers_Click);
			// 
			// buttonImportPicklists
			// 
			this.buttonImportPicklists.Location = new System.Drawing.Point(10, 68);
			this.buttonImportPicklists.Name = "buttonImportPicklists";
			this.buttonImportPicklists.Size = new System.Drawing.Size(160, 30);
			this.buttonImportPicklists.TabIndex = 1;
			this.buttonImportPicklists.Text = "Picklists";
			this.buttonImportPicklists.Click += new System.EventHandler(this.buttonImportPicklists_Click);
			// 
			// buttonImportProcesses
			// 
			this.buttonImportProcesses.Location = new System.Drawing.Point(10, 106);
			this.buttonImportProcesses.Name = "buttonImportProcesses";
			this.buttonImportProcesses.Size = new System.Drawing.Size(160, 30);
			this.buttonImportProcesses.TabIndex = 2;
			this.buttonImportProcesses.Text = "Processes";
			this.buttonImportProcesses.Click += new System.EventHandler(this.buttonImportProcesses_Click);
			// 
			// buttonImportActivityTypes
			// 
			this.buttonImportActivityTypes.Location = new System.Drawing.Point(10, 144);
			this.buttonImportActivityTypes.Name = "buttonImportActivityTypes";
			this.buttonImportActivityTypes.Size = new System.Drawing.Size(160, 30);
			this.buttonImportActivityTypes.TabIndex = 3;
			this.buttonImportActivityTypes.Text = "Activity Types";
			this.buttonImportActivityTypes.Click += new System.EventHandler(this.buttonImportActivityTypes_Click);
			// 
			// buttonImportResources
			// 
			this.buttonImportResources.Location = new System.Drawing.Point(10, 182);
			this.buttonImportResources.Name = "buttonImportResources";
			this.buttonImportResources.Size = new System.Drawing.Size(160, 30);
			this.buttonImportResources.TabIndex = 4;
			this.buttonImportResources.Text = "Resources";
			this.buttonImportResources.Click += new System.EventHandler(this.buttonImportResources_Click);
			// 
			// buttonFieldPicklists
			// 
			this.buttonFieldPicklists.Location = new System.Drawing.Point(10, 220);
			this.buttonFieldPicklists.Name = "buttonFieldPicklists";
			this.buttonFieldPicklists.Size = new System.Drawing.Size(160, 30);
			this.buttonFieldPicklists.TabIndex = 5;
			this.buttonFieldPicklists.Text = "Field Picklists";
			this.buttonFieldPicklists.Click += new System.EventHandler(this.buttonFieldPicklists_Click);
			// 
			// buttonLayouts
			// 
			this.buttonLayouts.Location = new System.Drawing.Point(10, 258);
			this.buttonLayouts.Name = "buttonLayouts";
			this.buttonLayouts.Size = new System.Drawing.Size(160, 30);
			this.buttonLayouts.TabIndex = 6;
			this.buttonLayouts.Text = "Layouts";
			this.buttonLayouts.Click += new System.EventHandler(this.buttonLayouts_Click);
			// 
			// groupMainEntities
			// 
			this.groupMainEntities.Controls.Add(this.buttonCustomTables);
			this.groupMainEntities.Controls.Add(this.buttonProductServices);
			this.groupMainEntities.Controls.Add(this.buttonProducts);
			this.groupMainEntities.Controls.Add(this.buttonImportOpportunities);
			this.groupMainEntities.Controls.Add(this.buttonImportGroups);
			this.groupMainEntities.Controls.Add(this.buttonImportCompanies);
			this.groupMainEntities.Controls.Add(this.buttonImportContacts);
			this.groupMainEntities.Location = new System.Drawing.Point(202, 12);
			this.groupMainEntities.Name = "groupMainEntities";
			this.groupMainEntities.Size = new System.Drawing.Size(180, 300);
			this.groupMainEntities.TabIndex = 1;
			this.groupMainEntities.Text = "Main Entities";
			// 
			// buttonImportContacts
			// 
			this.buttonImportContacts.Location = new System.Drawing.Point(10, 30);
			this.buttonImportContacts.Name = "buttonImportContacts";
			this.buttonImportContacts.Size = new System.Drawing.Size(160, 30);
			this.buttonImportContacts.TabIndex = 0;
			this.buttonImportContacts.Text = "Contacts";
			this.buttonImportContacts.Click += new System.EventHandler(this.buttonImportContacts_Click);
			// 
			// buttonImportCompanies
			// 
			this.buttonImportCompanies.Location = new System.Drawing.Point(10, 68);
			this.buttonImportCompanies.Name = "buttonImportCompanies";
			this.buttonImportCompanies.Size = new System.Drawing.Size(160, 30);
			this.buttonImportCompanies.TabIndex = 1;
			this.buttonImportCompanies.Text = "Companies";
			this.buttonImportCompanies.Click += new System.EventHandler(this.buttonImportCompanies_Click);
			// 
			// buttonImportGroups
			// 
			this.buttonImportGroups.Location = new System.Drawing.Point(10, 106);
			this.buttonImportGroups.Name = "buttonImportGroups";
			this.buttonImportGroups.Size = new System.Drawing.Size(160, 30);
			this.buttonImportGroups.TabIndex = 2;
			this.buttonImportGroups.Text = "Groups";
			this.buttonImportGroups.Click += new System.EventHandler(this.buttonImportGroups_Click);
			// 
			// buttonImportOpportunities
			// 
			this.buttonImportOpportunities.Location = new System.Drawing.Point(10, 144);
			this.buttonImportOpportunities.Name = "buttonImportOpportunities";
			this.buttonImportOpportunities.Size = new System.Drawing.Size(160, 30);
			this.buttonImportOpportunities.TabIndex = 3;
			this.buttonImportOpportunities.Text = "Opportunities";
			this.buttonImportOpportunities.Click += new System.EventHandler(this.buttonImportOpportunities_Click);
			// 
			// buttonProducts
			// 
			this.buttonProducts.Location = new System.Drawing.Point(10, 182);
			this.buttonProducts.Name = "buttonProducts";
			this.buttonProducts.Size = new System.Drawing.Size(160, 30);
			this.buttonProducts.TabIndex = 4;
			this.buttonProducts.Text = "Products";
			this.buttonProducts.Click += new System.EventHandler(this.buttonProducts_Click);
			// 
			// buttonProductServices
			// 
			this.buttonProductServices.Location = new System.Drawing.Point(10, 220);
			this.buttonProductServices.Name = "buttonProductServices";
			this.buttonProductServices.Size = new System.Drawing.Size(160, 30);
			this.buttonProductServices.TabIndex = 5;
			this.buttonProductServices.Text = "Product / Services";
			this.buttonProductServices.Click += new System.EventHandler(this.buttonProductServices_Click);
			// 
			// buttonCustomTables
			// 
			this.buttonCustomTables.Location = new System.Drawing.Point(10, 258);
			this.buttonCustomTables.Name = "buttonCustomTables";
			this.buttonCustomTables.Size = new System.Drawing.Size(160, 30);
			this.buttonCustomTables.TabIndex = 6;
			this.buttonCustomTables.Text = "Custom Tables";
			this.buttonCustomTables.Click += new System.EventHandler(this.buttonCustomTables_Click);
			// 
			// groupSubEntities
			// 
			this.groupSubEntities.Controls.Add(this.buttonPhone);
			this.groupSubEntities.Controls.Add(this.buttonEmail);
			this.groupSubEntities.Controls.Add(this.buttonSecondary);
			this.groupSubEntities.Controls.Add(this.buttonImportNotes);
			this.groupSubEntities.Controls.Add(this.buttonImportHistory);
			this.groupSubEntities.Controls.Add(this.buttonImportClearedActivities);
			this.groupSubEntities.Controls.Add(this.buttonImportActivities);
			this.groupSubEntities.Location = new System.Drawing.Point(392, 12);
			this.groupSubEntities.Name = "groupSubEntities";
			this.groupSubEntities.Size = new System.Drawing.Size(180, 300);
			this.groupSubEntities.TabIndex = 2;
			this.groupSubEntities.Text = "Sub Entities";
			// 
			// buttonImportActivities
			// 
			this.buttonImportActivities.Location = new System.Drawing.Point(10, 30);
			this.buttonImportActivities.Name = "buttonImportActivities";
			this.buttonImportActivities.Size = new System.Drawing.Size(160, 30);
			this.buttonImportActivities.TabIndex = 0;
			this.buttonImportActivities.Text = "Activities";
			this.buttonImportActivities.Click += new System.EventHandler(this.buttonImportActivities_Click);
			// 
			// buttonImportClearedActivities
			// 
			this.buttonImportClearedActivities.Location = new System.Drawing.Point(10, 68);
			this.buttonImportClearedActivities.Name = "buttonImportClearedActivities";
			this.buttonImportClearedActivities.Size = new System.Drawing.Size(160, 30);
			this.buttonImportClearedActivities.TabIndex = 1;
			this.buttonImportClearedActivities.Text = "Cleared Activities";
			this.buttonImportClearedActivities.Click += new System.EventHandler(this.buttonImportClearedActivities_Click);
			// 
			// buttonImportHistory
			// 
			this.buttonImportHistory.Location = new System.Drawing.Point(10, 106);
			this.buttonImportHistory.Name = "buttonImportHistory";
			this.buttonImportHistory.Size = new System.Drawing.Size(160, 30);
			this.buttonImportHistory.TabIndex = 2;
			this.buttonImportHistory.Text = "History";
			this.buttonImportHistory.Click += new System.EventHandler(this.buttonImportHistory_Click);
			// 
			// buttonImportNotes
			// 
			this.buttonImportNotes.Location = new System.Drawing.Point(10, 144);
			this.buttonImportNotes.Name = "buttonImportNotes";
			this.buttonImportNotes.Size = new System.Drawing.Size(160, 30);
			this.buttonImportNotes.TabIndex = 3;
			this.buttonImportNotes.Text = "Notes";
			this.buttonImportNotes.Click += new System.EventHandler(this.buttonImportNotes_Click);
			// 
			// buttonSecondary
			// 
			this.buttonSecondary.Location = new System.Drawing.Point(10, 182);
			this.buttonSecondary.Name = "buttonSecondary";
			this.buttonSecondary.Size = new System.Drawing.Size(160, 30);
			this.buttonSecondary.TabIndex = 4;
			this.buttonSecondary.Text = "Secondary Contacts";
			this.buttonSecondary.Click += new System.EventHandler(this.buttonSecondary_Click);
			// 
			// buttonEmail
			// 
			this.buttonEmail.Location = new System.Drawing.Point(10, 220);
			this.buttonEmail.Name = "buttonEmail";
			this.buttonEmail.Size = new System.Drawing.Size(160, 30);
			this.buttonEmail.TabIndex = 5;
			this.buttonEmail.Text = "E-mails";
			this.buttonEmail.Click += new System.EventHandler(this.buttonEmail_Click);
			// 
			// buttonPhone
			// 
			this.buttonPhone.Location = new System.Drawing.Point(10, 258);
			this.buttonPhone.Name = "buttonPhone";
			this.buttonPhone.Size = new System.Drawing.Size(160, 30);
			this.buttonPhone.TabIndex = 6;
			this.buttonPhone.Text = "Phones";
			this.buttonPhone.Click += new System.EventHandler(this.buttonPhone_Click);
			// 
			// groupRelations
			// 
			this.groupRelations.Controls.Add(this.buttonPrivateRecords);
			this.groupRelations.Controls.Add(this.buttonImportRelationships);
			this.groupRelations.Controls.Add(this.buttonOppStatus);
			this.groupRelations.Controls.Add(this.buttonOppMembership);
			this.groupRelations.Controls.Add(this.buttonImportGroupMembership);
			this.groupRelations.Controls.Add(this.buttonImportCompanyMembership);
			this.groupRelations.Location = new System.Drawing.Point(582, 12);
			this.groupRelations.Name = "groupRelations";
			this.groupRelations.Size = new System.Drawing.Size(180, 300);
			this.groupRelations.TabIndex = 3;
			this.groupRelations.Text = "Relations";
			// 
			// buttonImportCompanyMembership
			// 
			this.buttonImportCompanyMembership.Location = new System.Drawing.Point(10, 30);
			this.buttonImportCompanyMembership.Name = "buttonImportCompanyMembership";
			this.buttonImportCompanyMembership.Size = new System.Drawing.Size(160, 30);
			this.buttonImportCompanyMembership.TabIndex = 0;
			this.buttonImportCompanyMembership.Text = "Company Membership";
			this.buttonImportCompanyMembership.Click += new System.EventHandler(this.buttonImportCompanyMembership_Click);
			// 
			// buttonImportGroupMembership
			// 
			this.buttonImportGroupMembership.Location = new System.Drawing.Point(10, 68);
			this.buttonImportGroupMembership.Name = "buttonImportGroupMembership";
			this.buttonImportGroupMembership.Size = new System.Drawing.Size(160, 30);
			this.buttonImportGroupMembership.TabIndex = 1;
			this.buttonImportGroupMembership.Text = "Group Membership";
			this.buttonImportGroupMembership.Click += new System.EventHandler(this.buttonImportGroupMembership_Click);
			// 
			// buttonOppMembership
			// 
			this.buttonOppMembership.Location = new System.Drawing.Point(10, 106);
			this.buttonOppMembership.Name = "buttonOppMembership";
			this.buttonOppMembership.Size = new System.Drawing.Size(160, 30);
			this.buttonOppMembership.TabIndex = 2;
			this.buttonOppMembership.Text = "Opportunity Membership";
			this.buttonOppMembership.Click += new System.EventHandler(this.buttonOppMembership_Click);
			// 
			// buttonOppStatus
			// 
			this.buttonOppStatus.Location = new System.Drawing.Point(10, 144);
			this.buttonOppStatus.Name = "buttonOppStatus";
			this.buttonOppStatus.Size = new System.Drawing.Size(160, 30);
			this.buttonOppStatus.TabIndex = 3;
			this.buttonOppStatus.Text = "Opportunity Status";
			this.buttonOppStatus.Click += new System.EventHandler(this.buttonOppStatus_Click);
			// 
			// buttonImportRelationships
			// 
			this.buttonImportRelationships.Location = new System.Drawing.Point(10, 182);
			this.buttonImportRelationships.Name = "buttonImportRelationships";
			this.buttonImportRelationships.Size = new System.Drawing.Size(160, 30);
			this.buttonImportRelationships.TabIndex = 4;
			this.buttonImportRelationships.Text = "Relationships";
			this.buttonImportRelationships.Click += new System.EventHandler(this.buttonImportRelationships_Click);
			// 
			// buttonPrivateRecords
			// 
			this.buttonPrivateRecords.Location = new System.Drawing.Point(10, 220);
			this.buttonPrivateRecords.Name = "buttonPrivateRecords";
			this.buttonPrivateRecords.Size = new System.Drawing.Size(160, 30);
			this.buttonPrivateRecords.TabIndex = 5;
			this.buttonPrivateRecords.Text = "Private Records";
			this.buttonPrivateRecords.Click += new System.EventHandler(this.buttonPrivateRecords_Click);
			// 
			// checkNoActLogin
			// 
			this.checkNoActLogin.Location = new System.Drawing.Point(12, 14);
			this.checkNoActLogin.Name = "checkNoActLogin";
			this.checkNoActLogin.Properties.Caption = "Export without the Act! login";
			this.checkNoActLogin.Size = new System.Drawing.Size(400, 19);
			this.checkNoActLogin.TabIndex = 0;
			// 
			// checkImportClearedActivities
			// 
			this.checkImportClearedActivities.Location = new System.Drawing.Point(12, 42);
			this.checkImportClearedActivities.Name = "checkImportClearedActivities";
			this.checkImportClearedActivities.Properties.Caption = "Import cleared activities";
			this.checkImportClearedActivities.Size = new System.Drawing.Size(400, 19);
			this.checkImportClearedActivities.TabIndex = 1;
			// 
			// checkStripRtfHtml
			// 
			this.checkStripRtfHtml.Location = new System.Drawing.Point(12, 70);
			this.checkStripRtfHtml.Name = "checkStripRtfHtml";
			this.checkStripRtfHtml.Properties.Caption = "Strip RTF and HTML codes from histories";
			this.checkStripRtfHtml.Size = new System.Drawing.Size(400, 19);
			this.checkStripRtfHtml.TabIndex = 2;
			// 
			// checkDontIDMatch
			// 
			this.checkDontIDMatch.Location = new System.Drawing.Point(12, 98);
			this.checkDontIDMatch.Name = "checkDontIDMatch";
			this.checkDontIDMatch.Properties.Caption = "Don't match records by ID";
			this.checkDontIDMatch.Size = new System.Drawing.Size(400, 19);
			this.checkDontIDMatch.TabIndex = 3;
			// 
			// checkRemoveExistingUIDLOGFiles
			// 
			this.checkRemoveExistingUIDLOGFiles.Location = new System.Drawing.Point(12, 126);
			this.checkRemoveExistingUIDLOGFiles.Name = "checkRemoveExistingUIDLOGFiles";
			this.checkRemoveExistingUIDLOGFiles.Properties.Caption = "Remove existing UID and LOG files before the export";
			this.checkRemoveExistingUIDLOGFiles.Size = new System.Drawing.Size(400, 19);
			this.checkRemoveExistingUIDLOGFiles.TabIndex = 4;
			// 
			// checkSkipRecords
			// 
			this.checkSkipRecords.Location = new System.Drawing.Point(12, 154);
			this.checkSkipRecords.Name = "checkSkipRecords";
			this.checkSkipRecords.Properties.Caption = "Skip records";
			this.checkSkipRecords.Size = new System.Drawing.Size(400, 19);
			this.checkSkipRecords.TabIndex = 5;
			// 
			// labelMatchRecords
			// 
			this.labelMatchRecords.AutoSize = true;
			this.labelMatchRecords.Location = new System.Drawing.Point(30, 186);
			this.labelMatchRecords.Name = "labelMatchRecords";
			this.labelMatchRecords.Size = new System.Drawing.Size(250, 13);
			this.labelMatchRecords.TabIndex = 6;
			this.labelMatchRecords.Text = "Number of records to skip:";
			// 
			// spinRecordSkip
			// 
			this.spinRecordSkip.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinRecordSkip.Location = new System.Drawing.Point(290, 183);
			this.spinRecordSkip.Name = "spinRecordSkip";
			this.spinRecordSkip.Properties.IsFloatValue = false;
			this.spinRecordSkip.Size = new System.Drawing.Size(100, 20);
			this.spinRecordSkip.TabIndex = 7;
			// 
			// buttonShowClearedActivities
			// 
			this.buttonShowClearedActivities.Location = new System.Drawing.Point(12, 14);
			this.buttonShowClearedActivities.Name = "buttonShowClearedActivities";
			this.buttonShowClearedActivities.Size = new System.Drawing.Size(200, 30);
			this.buttonShowClearedActivities.TabIndex = 0;
			this.buttonShowClearedActivities.Text = "Show Cleared Activities";
			this.buttonShowClearedActivities.Click += new System.EventHandler(this.buttonShowClearedActivities_Click);
			// 
			// buttonReindexDatabase
			// 
			this.buttonReindexDatabase.Location = new System.Drawing.Point(12, 54);
			this.buttonReindexDatabase.Name = "buttonReindexDatabase";
			this.buttonReindexDatabase.Size = new System.Drawing.Size(200, 30);
			this.buttonReindexDatabase.TabIndex = 1;
			this.buttonReindexDatabase.Text = "Reindex Database";
			this.buttonReindexDatabase.Click += new System.EventHandler(this.buttonReindexDatabase_Click);
			// 
			// buttonBackupDatabase
			// 
			this.buttonBackupDatabase.Location = new System.Drawing.Point(12, 94);
			this.buttonBackupDatabase.Name = "buttonBackupDatabase";
			this.buttonBackupDatabase.Size = new System.Drawing.Size(200, 30);
			this.buttonBackupDatabase.TabIndex = 2;
			this.buttonBackupDatabase.Text = "Backup Database";
			this.buttonBackupDatabase.Click += new System.EventHandler(this.buttonBackupDatabase_Click);
			// 
			// buttonDeleteTempFiles
			// 
			this.buttonDeleteTempFiles.Location = new System.Drawing.Point(12, 134);
			this.buttonDeleteTempFiles.Name = "buttonDeleteTempFiles";
			this.buttonDeleteTempFiles.Size = new System.Drawing.Size(200, 30);
			this.buttonDeleteTempFiles.TabIndex = 3;
			this.buttonDeleteTempFiles.Text = "Delete Temp Files";
			this.buttonDeleteTempFiles.Click += new System.EventHandler(this.buttonDeleteTempFiles_Click);
			// 
			// labelTempFileData
			// 
			this.labelTempFileData.Location = new System.Drawing.Point(222, 142);
			this.labelTempFileData.Name = "labelTempFileData";
			this.labelTempFileData.TabIndex = 4;
			this.labelTempFileData.Text = "";
			// 
			// buttonExportOriginalIDs
			// 
			this.buttonExportOriginalIDs.Location = new System.Drawing.Point(400, 14);
			this.buttonExportOriginalIDs.Name = "buttonExportOriginalIDs";
			this.buttonExportOriginalIDs.Size = new System.Drawing.Size(200, 30);
			this.buttonExportOriginalIDs.TabIndex = 5;
			this.buttonExportOriginalIDs.Text = "Export Original IDs";
			this.buttonExportOriginalIDs.Click += new System.EventHandler(this.buttonExportOriginalIDs_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(400, 46);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(360, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Writes the original record IDs of the destination contacts.";
			// 
			// buttonStripRTFHTMLCodes
			// 
			this.buttonStripRTFHTMLCodes.Location = new System.Drawing.Point(400, 74);
			this.buttonStripRTFHTMLCodes.Name = "buttonStripRTFHTMLCodes";
			this.buttonStripRTFHTMLCodes.Size = new System.Drawing.Size(200, 30);
			this.buttonStripRTFHTMLCodes.TabIndex = 7;
			this.buttonStripRTFHTMLCodes.Text = "Strip RTF / HTML Codes";
			this.buttonStripRTFHTMLCodes.Click += new System.EventHandler(this.buttonStripRTFHTMLCodes_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(400, 106);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(360, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Removes RTF and HTML codes from the exported history files.";
			// 
			// buttonImages
			// 
			this.buttonImages.Location = new System.Drawing.Point(400, 134);
			this.buttonImages.Name = "buttonImages";
			this.buttonImages.Size = new System.Drawing.Size(200, 30);
			this.buttonImages.TabIndex = 9;
			this.buttonImages.Text = "Import Images";
			this.buttonImages.Click += new System.EventHandler(this.buttonImages_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(400, 166);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(360, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = "Imports the exported images into the destination records.";
			// 
			// buttonCreateBlankAttachments
			// 
			this.buttonCreateBlankAttachments.Location = new System.Drawing.Point(400, 194);
			this.buttonCreateBlankAttachments.Name = "buttonCreateBlankAttachments";
			this.buttonCreateBlankAttachments.Size = new System.Drawing.Size(200, 30);
			this.buttonCreateBlankAttachments.TabIndex = 11;
			this.buttonCreateBlankAttachments.Text = "Create Blank Attachments";
			this.buttonCreateBlankAttachments.Click += new System.EventHandler(this.buttonCreateBlankAttachments_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(400, 226);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(360, 13);
			this.label6.TabIndex = 12;
			this.label6.Text = "Creates the attachment records of the exported attachments.";
			// 
			// buttonTestProcedures
			// 
			this.buttonTestProcedures.Location = new System.Drawing.Point(12, 274);
			this.buttonTestProcedures.Name = "buttonTestProcedures";
			this.buttonTestProcedures.Size = new System.Drawing.Size(200, 30);
			this.buttonTestProcedures.TabIndex = 13;
			this.buttonTestProcedures.Text = "Test Procedures";
			this.buttonTestProcedures.Click += new System.EventHandler(this.buttonTestProcedures_Click);
			// 
			// textLicenseData
			// 
			this.textLicenseData.Location = new System.Drawing.Point(12, 14);
			this.textLicenseData.Multiline = true;
			this.textLicenseData.Name = "textLicenseData";
			this.textLicenseData.ReadOnly = true;
			this.textLicenseData.Size = new System.Drawing.Size(420, 110);
			this.textLicenseData.TabIndex = 0;
			// 
			// labelControl12
			// 
			this.labelControl12.Location = new System.Drawing.Point(12, 140);
			this.labelControl12.Name = "labelControl12";
			this.labelControl12.TabIndex = 1;
			this.labelControl12.Text = "Web site:";
			// 
			// hyperlinkKeystroke
			// 
			this.hyperlinkKeystroke.Location = new System.Drawing.Point(70, 140);
			this.hyperlinkKeystroke.Name = "hyperlinkKeystroke";
			this.hyperlinkKeystroke.TabIndex = 2;
			this.hyperlinkKeystroke.Text = "www.vendor.example";
			this.hyperlinkKeystroke.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.hyperlinkKeystroke_HyperlinkClick);
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(12, 380);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.TabIndex = 3;
			this.labelCopyright.Text = "Copyright";
			// 
			// buttonAbout
			// 
			this.buttonAbout.Location = new System.Drawing.Point(566, 14);
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(200, 30);
			this.buttonAbout.TabIndex = 4;
			this.buttonAbout.Text = "&About";
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// buttonHelpManual
			// 
			this.buttonHelpManual.Location = new System.Drawing.Point(566, 54);
			this.buttonHelpManual.Name = "buttonHelpManual";
			this.buttonHelpManual.Size = new System.Drawing.Size(200, 30);
			this.buttonHelpManual.TabIndex = 5;
			this.buttonHelpManual.Text = "&Help Manual";
			this.buttonHelpManual.Click += new System.EventHandler(this.buttonHelpManual_Click);
			// 
			// buttonOnlineSupport
			// 
			this.buttonOnlineSupport.Location = new System.Drawing.Point(566, 94);
			this.buttonOnlineSupport.Name = "buttonOnlineSupport";
			this.buttonOnlineSupport.Size = new System.Drawing.Size(200, 30);
			this.buttonOnlineSupport.TabIndex = 6;
			this.buttonOnlineSupport.Text = "Online &Support";
			this.buttonOnlineSupport.Click += new System.EventHandler(this.buttonOnlineSupport_Click);
			// 
			// buttonContactSupport
			// 
			this.buttonContactSupport.Location = new System.Drawing.Point(566, 134);
			this.buttonContactSupport.Name = "buttonContactSupport";
			this.buttonContactSupport.Size = new System.Drawing.Size(200, 30);
			this.buttonContactSupport.TabIndex = 7;
			this.buttonContactSupport.Text = "&Contact Us";
			this.buttonContactSupport.Click += new System.EventHandler(this.buttonContactSupport_Click);
			// 
			// buttonKeystrokeProducts
			// 
			this.buttonKeystrokeProducts.Location = new System.Drawing.Point(566, 174);
			this.buttonKeystrokeProducts.Name = "buttonKeystrokeProducts";
			this.buttonKeystrokeProducts.Size = new System.Drawing.Size(200, 30);
			this.buttonKeystrokeProducts.TabIndex = 8;
			this.buttonKeystrokeProducts.Text = "&Products";
			this.buttonKeystrokeProducts.Click += new System.EventHandler(this.buttonKeystrokeProducts_Click);
			// 
			// buttonDeactivate
			// 
			this.buttonDeactivate.Location = new System.Drawing.Point(566, 214);
			this.buttonDeactivate.Name = "buttonDeactivate";
			this.buttonDeactivate.Size = new System.Drawing.Size(200, 30);
			this.buttonDeactivate.TabIndex = 9;
			this.buttonDeactivate.Text = "&Deactivate";
			this.buttonDeactivate.Click += new System.EventHandler(this.buttonDeactivate_Click);
			// 
			// linkSupport
			// 
			this.linkSupport.Location = new System.Drawing.Point(12, 170);
			this.linkSupport.Name = "linkSupport";
			this.linkSupport.TabIndex = 10;
			this.linkSupport.Text = "Create a support ticket";
			this.linkSupport.Click += new System.EventHandler(this.linkSupport_Click);
			// 
			// linkService
			// 
			this.linkService.Location = new System.Drawing.Point(12, 194);
			this.linkService.Name = "linkService";
			this.linkService.TabIndex = 11;
			this.linkService.Text = "Services and bundles";
			this.linkService.Click += new System.EventHandler(this.linkService_Click);
			// 
			// Main
			// 
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.xtraTabControl);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = AppInfo.FullAppName;
			this.Load += new System.EventHandler(this.Main_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureLogo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourceDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourceUsername.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourcePassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textSourceDBTag.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textDestDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textDestUsername.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textDestPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonCSVTempLocation.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureDatabases.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkNoActLogin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkImportClearedActivities.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkStripRtfHtml.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkDontIDMatch.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkRemoveExistingUIDLOGFiles.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkSkipRecords.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinRecordSkip.Properties)).EndInit();
			this.panelTop.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.xtraTabControl.ResumeLayout(false);
			this.tabPageACTDatabases.ResumeLayout(false);
			this.tabPageACTDatabases.PerformLayout();
			this.tabPageAdvancedImport.ResumeLayout(false);
			this.tabPageAdvancedImport.PerformLayout();
			this.xtraPageOptions.ResumeLayout(false);
			this.xtraPageOptions.PerformLayout();
			this.tabPageTools.ResumeLayout(false);
			this.tabPageTools.PerformLayout();
			this.tabPageHelpAbout.ResumeLayout(false);
			this.tabPageHelpAbout.PerformLayout();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			this.groupControl2.ResumeLayout(false);
			this.groupControl2.PerformLayout();
			this.groupControl3.ResumeLayout(false);
			this.groupControl3.PerformLayout();
			this.groupBasics.ResumeLayout(false);
			this.groupBasics.PerformLayout();
			this.groupMainEntities.ResumeLayout(false);
			this.groupMainEntities.PerformLayout();
			this.groupSubEntities.ResumeLayout(false);
			this.groupSubEntities.PerformLayout();
			this.groupRelations.ResumeLayout(false);
			this.groupRelations.PerformLayout();
			this.ResumeLayout(false);
		}


		#endregion

		internal static void SetLabelAutoSizeMode(LabelControl label, LabelAutoSizeMode mode) => label.AutoSizeMode = mode;

		internal static EditorButtonCollection GetButtons(RepositoryItemButtonEdit item) => item.Buttons;

		internal static EditorButton CreateEditorButton() => new EditorButton();

		internal static void AddEditorButtons(EditorButtonCollection buttons, EditorButton[] items) => buttons.AddRange(items);

		internal static void SetTextEditStyle(RepositoryItemButtonEdit item, TextEditStyles style) => item.TextEditStyle = style;

		internal static void AddButtonClickHandler(ButtonEdit edit, ButtonPressedEventHandler handler) => edit.ButtonClick += handler;

		internal static void AddTextChangedHandler(Control control, EventHandler handler) => control.TextChanged += handler;

		internal static void SetPasswordChar(RepositoryItemTextEdit item, char passwordChar) => item.PasswordChar = passwordChar;

		internal static void SetAutoSize(Control control, bool value) => control.AutoSize = value;

		internal static EditorButton CreatePredefinedEditorButton(ButtonPredefines kind) => new EditorButton(kind);

		internal static void SetIsFloatValue(RepositoryItemSpinEdit item, bool value) => item.IsFloatValue = value;

		internal static MaskProperties GetMask(RepositoryItemTextEdit item) => item.Mask;

		internal static void SetEditMask(MaskProperties mask, string editMask) => mask.EditMask = editMask;

		internal static string GetResourceString(ResourceManager resources, string name) => resources.GetString(name);

		internal static AppearanceObject GetAppearance(BaseStyleControl control) => control.Appearance;

		internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte charSet) => new Font(familyName, emSize, style, unit, charSet);

		internal static void SetAppearanceFont(AppearanceObject appearance, Font font) => appearance.Font = font;

		internal static void SetAppearanceForeColor(AppearanceObject appearance, Color color) => appearance.ForeColor = color;

		internal static void SetUseFont(AppearanceOptions options, bool value) => options.UseFont = value;

		internal static void SetUseForeColor(AppearanceOptions options, bool value) => options.UseForeColor = value;

		internal static UserLookAndFeel GetLookAndFeel(BaseControl control) => control.LookAndFeel;

		internal static void SetSkinName(UserLookAndFeel lookAndFeel, string skinName) => lookAndFeel.SkinName = skinName;

		internal static void SetShowFocusRectangle(SimpleButton button, DefaultBoolean value) => button.ShowFocusRectangle = value;

		internal static void SetAllowFocus(SimpleButton button, bool value) => button.AllowFocus = value;

		internal static void SetDialogResult(BaseButton button, DialogResult result) => button.DialogResult = result;

		internal static void SetMultiline(TextBoxBase textBox, bool value) => textBox.Multiline = value;

		internal static void SetReadOnly(TextBoxBase textBox, bool value) => textBox.ReadOnly = value;

		internal static LabelControlAppearanceObject GetLabelAppearance(LabelControl label) => label.Appearance;

		internal static LabelControlAppearanceOptions GetLabelAppearanceOptions(LabelControlAppearanceObject appearance) => appearance.Options;

		internal static void SetMargin(Control control, Padding margin) => control.Margin = margin;

		internal static Font CreateSimpleFont(string familyName, float emSize) => new Font(familyName, emSize);

		internal static void SetUseTextOptions(AppearanceOptions options, bool value) => options.UseTextOptions = value;

		internal static TextOptions GetTextOptions(AppearanceObject appearance) => appearance.TextOptions;

		internal static void SetHAlignment(TextOptions options, HorzAlignment alignment) => options.HAlignment = alignment;

		internal static HyperlinkLabelControlAppearanceObject GetHyperlinkAppearance(HyperlinkLabelControl label) => label.Appearance;

		internal static HyperlinkLabelControlAppearanceOptions GetHyperlinkAppearanceOptions(HyperlinkLabelControlAppearanceObject appearance) => appearance.Options;

		internal static void AddHyperlinkClickHandler(LabelControl label, HyperlinkClickEventHandler handler) => label.HyperlinkClick += handler;

		internal static UserLookAndFeel GetDefaultLookAndFeel(DefaultLookAndFeel defaultLookAndFeel) => defaultLookAndFeel.LookAndFeel;

		internal static AppearanceObject GetFormAppearance(XtraForm form) => form.Appearance;

		internal static void SetAutoScaleDimensions(ContainerControl control, SizeF dimensions) => control.AutoScaleDimensions = dimensions;

		internal static void SetAutoScaleMode(ContainerControl control, AutoScaleMode mode) => control.AutoScaleMode = mode;

		internal static void SetClientSize(Form form, Size size) => form.ClientSize = size;

		internal static void SetFormBorderStyle(Form form, FormBorderStyle style) => form.FormBorderStyle = style;

		internal static void SetIcon(Form form, Icon icon) => form.Icon = icon;

		internal static void SetMaximizeBox(Form form, bool value) => form.MaximizeBox = value;

		internal static void SetName(Control control, string name) => control.Name = name;

		internal static void SetStartPosition(Form form, FormStartPosition position) => form.StartPosition = position;

		internal static void AddLoadHandler(Form form, EventHandler handler) => form.Load += handler;

		internal static void EndComponentInit(ISupportInitialize component) => component.EndInit();

		internal static void ResumeControlLayout(Control control, bool performLayout) => control.ResumeLayout(performLayout);

		internal static void PerformControlLayout(Control control) => control.PerformLayout();

		internal static void ResumeFormLayout(XtraForm form, bool performLayout) => form.ResumeLayout(performLayout);
	}
}
