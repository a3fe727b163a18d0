using System;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.ObdelixControls;
using ObroVik.AddIns.Templates;
using ObroVik.AddIns.Templates.CustomControls;

namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms
{
    /// <summary>
    /// The question asked on a reply to several recipients (Show: reply all, reply or cancel) and
    /// on a reply-all (ShowReplyAll: reply, reply all or cancel). OK takes the offered action, the
    /// second button the other one.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ReplyAllMessageBoxForm : AdvancedForm
    {
        public enum ReplyAction { raReply, raReplyAll, raCancel }

        internal OptionsTemplate dialogTemplate;
        internal ObroVik.AddIns.ObdelixControls.Label labelText;
        internal ObroVik.AddIns.ObdelixControls.Button buttonAlternate;
        private ReplyAction okAction;
        private ReplyAction alternateAction;
        private ReplyAction result = ReplyAction.raCancel;

        private ReplyAllMessageBoxForm(string text, string okText, ReplyAction okAction, string alternateText, ReplyAction alternateAction)
        {
            this.okAction = okAction;
            this.alternateAction = alternateAction;
            this.InitializeComponent();
            this.labelText.Text = text;
            this.dialogTemplate.buttonOK.Text = okText;
            this.dialogTemplate.buttonCancel.Text = Localization.ui.TextCancelButton;
            this.buttonAlternate.Text = alternateText;
            this.Text = Localization.strings.ProductNameShort;
            DPIUtils.RelocateDPIManually(this, true);
            this.AcceptButton = this.dialogTemplate.buttonOK;
            this.CancelButton = this.dialogTemplate.buttonCancel;
        }

        private void InitializeComponent()
        {
            this.dialogTemplate = new OptionsTemplate();
            this.labelText = new ObroVik.AddIns.ObdelixControls.Label();
            this.buttonAlternate = new ObroVik.AddIns.ObdelixControls.Button();
            this.SuspendLayout();
            this.labelText.AutoSize = false;
            this.labelText.Dock = DockStyle.Fill;
            this.labelText.Padding = new Padding(16);
            this.labelText.Name = "labelText";
            this.labelText.TextAlign = ContentAlignment.MiddleLeft;
            this.dialogTemplate.InnerPanel.Controls.Add(this.labelText);
            this.buttonAlternate.ButtonType = ButtonType.Secondary;
            this.buttonAlternate.Name = "buttonAlternate";
            this.buttonAlternate.Click += new EventHandler(this.onAlternateClick);
            this.dialogTemplate.BottomPanel.Controls.Add(this.buttonAlternate);
            this.dialogTemplate.Dock = DockStyle.Fill;
            this.dialogTemplate.ShowCancelButton = true;
            this.dialogTemplate.ObdelixOkClick += new OptionsTemplate.ClickEventHandler(this.onOkClick);
            this.dialogTemplate.ObdelixCancelClick += new OptionsTemplate.ClickEventHandler(this.onCancelClick);
            this.ClientSize = new Size(420, 150);
            this.Controls.Add(this.dialogTemplate);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "ReplyAllMessageBoxForm";
            this.ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The second choice sits left of OK in the template's button bar.
            this.buttonAlternate.Size = this.dialogTemplate.buttonOK.Size;
            this.buttonAlternate.Top = this.dialogTemplate.buttonOK.Top;
            this.buttonAlternate.Left = this.dialogTemplate.buttonOK.Left - this.buttonAlternate.Width - 8;
        }

        private void onOkClick(object sender, EventArgs e)
        {
            this.close(this.okAction);
        }

        private void onAlternateClick(object sender, EventArgs e)
        {
            this.close(this.alternateAction);
        }

        private void onCancelClick(object sender, EventArgs e)
        {
            this.close(ReplyAction.raCancel);
        }

        private void close(ReplyAction action)
        {
            this.result = action;
            this.DialogResult = action == ReplyAction.raCancel ? DialogResult.Cancel : DialogResult.OK;
        }

        private static ReplyAction ask(ReplyAllMessageBoxForm form)
        {
            using (form)
            {
                form.ShowDialogEx();
                return form.result;
            }
        }

        /// <summary>
        /// A plain reply to several recipients: reply all, reply, or cancel.
        /// </summary>
        public static new ReplyAction Show()
        {
            return ask(new ReplyAllMessageBoxForm(Localization.ui.ReplyAllMessageBoxFormlabelTextText,
                Localization.ui.TextReplyAllButton, ReplyAction.raReplyAll,
                Localization.ui.TextReplyButton, ReplyAction.raReply));
        }

        /// <summary>
        /// A reply-all: reply to the sender only, reply all, or cancel.
        /// </summary>
        public static ReplyAction ShowReplyAll()
        {
            return ask(new ReplyAllMessageBoxForm(Localization.ui.ShowReplyAllMessage,
                Localization.ui.TextReplyButton, ReplyAction.raReply,
                Localization.ui.TextReplyAllButton, ReplyAction.raReplyAll));
        }
    }
}
