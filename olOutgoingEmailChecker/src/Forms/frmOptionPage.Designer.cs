namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms
{
    partial class frmOptionPage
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptionPage));
            this.panel = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
            this.panelMain = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.panelTop = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.treeViewRules = new DevExpress.XtraTreeList.TreeList();
            this.treeColumnCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeColumnRule = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelHeader = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.lineSeparator1 = new ObroVik.AddIns.ObdelixControls.LineSeparator();
            this.labelHeader = new ObroVik.AddIns.ObdelixControls.Label();
            this.panelButtons = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.lineSeparatorLeft = new ObroVik.AddIns.ObdelixControls.LineSeparator();
            this.lineSeparatorRight = new ObroVik.AddIns.ObdelixControls.LineSeparator();
            this.buttonOptions = new ObroVik.AddIns.ObdelixControls.Button();
            this.buttonMoveDown = new ObroVik.AddIns.ObdelixControls.Button();
            this.buttonMoveUp = new ObroVik.AddIns.ObdelixControls.Button();
            this.buttonDelete = new ObroVik.AddIns.ObdelixControls.Button();
            this.buttonChangeRule = new ObroVik.AddIns.ObdelixControls.Button();
            this.buttonNewRule = new ObroVik.AddIns.ObdelixControls.Button();
            this.lineSeparator2 = new ObroVik.AddIns.ObdelixControls.LineSeparator();
            this.splitterControl = new DevExpress.XtraEditors.SplitterControl();
            this.panelRuleDescription = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.ruleDescriptionScroll = new DevExpress.XtraEditors.XtraScrollableControl();
            this.checkBoxEnableAnd4ValueList = new ObroVik.AddIns.ObdelixControls.CheckBox();
            this.checkBoxEnableReplyWarning = new ObroVik.AddIns.ObdelixControls.CheckBox();
            this.importFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.dialogTemplate.InnerPanel.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeViewRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelRuleDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(6, 6);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(550, 368);
            this.panel.TabIndex = 14;
            //
            // dialogTemplate
            //
            this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            this.dialogTemplate.BottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.dialogTemplate.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dialogTemplate.BottomPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));            
            this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 423);            
            this.dialogTemplate.BottomPanel.Name = "BPanel";
            this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(708, 58);
            this.dialogTemplate.BottomPanel.TabIndex = 5;
            this.dialogTemplate.BottomPanel.TabStop = true;
            this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.EnableOkButton = true;
            this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))); 
            this.dialogTemplate.InnerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dialogTemplate.InnerPanel.Controls.Add(this.panelMain);
            this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.InnerPanel.Margin = new System.Windows.Forms.Padding(4);
            this.dialogTemplate.InnerPanel.Name = "Panel";
            this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(708, 423);
            this.dialogTemplate.InnerPanel.TabIndex = 14;
            this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.Margin = new System.Windows.Forms.Padding(4);
            this.dialogTemplate.MinimumSize = new System.Drawing.Size(280, 250);
            this.dialogTemplate.Name = "dialogTemplate";
            this.dialogTemplate.ShowAboutButton = true;
            this.dialogTemplate.ShowActivateButton = true;
            this.dialogTemplate.ShowBarMenu = true;
            this.dialogTemplate.ShowCancelButton = true;
            this.dialogTemplate.ShowHelpButton = true;
            this.dialogTemplate.ShowLogoButton = true;
            this.dialogTemplate.ShowNoticeButton = false;
            this.dialogTemplate.ShowOptionsButton = false;
            this.dialogTemplate.ShowSupportButton = true;
            this.dialogTemplate.Size = new System.Drawing.Size(708, 481);
            this.dialogTemplate.TabIndex = 0;
            this.dialogTemplate.Tag = ObroVik.AddIns.olOutgoingEmailChecker.Localization.conditions.c70ConditionNot4Multi;
            this.dialogTemplate.TextOkButton = "OK";
            this.dialogTemplate.ObdelixOkClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_OkClick);
            this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_HelpClick);

            //
            // panelMain
            //
            this.panelMain.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            this.panelMain.Controls.Add(this.panelTop);
            this.panelMain.Controls.Add(this.splitterControl);
            this.panelMain.Controls.Add(this.panelRuleDescription);
            this.panelMain.Controls.Add(this.checkBoxEnableAnd4ValueList);
            this.panelMain.Controls.Add(this.checkBoxEnableReplyWarning);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(6, 6, 6, 0);
            this.panelMain.Size = new System.Drawing.Size(708, 423);
            this.panelMain.TabIndex = 1;

            //
            // panelTop
            //
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
            this.panelTop.Controls.Add(this.treeViewRules);
            this.panelTop.Controls.Add(this.panelHeader);
            this.panelTop.Controls.Add(this.panelButtons);
            this.panelTop.Controls.Add(this.lineSeparator2);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(6, 6);
            this.panelTop.Name = "topPanel";
            this.panelTop.Size = new System.Drawing.Size(696, 306);
            this.panelTop.TabIndex = 2;

            // 
            // treeRules
            // 
            this.treeViewRules.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.treeViewRules.Appearance.FocusedCell.ForeColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.treeViewRules.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeViewRules.Appearance.FocusedCell.Options.UseForeColor = true;
            this.treeViewRules.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.treeViewRules.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            this.treeViewRules.Appearance.FocusedRow.Options.UseBackColor = true;
            this.treeViewRules.Appearance.FocusedRow.Options.UseForeColor = true;
            this.treeViewRules.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.treeViewRules.Appearance.HeaderPanel.Options.UseFont = true;
            this.treeViewRules.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.treeViewRules.Appearance.HideSelectionRow.Font = new global::System.Drawing.Font("Segoe UI", 9F);
            this.treeViewRules.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.treeViewRules.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.treeViewRules.Appearance.HideSelectionRow.Options.UseFont = true;
            this.treeViewRules.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.treeViewRules.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.treeViewRules.Appearance.Row.ForeColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.treeViewRules.Appearance.Row.Options.UseFont = true;
            this.treeViewRules.Appearance.Row.Options.UseForeColor = true;
            this.treeViewRules.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.treeViewRules.Appearance.SelectedRow.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeViewRules.Appearance.SelectedRow.ForeColor = System.Drawing.Color.FromArgb(38, 38, 38);
            this.treeViewRules.Appearance.SelectedRow.Options.UseBackColor = true;
            this.treeViewRules.Appearance.SelectedRow.Options.UseFont = true;
            this.treeViewRules.Appearance.SelectedRow.Options.UseForeColor = true;
            this.treeViewRules.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeViewRules.ColumnPanelRowHeight = 23;
            this.treeViewRules.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeColumnCheck,
            this.treeColumnRule});
            this.treeViewRules.CustomizationFormBounds = new System.Drawing.Rectangle(641, 212, 216, 204);
            this.treeViewRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewRules.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.treeViewRules.Location = new System.Drawing.Point(0, 77);
            this.treeViewRules.LookAndFeel.SkinName = "Blue_buttons";
            this.treeViewRules.Name = "treeViewRules";
            this.treeViewRules.BeginUnboundLoad();
            this.treeViewRules.AppendNode(new object[] { null, null }, -1);
            this.treeViewRules.AppendNode(new object[] { null, null }, -1);
            this.treeViewRules.AppendNode(new object[] { null, null }, -1);
            this.treeViewRules.AppendNode(new object[] { null, null }, -1);
            this.treeViewRules.EndUnboundLoad();
            this.treeViewRules.OptionsBehavior.AllowExpandOnDblClick = false;
            this.treeViewRules.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
            this.treeViewRules.OptionsView.ShowColumns = false;
            this.treeViewRules.OptionsView.ShowIndicator = false;
            this.treeViewRules.OptionsView.ShowRoot = false;
            this.treeViewRules.OptionsView.ShowVertLines = false;
            this.treeViewRules.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheck});
            this.treeViewRules.RowHeight = 29;
            this.treeViewRules.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
            this.treeViewRules.Size = new System.Drawing.Size(696, 228);
            this.treeViewRules.TabIndex = 3;
            this.treeViewRules.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.onTree_AfterCheckNode);
            this.treeViewRules.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.onTree_FocusedNodeChanged);
            this.treeViewRules.DoubleClick += new System.EventHandler(this.onTree_DoubleClick);
            this.treeViewRules.Enter += new System.EventHandler(this.onTree_Enter);
            this.treeViewRules.KeyDown += new System.Windows.Forms.KeyEventHandler(this.onTree_KeyDown);
            this.treeViewRules.KeyUp += new System.Windows.Forms.KeyEventHandler(this.onTree_KeyUp);
            this.treeViewRules.Leave += new System.EventHandler(this.onTree_Leave);
            this.treeViewRules.MouseClick += new System.Windows.Forms.MouseEventHandler(this.onTree_MouseClick);
            // 
            // treeColumnCheck
            // 
            this.treeColumnCheck.AllowIncrementalSearch = false;
            this.treeColumnCheck.Caption = " ";
            this.treeColumnCheck.ColumnEdit = this.repositoryItemCheck;
            this.treeColumnCheck.FieldName = " trcolCheck";
            this.treeColumnCheck.MinWidth = 32;
            this.treeColumnCheck.Name = "trcolCheck";
            this.treeColumnCheck.OptionsColumn.AllowMove = false;
            this.treeColumnCheck.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeColumnCheck.OptionsColumn.AllowSize = false;
            this.treeColumnCheck.OptionsColumn.AllowSort = false;
            this.treeColumnCheck.OptionsColumn.FixedWidth = true;
            this.treeColumnCheck.OptionsColumn.ShowInCustomizationForm = false;
            this.treeColumnCheck.Visible = true;
            this.treeColumnCheck.VisibleIndex = 0;
            this.treeColumnCheck.Width = 24;
            // 
            // repositoryItemCheck
            // 
            this.repositoryItemCheck.AutoHeight = false;
            this.repositoryItemCheck.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.conditions.c70ConditionNot4Multi;
            this.repositoryItemCheck.Name = "repositoryItemCheck";
            this.repositoryItemCheck.CheckedChanged += new System.EventHandler(this.onRepositoryItemCheck_CheckedChanged);
            // 
            // treeColumnRule
            // 
            this.treeColumnRule.Caption = "Rule (applied in the order shown)";
            this.treeColumnRule.FieldName = "Rules List";
            this.treeColumnRule.ImageAlignment = System.Drawing.StringAlignment.Far;
            this.treeColumnRule.ImageIndex = 1;
            this.treeColumnRule.MinWidth = 49;
            this.treeColumnRule.Name = "trcolRule";
            this.treeColumnRule.OptionsColumn.AllowEdit = false;
            this.treeColumnRule.OptionsColumn.AllowMove = false;
            this.treeColumnRule.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeColumnRule.OptionsColumn.AllowSize = false;
            this.treeColumnRule.OptionsColumn.AllowSort = false;
            this.treeColumnRule.OptionsColumn.ReadOnly = true;
            this.treeColumnRule.OptionsColumn.ShowInCustomizationForm = false;
            this.treeColumnRule.Visible = true;
            this.treeColumnRule.VisibleIndex = 1;
            this.treeColumnRule.Width = 510;

            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.panelHeader.Controls.Add(this.lineSeparator1);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.panelHeader.Location = new System.Drawing.Point(0, 46);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(696, 31);
            this.panelHeader.TabIndex = 2;

            // 
            // lineSeparator1
            //
            this.lineSeparator1.BackColor = System.Drawing.Color.White;
            this.lineSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lineSeparator1.Location = new System.Drawing.Point(0, 0);
            this.lineSeparator1.Name = "lineControl1";
            this.lineSeparator1.Size = new System.Drawing.Size(696, 1);
            this.lineSeparator1.TabIndex = 1;
            this.lineSeparator1.TabStop = false;
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.labelHeader.Location = new System.Drawing.Point(7, 7);
            this.labelHeader.Name = "lblHeader";
            this.labelHeader.Size = new System.Drawing.Size(182, 15);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "Rule (applied in the order shown)";
            // 
            // panelButtons
            //
            this.panelButtons.Controls.Add(this.lineSeparatorLeft);
            this.panelButtons.Controls.Add(this.lineSeparatorRight);
            this.panelButtons.Controls.Add(this.buttonOptions);
            this.panelButtons.Controls.Add(this.buttonMoveDown);
            this.panelButtons.Controls.Add(this.buttonMoveUp);
            this.panelButtons.Controls.Add(this.buttonDelete);
            this.panelButtons.Controls.Add(this.buttonChangeRule);
            this.panelButtons.Controls.Add(this.buttonNewRule);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "commandButtonsPanel";
            this.panelButtons.Size = new System.Drawing.Size(696, 46);
            this.panelButtons.TabIndex = 1;

            // 
            // line
            // 
            this.lineSeparatorLeft.Location = new System.Drawing.Point(247, 10);
            this.lineSeparatorLeft.Name = "lineLeft";
            this.lineSeparatorLeft.Size = new System.Drawing.Size(1, 18);
            this.lineSeparatorLeft.TabIndex = 8;
            this.lineSeparatorLeft.TabStop = false;
            // 
            // line5
            // 
            this.lineSeparatorRight.Location = new System.Drawing.Point(305, 10);
            this.lineSeparatorRight.Name = "lineRight";
            this.lineSeparatorRight.Size = new System.Drawing.Size(1, 18);
            this.lineSeparatorRight.TabIndex = 7;
            this.lineSeparatorRight.TabStop = false;
            // 
            // buttonOptions
            //
            this.buttonOptions.Badge = -1;
            this.buttonOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonOptions.ForeColor = System.Drawing.Color.FromArgb(38, 38, 58);
            this.buttonOptions.Image = ((System.Drawing.Image)(resources.GetObject("buttonOptions.Image")));
            this.buttonOptions.Location = new System.Drawing.Point(309, 7);
            this.buttonOptions.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.Size = new System.Drawing.Size(24, 24);
            this.buttonOptions.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Regular;
            this.buttonOptions.TabIndex = 6;
            this.buttonOptions.WithArrow = false;
            this.buttonOptions.Click += new System.EventHandler(this.onButtonOptions_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Badge = -1;
            this.buttonMoveDown.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonMoveDown.ForeColor = System.Drawing.Color.FromArgb(38, 38, 58);
            this.buttonMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveDown.Image")));
            this.buttonMoveDown.Location = new System.Drawing.Point(278, 8);
            this.buttonMoveDown.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(24, 24);
            this.buttonMoveDown.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Regular;
            this.buttonMoveDown.TabIndex = 5;
            this.buttonMoveDown.WithArrow = false;
            this.buttonMoveDown.Click += new System.EventHandler(this.onButtonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Badge = -1;
            this.buttonMoveUp.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonMoveUp.ForeColor = System.Drawing.Color.FromArgb(38, 38, 58);
            this.buttonMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveUp.Image")));
            this.buttonMoveUp.Location = new System.Drawing.Point(251, 7);
            this.buttonMoveUp.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(24, 24);
            this.buttonMoveUp.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Regular;
            this.buttonMoveUp.TabIndex = 4;
            this.buttonMoveUp.WithArrow = false;
            this.buttonMoveUp.Click += new System.EventHandler(this.onButtonMoveUp_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Badge = -1;
            this.buttonDelete.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonDelete.ForeColor = System.Drawing.Color.FromArgb(38, 38, 58);
            this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
            this.buttonDelete.Location = new System.Drawing.Point(180, 7);
            this.buttonDelete.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(64, 24);
            this.buttonDelete.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Regular;
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.WithArrow = false;
            this.buttonDelete.Click += new System.EventHandler(this.onButtonDelete_Click);
            // 
            // buttonChangeRule
            // 
            this.buttonChangeRule.Badge = -1;
            this.buttonChangeRule.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonChangeRule.ForeColor = System.Drawing.Color.FromArgb(38, 38, 58);
            this.buttonChangeRule.Image = ((System.Drawing.Image)(resources.GetObject("buttonChangeRule.Image")));
            this.buttonChangeRule.Location = new System.Drawing.Point(82, 7);
            this.buttonChangeRule.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonChangeRule.Name = "buttonChangeRule";
            this.buttonChangeRule.Size = new System.Drawing.Size(95, 24);
            this.buttonChangeRule.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Regular;
            this.buttonChangeRule.TabIndex = 2;
            this.buttonChangeRule.Text = "Change rule";
            this.buttonChangeRule.WithArrow = false;
            this.buttonChangeRule.Click += new System.EventHandler(this.onButtonChangeRule_Click);
            // 
            // buttonNewRule
            // 
            this.buttonNewRule.Badge = -1;
            this.buttonNewRule.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonNewRule.ForeColor = System.Drawing.Color.FromArgb(38, 38, 58);
            this.buttonNewRule.Image = ((System.Drawing.Image)(resources.GetObject("buttonNewRule.Image")));
            this.buttonNewRule.Location = new System.Drawing.Point(0, 7);
            this.buttonNewRule.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonNewRule.Name = "buttonNewRule";
            this.buttonNewRule.Size = new System.Drawing.Size(79, 24);
            this.buttonNewRule.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Regular;
            this.buttonNewRule.TabIndex = 1;
            this.buttonNewRule.Text = "New rule";
            this.buttonNewRule.WithArrow = false;
            this.buttonNewRule.Click += new System.EventHandler(this.onButtonNewRule_Click);

            //
            // lineSeparator2
            //
            this.lineSeparator2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lineSeparator2.Location = new System.Drawing.Point(0, 305);
            this.lineSeparator2.Name = "lineControl2";
            this.lineSeparator2.Size = new System.Drawing.Size(696, 1);
            this.lineSeparator2.TabIndex = 3;
            this.lineSeparator2.TabStop = false;

            // 
            // splitterControl
            // 
            this.splitterControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl.Location = new System.Drawing.Point(6, 312);
            this.splitterControl.LookAndFeel.SkinName = "White_buttons";
            this.splitterControl.MinExtra = 185;
            this.splitterControl.Name = "splitterControl1";
            this.splitterControl.Size = new System.Drawing.Size(696, 5);
            this.splitterControl.TabIndex = 3;
            this.splitterControl.TabStop = false;
            // 
            // panelRuleDescription
            // 
            this.panelRuleDescription.BackColor = System.Drawing.Color.White;
            this.panelRuleDescription.Controls.Add(this.ruleDescriptionScroll);
            this.panelRuleDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelRuleDescription.Location = new System.Drawing.Point(6, 317);
            this.panelRuleDescription.Name = "ruleDescriptionPanel";
            this.panelRuleDescription.Size = new System.Drawing.Size(696, 106);
            this.panelRuleDescription.TabIndex = 3;
            this.panelRuleDescription.Paint += new System.Windows.Forms.PaintEventHandler(this.onPanelRuleDescription_Paint);
            this.panelRuleDescription.Scroll += new System.Windows.Forms.ScrollEventHandler(this.onPanelRuleDescription_Scroll);
            // 
            // ruleDescriptionScroll
            // 
            this.ruleDescriptionScroll.Appearance.BackColor = System.Drawing.Color.White;
            this.ruleDescriptionScroll.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ruleDescriptionScroll.Appearance.Options.UseBackColor = true;
            this.ruleDescriptionScroll.Appearance.Options.UseFont = true;
            this.ruleDescriptionScroll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruleDescriptionScroll.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ruleDescriptionScroll.Location = new System.Drawing.Point(0, 0);
            this.ruleDescriptionScroll.Name = "ruleDescriptionScroll";
            this.ruleDescriptionScroll.Padding = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.ruleDescriptionScroll.Size = new System.Drawing.Size(696, 106);
            this.ruleDescriptionScroll.TabIndex = 0;
            this.ruleDescriptionScroll.TabStop = false;
            // 
            // checkBoxEnableAnd4ValueList
            // 
            this.checkBoxEnableAnd4ValueList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxEnableAnd4ValueList.AutoSize = true;
            this.checkBoxEnableAnd4ValueList.Location = new System.Drawing.Point(341, 628);
            this.checkBoxEnableAnd4ValueList.Name = "cbEnableAnd4ValueList";
            this.checkBoxEnableAnd4ValueList.Text = "Enable 'and' for lists";
            this.checkBoxEnableAnd4ValueList.Size = new System.Drawing.Size(128, 19);
            this.checkBoxEnableAnd4ValueList.TabIndex = 10;
            this.checkBoxEnableAnd4ValueList.Visible = false;
            this.checkBoxEnableAnd4ValueList.CheckedChanged += new System.EventHandler(this.onCheckBoxEnableAnd4ValueList_CheckedChanged);
            // 
            // checkBoxEnableReplyWarning
            // 
            this.checkBoxEnableReplyWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxEnableReplyWarning.AutoSize = true;
            this.checkBoxEnableReplyWarning.Location = new System.Drawing.Point(247, 628);
            this.checkBoxEnableReplyWarning.Name = "cbEnableReplyWarning";
            this.checkBoxEnableReplyWarning.Text = "Enable Reply All alert";
            this.checkBoxEnableReplyWarning.Size = new System.Drawing.Size(133, 19);
            this.checkBoxEnableReplyWarning.TabIndex = 9;
            this.checkBoxEnableReplyWarning.Visible = false;
            this.checkBoxEnableReplyWarning.CheckedChanged += new System.EventHandler(this.onCheckBoxEnableReplyWarning_CheckedChanged);
            // 
            // importFileDialog
            // 
            this.importFileDialog.FileName = "email-checker-rules.xml";
            this.importFileDialog.Filter = "xml files|*.xml";
            // 
            // exportFileDialog
            // 
            this.exportFileDialog.DefaultExt = "xml";
            this.exportFileDialog.FileName = "email-checker-rules.xml";
            this.exportFileDialog.Filter = "xml files|*.xml";

            // 
            // frmOptionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(708, 481);
            this.Controls.Add(this.dialogTemplate);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptionPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.on_FormClosing);
            this.SizeChanged += new System.EventHandler(this.on_SizeChanged);
            this.dialogTemplate.InnerPanel.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelRuleDescription.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private ObroVik.AddIns.ObdelixControls.SimplePanel panel;
        private ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelTop;
        public DevExpress.XtraTreeList.TreeList treeViewRules;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeColumnRule;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeColumnCheck;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheck;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelButtons;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelRuleDescription;
        private DevExpress.XtraEditors.XtraScrollableControl ruleDescriptionScroll;
        private ObroVik.AddIns.ObdelixControls.CheckBox checkBoxEnableReplyWarning;
        private ObroVik.AddIns.ObdelixControls.CheckBox checkBoxEnableAnd4ValueList;
        private System.Windows.Forms.OpenFileDialog importFileDialog;
        private System.Windows.Forms.SaveFileDialog exportFileDialog;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelHeader;
        private ObroVik.AddIns.ObdelixControls.Label labelHeader;
        private DevExpress.XtraEditors.SplitterControl splitterControl;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelMain;
        private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparator1;
        private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparator2;
        private ObroVik.AddIns.ObdelixControls.Button buttonDelete;
        private ObroVik.AddIns.ObdelixControls.Button buttonChangeRule;
        private ObroVik.AddIns.ObdelixControls.Button buttonNewRule;
        private ObroVik.AddIns.ObdelixControls.Button buttonOptions;
        private ObroVik.AddIns.ObdelixControls.Button buttonMoveDown;
        private ObroVik.AddIns.ObdelixControls.Button buttonMoveUp;
        private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparatorRight;
        private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparatorLeft;
    }
}
