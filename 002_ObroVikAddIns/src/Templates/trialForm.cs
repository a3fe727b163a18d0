// Stands in for the library's Templates.trialForm, which is not in the repository: written from the
// add-in's calls (ObdelixThreadInfo.ShowTrialForm).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// Shown when the trial is over: the product and its licence state, a link to the buy page, a
    /// Support button (raises ButtonSupport.ItemClick, then opens the support message) and Close.
    /// However it is closed, the result is OK only if the licence object then reports the product
    /// activated, and Cancel otherwise; a Support handler may close it with Ignore instead.
    /// </summary>
    public class trialForm : XtraForm
    {
        /// <summary>
        /// Clicked with the Support button; ItemClick is raised before the support message opens.
        /// </summary>
        public BarButtonItem ButtonSupport;

        private readonly RegistratorInfo info;
        private FlowLayoutPanel panelText;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelLicence;
        private System.Windows.Forms.LinkLabel linkBuy;
        private FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonSupportMail;

        public trialForm(RegistratorInfo info)
        {
            this.info = info;
            this.InitializeComponent();
            this.Text = info.ProductName;
            this.labelProduct.Text = info.ProductName;
            this.labelLicence.Text = info.LicenceStateText;
        }

        private void InitializeComponent()
        {
            this.ButtonSupport = new BarButtonItem();
            this.panelText = new FlowLayoutPanel();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelLicence = new System.Windows.Forms.Label();
            this.linkBuy = new System.Windows.Forms.LinkLabel();
            this.panelButtons = new FlowLayoutPanel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonSupportMail = new System.Windows.Forms.Button();
            this.panelText.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonSupport
            // 
            this.ButtonSupport.Caption = "Support";
            this.ButtonSupport.Name = "ButtonSupport";
            // 
            // panelText
            // 
            this.panelText.Controls.Add(this.labelProduct);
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
            // trialForm
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(380, 170);
            this.Controls.Add(this.panelText);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "trialForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.panelText.ResumeLayout(false);
            this.panelText.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The licence check: the result becomes OK only when the licence object now reports the
        /// product activated; nothing on this form can make it so.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.Ignore)
            {
                DialogResult result = this.info.Activated ? DialogResult.OK : DialogResult.Cancel;
                // Set only when it differs: under Mono setting DialogResult raises the closing
                // events again.
                if (this.DialogResult != result)
                {
                    this.DialogResult = result;
                }
            }
            base.OnFormClosing(e);
        }

        private void onLinkBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(this.info.BuyUrl);
        }

        private void onButtonSupportMail_Click(object sender, EventArgs e)
        {
            this.ButtonSupport.PerformClick();
            Process.Start(this.info.SupportMailtoUri);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ButtonSupport.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
