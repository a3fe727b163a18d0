namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms
{
    partial class frmExportImport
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
        /// the contents of this method using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportImport));
            this.Panel = new DevExpress.XtraEditors.PanelControl();
            this.dialogTemplate = new ObroVik.AddIns.Templates.DialogTemplate();
            this.RuleDescriptionPanel = new DevExpress.XtraEditors.PanelControl();
            this.RuleDescriptionScroll = new DevExpress.XtraEditors.XtraScrollableControl();
            this.TopPanel = new DevExpress.XtraEditors.PanelControl();
            this.treeViewRul = new DevExpress.XtraTreeList.TreeList();
            this.trcolCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.trcolRule = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.CommandButtonsPanel = new DevExpress.XtraEditors.PanelControl();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.BarImages = new DevExpress.Utils.ImageCollection(this.components);
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.cbEnableAnd4ValueList = new DevExpress.XtraEditors.CheckEdit();
            this.cbEnableReplyWarning = new DevExpress.XtraEditors.CheckEdit();
            this.lblLogFile = new System.Windows.Forms.LinkLabel();
            this.cbEnabledLogging = new DevExpress.XtraEditors.CheckEdit();
            this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialogTemplate.InnerPanel)).BeginInit();
            this.dialogTemplate.InnerPanel.SuspendLayout();
            this.dialogTemplate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RuleDescriptionPanel)).BeginInit();
            this.RuleDescriptionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TopPanel)).BeginInit();
            this.TopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeViewRul)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandButtonsPanel)).BeginInit();
            this.CommandButtonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnableAnd4ValueList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnableReplyWarning.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnabledLogging.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Panel
            // 
            this.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel.Location = new System.Drawing.Point(6, 6);
            this.Panel.Name = "Panel";
            this.Panel.Size = new System.Drawing.Size(550, 368);
            this.Panel.TabIndex = 14;
            // 
            // dialogTemplate
            // 
            this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.EnableOkButton = true;
            // 
            // dialogTemplate.Panel
            // 
            this.dialogTemplate.InnerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dialogTemplate.InnerPanel.Controls.Add(this.RuleDescriptionPanel);
            this.dialogTemplate.InnerPanel.Controls.Add(this.TopPanel);
            this.dialogTemplate.InnerPanel.Controls.Add(this.labelControl1);
            this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(6, 6);
            this.dialogTemplate.InnerPanel.Margin = new System.Windows.Forms.Padding(4);
            this.dialogTemplate.InnerPanel.Name = "Panel";
            this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(550, 407);
            this.dialogTemplate.InnerPanel.TabIndex = 14;
            this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.LookAndFeel.SkinName = "Ixnenex_Blue1";
            this.dialogTemplate.Margin = new System.Windows.Forms.Padding(4);
            this.dialogTemplate.MinimumSize = new System.Drawing.Size(280, 250);
            this.dialogTemplate.Name = "dialogTemplate";
            this.dialogTemplate.ShowActivateButton = DevExpress.XtraBars.BarItemVisibility.Never;
            this.dialogTemplate.ShowHelpButton = DevExpress.XtraBars.BarItemVisibility.Never;
            this.dialogTemplate.ShowOptionsButton = DevExpress.XtraBars.BarItemVisibility.Never;
            this.dialogTemplate.ShowSupportButton = DevExpress.XtraBars.BarItemVisibility.Never;
            this.dialogTemplate.Size = new System.Drawing.Size(562, 445);
            this.dialogTemplate.TabIndex = 0;
            this.dialogTemplate.Tag = "";
            this.dialogTemplate.TextOkButton = "Export";
            this.dialogTemplate.ObdelixOkClick += new ObroVik.AddIns.Templates.DialogTemplate.ClickEventHandler(this.dialogTemplate_ObdelixOkClick);
            this.dialogTemplate.ObdelixAboutClick += new ObroVik.AddIns.Templates.DialogTemplate.ClickEventHandler(this.dialogTemplate_ObdelixAboutClick);
            this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.DialogTemplate.ClickEventHandler(this.dialogTemplate_ObdelixHelpClick);
            this.dialogTemplate.ObdelixSupportClick += new ObroVik.AddIns.Templates.DialogTemplate.ClickEventHandler(this.dialogTemplate_ObdelixSupportClick);
            this.dialogTemplate.ObdelixActivateClick += new ObroVik.AddIns.Templates.DialogTemplate.ClickEventHandler(this.dialogTemplate_ObdelixActivateClick);
            // 
            // RuleDescriptionPanel
            // 
            this.RuleDescriptionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RuleDescriptionPanel.Appearance.BackColor = System.Drawing.Color.White;
            this.RuleDescriptionPanel.Appearance.Options.UseBackColor = true;
            this.RuleDescriptionPanel.Controls.Add(this.RuleDescriptionScroll);
            this.RuleDescriptionPanel.Location = new System.Drawing.Point(6, 287);
            this.RuleDescriptionPanel.LookAndFeel.SkinName = "Ixnenex_Blue1";
            this.RuleDescriptionPanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.RuleDescriptionPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.RuleDescriptionPanel.Name = "RuleDescriptionPanel";
            this.RuleDescriptionPanel.ScrollBarSmallChange = 3;
            this.RuleDescriptionPanel.Size = new System.Drawing.Size(538, 91);
            this.RuleDescriptionPanel.TabIndex = 6;
            this.RuleDescriptionPanel.Scroll += new DevExpress.XtraEditors.XtraScrollEventHandler(this.RuleDescriptionPanel_Scroll);
            this.RuleDescriptionPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.RuleDescriptionPanel_Paint);
            // 
            // RuleDescriptionScroll
            // 
            this.RuleDescriptionScroll.Appearance.BackColor = System.Drawing.Color.White;
            this.RuleDescriptionScroll.Appearance.Options.UseBackColor = true;
            this.RuleDescriptionScroll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RuleDescriptionScroll.Location = new System.Drawing.Point(3, 3);
            this.RuleDescriptionScroll.Name = "RuleDescriptionScroll";
            this.RuleDescriptionScroll.Size = new System.Drawing.Size(532, 85);
            this.RuleDescriptionScroll.TabIndex = 2;
            this.RuleDescriptionScroll.TabStop = false;
            // 
            // TopPanel
            // 
            this.TopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TopPanel.Controls.Add(this.treeViewRul);
            this.TopPanel.Controls.Add(this.CommandButtonsPanel);
            this.TopPanel.Location = new System.Drawing.Point(6, 6);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(538, 256);
            this.TopPanel.TabIndex = 0;
            // 
            // treeViewRul
            // 
            this.treeViewRul.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(145)))), ((int)(((byte)(191)))));
            this.treeViewRul.Appearance.FocusedCell.ForeColor = System.Drawing.Color.White;
            this.treeViewRul.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeViewRul.Appearance.FocusedCell.Options.UseForeColor = true;
            this.treeViewRul.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(145)))), ((int)(((byte)(191)))));
            this.treeViewRul.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.treeViewRul.Appearance.FocusedRow.Options.UseBackColor = true;
            this.treeViewRul.Appearance.FocusedRow.Options.UseForeColor = true;
            this.treeViewRul.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(145)))), ((int)(((byte)(191)))));
            this.treeViewRul.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.treeViewRul.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(195)))), ((int)(((byte)(234)))));
            this.treeViewRul.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            this.treeViewRul.Appearance.SelectedRow.Options.UseBackColor = true;
            this.treeViewRul.Appearance.SelectedRow.Options.UseForeColor = true;
            this.treeViewRul.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeViewRul.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.trcolCheck,
            this.trcolRule});
            this.treeViewRul.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewRul.Location = new System.Drawing.Point(2, 29);
            this.treeViewRul.LookAndFeel.SkinName = "Ixnenex_Blue1";
            this.treeViewRul.Name = "treeViewRul";
            this.treeViewRul.BeginUnboundLoad();
            this.treeViewRul.AppendNode(new object[] {
            null,
            null}, -1);
            this.treeViewRul.AppendNode(new object[] {
            null,
            null}, -1);
            this.treeViewRul.AppendNode(new object[] {
            null,
            null}, -1);
            this.treeViewRul.AppendNode(new object[] {
            null,
            null}, -1);
            this.treeViewRul.EndUnboundLoad();
            this.treeViewRul.OptionsBehavior.AllowExpandOnDblClick = false;
            this.treeViewRul.OptionsView.EnableAppearanceEvenRow = true;
            this.treeViewRul.OptionsView.ShowHorzLines = false;
            this.treeViewRul.OptionsView.ShowIndicator = false;
            this.treeViewRul.OptionsView.ShowRoot = false;
            this.treeViewRul.OptionsView.ShowVertLines = false;
            this.treeViewRul.Padding = new System.Windows.Forms.Padding(3);
            this.treeViewRul.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheck});
            this.treeViewRul.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.treeViewRul.Size = new System.Drawing.Size(534, 225);
            this.treeViewRul.TabIndex = 1;
            this.treeViewRul.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeViewRul_AfterCheckNode);
            this.treeViewRul.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeViewRul_FocusedNodeChanged);
            this.treeViewRul.Enter += new System.EventHandler(this.treeViewRul_Enter);
            this.treeViewRul.Leave += new System.EventHandler(this.treeViewRul_Leave);
            this.treeViewRul.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewRul_MouseClick);
            // 
            // trcolCheck
            // 
            this.trcolCheck.AllowIncrementalSearch = false;
            this.trcolCheck.Caption = " ";
            this.trcolCheck.ColumnEdit = this.repositoryItemCheck;
            this.trcolCheck.FieldName = " trcolCheck";
            this.trcolCheck.MinWidth = 24;
            this.trcolCheck.Name = "trcolCheck";
            this.trcolCheck.OptionsColumn.AllowMove = false;
            this.trcolCheck.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.trcolCheck.OptionsColumn.AllowSize = false;
            this.trcolCheck.OptionsColumn.AllowSort = false;
            this.trcolCheck.OptionsColumn.FixedWidth = true;
            this.trcolCheck.OptionsColumn.ShowInCustomizationForm = false;
            this.trcolCheck.Visible = true;
            this.trcolCheck.VisibleIndex = 0;
            this.trcolCheck.Width = 24;
            // 
            // repositoryItemCheck
            // 
            this.repositoryItemCheck.AutoHeight = false;
            this.repositoryItemCheck.Caption = "";
            this.repositoryItemCheck.Name = "repositoryItemCheck";
            this.repositoryItemCheck.CheckedChanged += new System.EventHandler(this.repositoryItemCheck_CheckedChanged);
            // 
            // trcolRule
            // 
            this.trcolRule.Caption = "Rule name";
            this.trcolRule.FieldName = "Rules List";
            this.trcolRule.ImageAlignment = System.Drawing.StringAlignment.Far;
            this.trcolRule.ImageIndex = 1;
            this.trcolRule.MinWidth = 49;
            this.trcolRule.Name = "trcolRule";
            this.trcolRule.OptionsColumn.AllowEdit = false;
            this.trcolRule.OptionsColumn.AllowMove = false;
            this.trcolRule.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.trcolRule.OptionsColumn.AllowSize = false;
            this.trcolRule.OptionsColumn.AllowSort = false;
            this.trcolRule.OptionsColumn.ReadOnly = true;
            this.trcolRule.OptionsColumn.ShowInCustomizationForm = false;
            this.trcolRule.Visible = true;
            this.trcolRule.VisibleIndex = 1;
            this.trcolRule.Width = 510;
            // 
            // CommandButtonsPanel
            // 
            this.CommandButtonsPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.CommandButtonsPanel.Controls.Add(this.standaloneBarDockControl1);
            this.CommandButtonsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.CommandButtonsPanel.Location = new System.Drawing.Point(2, 2);
            this.CommandButtonsPanel.LookAndFeel.SkinName = "Ixnenex_Blue1";
            this.CommandButtonsPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.CommandButtonsPanel.Name = "CommandButtonsPanel";
            this.CommandButtonsPanel.Size = new System.Drawing.Size(534, 27);
            this.CommandButtonsPanel.TabIndex = 0;
            // 
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.CausesValidation = false;
            this.standaloneBarDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControl1.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.Size = new System.Drawing.Size(534, 27);
            this.standaloneBarDockControl1.Text = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.Visible = false;
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelControl1.Location = new System.Drawing.Point(6, 268);
            this.labelControl1.LookAndFeel.SkinName = "Ixnenex_Blue1";
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(80, 13);
            this.labelControl1.TabIndex = 5;
            this.labelControl1.Text = "Rule description:";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.BarImages;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem2,
            this.barButtonItem1,
            this.barButtonItem3});
            this.barManager1.MaxItemId = 17;
            // 
            // bar1
            // 
            this.bar1.BarName = "Selection";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Standalone;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.StandaloneBarDockControl = this.standaloneBarDockControl1;
            this.bar1.Text = "Selection";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Check all";
            this.barButtonItem1.Id = 15;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "Uncheck all";
            this.barButtonItem3.Id = 16;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.LookAndFeel.SkinName = "Ixnenex_Blue1";
            this.barAndDockingController1.PaintStyleName = "WindowsXP";
            // 
            // BarImages
            // 
            this.BarImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("BarImages.ImageStream")));
            this.BarImages.Images.SetKeyName(0, "NewRuleX16.bmp");
            this.BarImages.Images.SetKeyName(1, "ChangeRuleX16.bmp");
            this.BarImages.Images.SetKeyName(2, "DeleteRuleX16.bmp");
            this.BarImages.Images.SetKeyName(3, "MoveDownRuleX16a.bmp");
            this.BarImages.Images.SetKeyName(4, "MoveUpRuleX16a.bmp");
            this.BarImages.Images.SetKeyName(5, "reply_alll.png");
            this.BarImages.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 7;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 445);
            this.barDockControlBottom.Size = new System.Drawing.Size(562, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 445);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(562, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 445);
            // 
            // cbEnableAnd4ValueList
            // 
            this.cbEnableAnd4ValueList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbEnableAnd4ValueList.AutoSizeInLayoutControl = true;
            this.cbEnableAnd4ValueList.Location = new System.Drawing.Point(335, 384);
            this.cbEnableAnd4ValueList.Name = "cbEnableAnd4ValueList";
            this.cbEnableAnd4ValueList.Properties.Caption = "Enable \'and\' for lists";
            this.cbEnableAnd4ValueList.Size = new System.Drawing.Size(128, 18);
            this.cbEnableAnd4ValueList.TabIndex = 10;
            this.cbEnableAnd4ValueList.ToolTip = "Enable logic operation \'and\' for list of values";
            this.cbEnableAnd4ValueList.Visible = false;
            this.cbEnableAnd4ValueList.CheckedChanged += new System.EventHandler(this.cbEnableAnd4ValueList_CheckedChanged);
            // 
            // cbEnableReplyWarning
            // 
            this.cbEnableReplyWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbEnableReplyWarning.AutoSizeInLayoutControl = true;
            this.cbEnableReplyWarning.Location = new System.Drawing.Point(241, 384);
            this.cbEnableReplyWarning.Name = "cbEnableReplyWarning";
            this.cbEnableReplyWarning.Properties.Caption = "Enable Reply All alert";
            this.cbEnableReplyWarning.Size = new System.Drawing.Size(133, 18);
            this.cbEnableReplyWarning.TabIndex = 9;
            this.cbEnableReplyWarning.ToolTip = "Enable warning when for message with several recipients button Reply (not Reply A" +
    "ll) has been pressed";
            this.cbEnableReplyWarning.Visible = false;
            this.cbEnableReplyWarning.CheckedChanged += new System.EventHandler(this.cbEnableReplyWarning_CheckedChanged);
            // 
            // lblLogFile
            // 
            this.lblLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLogFile.AutoSize = true;
            this.lblLogFile.Location = new System.Drawing.Point(122, 385);
            this.lblLogFile.Name = "lblLogFile";
            this.lblLogFile.Size = new System.Drawing.Size(63, 13);
            this.lblLogFile.TabIndex = 12;
            this.lblLogFile.TabStop = true;
            this.lblLogFile.Text = "View log file";
            this.lblLogFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLogFile_LinkClicked);
            // 
            // cbEnabledLogging
            // 
            this.cbEnabledLogging.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbEnabledLogging.AutoSizeInLayoutControl = true;
            this.cbEnabledLogging.Location = new System.Drawing.Point(4, 382);
            this.cbEnabledLogging.Name = "cbEnabledLogging";
            this.cbEnabledLogging.Properties.Caption = "Enable logging";
            this.cbEnabledLogging.Size = new System.Drawing.Size(96, 18);
            this.cbEnabledLogging.TabIndex = 11;
            this.cbEnabledLogging.CheckedChanged += new System.EventHandler(this.cbEnabledLogging_CheckedChanged);
            // 
            // frmExportImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(562, 445);
            this.Controls.Add(this.dialogTemplate);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmExportImport_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialogTemplate.InnerPanel)).EndInit();
            this.dialogTemplate.InnerPanel.ResumeLayout(false);
            this.dialogTemplate.InnerPanel.PerformLayout();
            this.dialogTemplate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RuleDescriptionPanel)).EndInit();
            this.RuleDescriptionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TopPanel)).EndInit();
            this.TopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewRul)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommandButtonsPanel)).EndInit();
            this.CommandButtonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnableAnd4ValueList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnableReplyWarning.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEnabledLogging.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        private void SetView4Metro()
        {
        }
    
        #endregion
        private DevExpress.XtraEditors.PanelControl Panel;
        private ObroVik.AddIns.Templates.DialogTemplate dialogTemplate;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.PanelControl TopPanel;
        public DevExpress.XtraTreeList.TreeList treeViewRul;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trcolRule;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheck;
        private DevExpress.XtraEditors.PanelControl CommandButtonsPanel;
        private DevExpress.XtraEditors.PanelControl RuleDescriptionPanel;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.Utils.ImageCollection BarImages;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraEditors.XtraScrollableControl RuleDescriptionScroll;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn trcolCheck;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraEditors.CheckEdit cbEnableAnd4ValueList;
        private DevExpress.XtraEditors.CheckEdit cbEnableReplyWarning;
        private System.Windows.Forms.LinkLabel lblLogFile;
        private DevExpress.XtraEditors.CheckEdit cbEnabledLogging;
        private System.Windows.Forms.SaveFileDialog exportFileDialog;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

    }
}
