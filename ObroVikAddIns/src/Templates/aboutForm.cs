using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// The about box: product, version and licence state, a link to the buy page, a Support
    /// button (raises btnSupport.ItemClick, then opens the support message) and Close (Cancel).
    /// </summary>
    public class aboutForm : XtraForm
    {
        /// <summary>
        /// Clicked with the Support button; ItemClick is raised before the support message opens.
        /// </summary>
        public BarButtonItem btnSupport;

        private readonly RegistratorInfo info;
        private readonly Control centerInControl;
        private FlowLayoutPanel panelText;
        private System.Windows.Forms.Label labelProduct;
        protected System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelLicence;
        private System.Windows.Forms.LinkLabel linkBuy;
        private FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonSupportMail;

        public aboutForm(RegistratorInfo info)
            : this(info, null)
        {
        }

        /// <summary>
        /// With <paramref name="centerInControl"/> the box opens centred over that control.
        /// </summary>
        public aboutForm(RegistratorInfo info, Control centerInControl)
        {
            this.info = info;
            this.centerInControl = centerInControl;
            this.InitializeComponent();
            // info must not be null, since it is read here at once.
            this.Text = "About " + info.ProductName;
            this.labelProduct.Text = info.ProductName;
            this.labelVersion.Text = "Version " + info.VersionOrGuid;
            this.labelLicence.Text = info.LicenceStateText;
            if (centerInControl != null)
            {
                // This must follow InitializeComponent, which sets CenterScreen. Manual keeps the
                // position chosen in OnLoad.
                this.StartPosition = FormStartPosition.Manual;
            }
        }

        private void InitializeComponent()
        {
            this.btnSupport = new BarButtonItem();
            this.panelText = new FlowLayoutPanel();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelLicence = new System.Windows.Forms.Label();
            this.linkBuy = new System.Windows.Forms.LinkLabel();
            this.panelButtons = new FlowLayoutPanel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonSupportMail = new System.Windows.Forms.Button();
            this.panelText.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSupport
            // 
            this.btnSupport.Caption = "Support";
            this.btnSupport.Name = "btnSupport";
            // 
            // panelText
            // 
            this.panelText.Controls.Add(this.labelProduct);
            this.panelText.Controls.Add(this.labelVersion);
            this.panelText.Controls.Add(this.labelLicence);
            this.panelText.Controls.Add(this.linkBuy);
            this.panelText.Dock = DockStyle.Fill;
            this.panelText.FlowDirection = FlowDirection.TopDown;
            this.panelText.Name = "panelText";
            this.panelText.Padding = new Padding(12);
            this.panelText.WrapContents = false;
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Font = new Font(this.Font.FontFamily, 11F, FontStyle.Bold);
            this.labelProduct.Margin = new Padding(3, 0, 3, 8);
            this.labelProduct.Name = "labelProduct";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Name = "labelVersion";
            // 
            // labelLicence
            // 
            this.labelLicence.AutoSize = true;
            this.labelLicence.Name = "labelLicence";
            // 
            // linkBuy
            // 
            this.linkBuy.AutoSize = true;
            this.linkBuy.Margin = new Padding(3, 8, 3, 0);
            this.linkBuy.Name = "linkBuy";
            this.linkBuy.TabStop = true;
            this.linkBuy.Text = "Buy a licence";
            this.linkBuy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.onLinkBuy_LinkClicked);
            // 
            // panelButtons
            // 
            this.panelButtons.AutoSize = true;
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Controls.Add(this.buttonSupportMail);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new Padding(8);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(88, 26);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            // 
            // buttonSupportMail
            // 
            this.buttonSupportMail.Name = "buttonSupportMail";
            this.buttonSupportMail.Size = new Size(88, 26);
            this.buttonSupportMail.TabIndex = 1;
            this.buttonSupportMail.Text = "Support";
            this.buttonSupportMail.Click += new EventHandler(this.onButtonSupportMail_Click);
            // 
            // aboutForm
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(380, 190);
            this.Controls.Add(this.panelText);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "aboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.panelText.ResumeLayout(false);
            this.panelText.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.centerInControl != null)
            {
                Rectangle area = this.centerInControl.RectangleToScreen(this.centerInControl.ClientRectangle);
                // For a control client area at (100, 100) sized 600x400 and a 400x230 form, the
                // form goes to (300, 185).
                this.Location = new Point(area.X + (area.Width - this.Width) / 2, area.Y + (area.Height - this.Height) / 2);
            }
        }

        private void onLinkBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(this.info.BuyUrl);
        }

        private void onButtonSupportMail_Click(object sender, EventArgs e)
        {
            // ItemClick handlers run before the mail client is started.
            this.btnSupport.PerformClick();
            Process.Start(this.info.SupportMailtoUri);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // btnSupport belongs to no container or bar manager here, so it is disposed with
                // the form.
                this.btnSupport.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
