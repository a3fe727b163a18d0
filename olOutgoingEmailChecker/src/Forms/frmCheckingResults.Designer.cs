namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms {
    using ObroVik.AddIns.Common;
    using ObroVik.AddIns.Common.OL;
    using System;
    using ObroVik.AddIns.Templates;
    using System.Drawing;
    using ObroVik.AddIns.Styles;
    using Localization;
    
    
    public partial class frmCheckingResults : ObroVik.AddIns.Templates.CustomControls.AdvancedForm {
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        // NOTE: The following procedure is required by the Windows Forms Designer
        // It can be modified using the Windows Forms Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCheckingResults));
            this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
            this.panelControl = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.memoEditWarning = new DevExpress.XtraEditors.MemoEdit();
            this.pictureBoxIcon = new ObroVik.AddIns.ObdelixControls.PictureBox();
            this.labelTitle = new ObroVik.AddIns.ObdelixControls.Label();
            this.dialogTemplate.InnerPanel.SuspendLayout();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditWarning.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // dialogTemplate
            // 
            this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.dialogTemplate.BottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.dialogTemplate.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 194);
            this.dialogTemplate.BottomPanel.Name = "BPanel";
            this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(418, 58);
            this.dialogTemplate.BottomPanel.TabIndex = 7;
            this.dialogTemplate.BottomPanel.TabStop = true;
            this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.EnableOkButton = true;
            this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dialogTemplate.InnerPanel.BackColor = System.Drawing.Color.Transparent;
            this.dialogTemplate.InnerPanel.Controls.Add(this.panelControl);
            this.dialogTemplate.InnerPanel.Controls.Add(this.pictureBoxIcon);
            this.dialogTemplate.InnerPanel.Controls.Add(this.labelTitle);
            this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.InnerPanel.Name = "Panel";
            this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(418, 194);
            this.dialogTemplate.InnerPanel.TabIndex = 4;
            this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.MinimumSize = new System.Drawing.Size(250, 250);
            this.dialogTemplate.Name = "dialogTemplate";
            this.dialogTemplate.ShowAboutButton = true;
            this.dialogTemplate.ShowActivateButton = true;
            this.dialogTemplate.ShowBarMenu = false;
            this.dialogTemplate.ShowCancelButton = true;
            this.dialogTemplate.ShowHelpButton = true;
            this.dialogTemplate.ShowLogoButton = true;
            this.dialogTemplate.ShowNoticeButton = false;
            this.dialogTemplate.ShowOptionsButton = false;
            this.dialogTemplate.ShowSupportButton = true;
            this.dialogTemplate.Size = new System.Drawing.Size(418, 252);
            this.dialogTemplate.TabIndex = 0;
            this.dialogTemplate.TextOkButton = "Ok";
            this.dialogTemplate.ObdelixCancelClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_CheckClick);
            this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_HelpClick);
            // 
            // panelControl
            // 
            this.panelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl.BackColor = System.Drawing.Color.White;
            this.panelControl.Controls.Add(this.memoEditWarning);
            this.panelControl.Location = new System.Drawing.Point(6, 72);
            this.panelControl.Name = "panelControl";
            this.panelControl.Padding = new System.Windows.Forms.Padding(8, 10, 2, 10);
            this.panelControl.Size = new System.Drawing.Size(406, 121);
            this.panelControl.TabIndex = 3;
            // 
            // memoEditWarning
            // 
            this.memoEditWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoEditWarning.EditValue = "";
            this.memoEditWarning.Location = new System.Drawing.Point(8, 10);
            this.memoEditWarning.Name = "memoEditWarning";
            this.memoEditWarning.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.memoEditWarning.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.memoEditWarning.Properties.Appearance.Options.UseBackColor = true;
            this.memoEditWarning.Properties.Appearance.Options.UseFont = true;
            this.memoEditWarning.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.memoEditWarning.Properties.ReadOnly = true;
            this.memoEditWarning.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.memoEditWarning.Size = new System.Drawing.Size(396, 101);
            this.memoEditWarning.TabIndex = 0;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxIcon.Image")));
            this.pictureBoxIcon.Location = new System.Drawing.Point(30, 21);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxIcon.TabIndex = 2;
            this.pictureBoxIcon.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.AutoSize = true;
            this.labelTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.labelTitle.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.HeadingMedium;
            this.labelTitle.Location = new System.Drawing.Point(73, 19);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(236, 21);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "Outgoing Email Checker reminder";
            // 
            // frmCheckingResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(418, 252);
            this.Controls.Add(this.dialogTemplate);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 284);
            this.Name = "frmCheckingResults";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Checking Results";
            this.Load += new System.EventHandler(this.onLoad);
            this.dialogTemplate.InnerPanel.ResumeLayout(false);
            this.dialogTemplate.InnerPanel.PerformLayout();
            this.panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditWarning.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);

        }

        public ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;
        private ObroVik.AddIns.ObdelixControls.Label labelTitle;
        private ObroVik.AddIns.ObdelixControls.PictureBox pictureBoxIcon;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelControl;
        private DevExpress.XtraEditors.MemoEdit memoEditWarning;
    }
}
