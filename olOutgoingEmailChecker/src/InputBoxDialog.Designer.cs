namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    public partial class InputBoxDialog
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBoxDialog));
            this.labelAddText = new ObroVik.AddIns.ObdelixControls.Label();
            this.textBoxValue = new ObroVik.AddIns.ObdelixControls.TextBox();
            this.panelControls = new ObroVik.AddIns.ObdelixControls.SimplePanel();
            this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
            this.panelControls.SuspendLayout();
            this.dialogTemplate.InnerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelAddText
            // 
            this.labelAddText.AutoSize = true;
            this.labelAddText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelAddText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelAddText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38))))); ;
            this.labelAddText.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Normal;
            this.labelAddText.Location = new System.Drawing.Point(19, 36);
            this.labelAddText.Name = "labelAddText";
            this.labelAddText.Size = new System.Drawing.Size(192, 15);
            this.labelAddText.TabIndex = 20;
            this.labelAddText.Text = "Enter maximum attachment size, kB:";
            // 
            // textBoxValue
            // 
            this.textBoxValue.AllowOnlyNumbers = true;
            this.textBoxValue.AutoResetErrorMode = true;
            this.textBoxValue.AutoScroll = false;
            this.textBoxValue.ErrorMode = ObroVik.AddIns.ObdelixControls.TextBoxErrorMode.None;
            this.textBoxValue.Location = new System.Drawing.Point(223, 32);
            this.textBoxValue.MaxLength = 7;
            this.textBoxValue.Multiline = false;
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.NullValue = null;
            this.textBoxValue.PasswordChar = '\0';
            this.textBoxValue.Placeholder = null;
            this.textBoxValue.ReadOnly = false;
            this.textBoxValue.ShortcutsEnabled = true;
            this.textBoxValue.ShowButtonsOnlyFocused = false;
            this.textBoxValue.Size = new System.Drawing.Size(84, 24);
            this.textBoxValue.TabIndex = 0;
            this.textBoxValue.UseDefaultStyle = true;
            this.textBoxValue.TextChanged += new System.EventHandler(this.onTextBoxValue_TextChanged);
            // 
            // panelControls
            // 
            this.panelControls.BackColor = System.Drawing.Color.Transparent;
            this.panelControls.Controls.Add(this.textBoxValue);
            this.panelControls.Controls.Add(this.labelAddText);
            this.panelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControls.Location = new System.Drawing.Point(0, 0);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(325, 82);
            this.panelControls.TabIndex = 1;
            // 
            // dialogTemplate
            // 
            this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.dialogTemplate.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dialogTemplate.BottomPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 82);
            this.dialogTemplate.BottomPanel.Name = "panelControl";
            this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(325, 58);
            this.dialogTemplate.BottomPanel.TabIndex = 5;
            this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.EnableOkButton = true;
            this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dialogTemplate.InnerPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.dialogTemplate.InnerPanel.Controls.Add(this.panelControls);
            this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.InnerPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.InnerPanel.Name = "innerPanel";
            this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(325, 82);
            this.dialogTemplate.InnerPanel.TabIndex = 4;
            this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.MinimumSize = new System.Drawing.Size(250, 140);
            this.dialogTemplate.Name = "dialogTemplate";
            this.dialogTemplate.ShowAboutButton = false;
            this.dialogTemplate.ShowActivateButton = false;
            this.dialogTemplate.ShowBarMenu = true;
            this.dialogTemplate.ShowCancelButton = true;
            this.dialogTemplate.ShowHelpButton = true;
            this.dialogTemplate.ShowLogoButton = false;
            this.dialogTemplate.ShowNoticeButton = false;
            this.dialogTemplate.ShowOptionsButton = false;
            this.dialogTemplate.ShowSupportButton = false;
            this.dialogTemplate.Size = new System.Drawing.Size(325, 140);
            this.dialogTemplate.TabIndex = 0;
            this.dialogTemplate.TextOkButton = "Ok";
            this.dialogTemplate.ObdelixOkClick += this.on_OkClick;
            this.dialogTemplate.ObdelixCancelClick += this.on_CancelClick;
            this.dialogTemplate.ObdelixHelpClick += this.on_HelpClick;
            // 
            // InputBoxDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(325, 139);
            this.Controls.Add(this.dialogTemplate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBoxDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Attachment size";
            this.Load += on_Load;
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.dialogTemplate.InnerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        public ObroVik.AddIns.ObdelixControls.Label labelAddText;
        public ObroVik.AddIns.ObdelixControls.TextBox textBoxValue;
        private ObroVik.AddIns.ObdelixControls.SimplePanel panelControls;
        private ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;

    }
}
