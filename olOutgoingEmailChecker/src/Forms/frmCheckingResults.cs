/*
 * Shows the result of an outgoing-mail check as a modal warning and turns the user's choice into a
 * CheckAction. Execute builds the form, hands it the error XML and shows it. The constructor and
 * onLoad then set up the buttons, titles and DPI sizing. onLoad flattens the Condition/Rule
 * elements under the error root into the read-only memo. Resize and DPI handlers keep the memo's
 * scroll bar and the panel's size in step with the window.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ObroVik.AddIns.Styles;
using ObroVik.AddIns.ObdelixControls;
using DevExpress.Skins;
using DevExpress.UserSkins;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.Common.OL;

namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class frmCheckingResults : ObroVik.AddIns.Templates.CustomControls.AdvancedForm
    {
        private System.Xml.XmlDocument xmlErrors;
        private System.Xml.XmlDocument xmlRules;
        /// <summary>
        /// Root of xmlErrors, cached by Execute before the dialog is shown; getWarningText reads it
        /// during Load, so it must be set before ShowDialogEx.
        /// </summary>
        private System.Xml.XmlElement elementRootError;
        /// <summary>
        /// Disposed in the designer's Dispose override when disposing is true.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Blocks until the dialog closes; the returned action comes only from the dialog result.
        /// </summary>
        public static CheckAction Execute(XmlDocument xmlErrorsParam, XmlDocument xmlRulesParam)
        {
            CheckAction result = CheckAction.caEdit;
            using (frmCheckingResults myForm = new frmCheckingResults())
            {
                myForm.xmlErrors = xmlErrorsParam;
                myForm.xmlRules = xmlRulesParam;
                myForm.elementRootError = myForm.xmlErrors.DocumentElement;
                // The buttons' DialogResults are swapped in the constructor, so OK here means the
                // user pressed "send anyway". Any result not listed keeps the default caEdit.
                switch (myForm.ShowDialogEx(null))
                {
                    case DialogResult.OK:
                        result = CheckAction.caSend;
                        break;
                    case DialogResult.Cancel:
                        result = CheckAction.caEdit;
                        break;
                    case DialogResult.Retry:
                        result = CheckAction.caCheck;
                        break;
                }
            }
            return result;
        }

        public enum CheckAction
        {
            caSend,
            caEdit,
            caCheck
        }

        public frmCheckingResults()
        {
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.ABSkin2015).Assembly);
            InitializeComponent();
            this.dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();
            applyLanguage();

            ObroVik.AddIns.Common.DPIUtils.RelocateDPIManually(this, true);
            this.Text = Localization.ui.CheckingResult_Text;
            this.MinimumSize = this.Size;
            this.dialogTemplate.buttonOK.Text = Localization.ui.CheckingResult_ButtonDondSend;
            // The OK slot becomes "don't send" and returns Cancel (edit), while the Cancel slot
            // returns OK (send). Execute's switch relies on this pairing.
            this.dialogTemplate.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.dialogTemplate.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.dialogTemplate.buttonCancel.Text = Localization.ui.CheckingResult_ButtonSendAnyway;
            this.pictureBoxIcon.ImageSprite = ObroVik.AddIns.Common.DPISprites.Warning;

            setDPI();

            // Focus starts on "don't send", so pressing Enter does not send the mail.
            this.ActiveControl = this.dialogTemplate.buttonOK;
        }

        protected override void OnDPIChanged(int dpi, float dpiFactor)
        {
            base.OnDPIChanged(dpi, dpiFactor);
            try
            {
                // Layout is suspended while every control is rescaled; the finally block resumes
                // it even if ResetDPI throws.
                this.SuspendLayout();
                this.ResetDPI(this.DPI, this.DPIFactor, true);
                setDPI();
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private void setDPI()
        {
            // Both buttons get the same width, a base of 100 passed through GetDPISize for the
            // current DPI; their heights are kept.
            int buttonsWidth = DPIUtils.GetDPISize(100, this.DPI);
            this.dialogTemplate.buttonOK.Size = new Size(buttonsWidth, this.dialogTemplate.buttonOK.Size.Height);
            this.dialogTemplate.buttonCancel.Size = new Size(buttonsWidth, this.dialogTemplate.buttonCancel.Size.Height);
            memoEditWarning.Properties.Appearance.Font = CachedFonts.GetFont(obdelixSkinOL.DefaultFont, this.DPI);
        }
        private void applyLanguage() 
        {
            this.dialogTemplate.TextOkButton = ui.TextOkButton;
            this.labelTitle.Text = ui.labelTitleText;
            this.Text = ui.frmCheckingResultsText;
        }

        /// <summary>
        /// Each Condition adds one entry when all of its rules share one text, and one entry per
        /// rule otherwise. Entries are separated by a blank line. Example: a condition whose rules
        /// read "A","A" gives "A"; rules "A","B" give "A\r\n\r\nB".
        /// </summary>
        private string getWarningText()
        {
            string result = string.Empty;
            try
            {
                bool bIsFirst = true;
                foreach (XmlElement condition in elementRootError.SelectNodes("Condition"))
                {
                    XmlNodeList ruleNodes = condition.SelectNodes("Rule");
                    string commonText = string.Empty;
                    foreach (XmlElement rule in ruleNodes)
                    {
                        string text = rule.GetAttribute("text");
                        // An empty text leaves commonText empty, so rules with empty text before
                        // the first non-empty one do not break the match.
                        if (commonText == String.Empty)
                            commonText = text;
                        else if (commonText != text)
                        {
                            commonText = string.Empty;
                            break;
                        }
                    }
                    // A condition with no Rule children also ends up here with an empty
                    // commonText, and it adds nothing.
                    if (commonText != String.Empty)
                    {
                        // bIsFirst keeps the separator from appearing before the first entry.
                        if (bIsFirst)
                            bIsFirst = false;
                        else
                            result += "\r\n\r\n";

                        result += commonText;
                    }
                    else
                    {
                        foreach (XmlElement rule in ruleNodes)
                        {
                            if (bIsFirst)
                                bIsFirst = false;
                            else
                                result += "\r\n\r\n";

                            result += rule.GetAttribute("text");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a null root, is logged and the text built so far is
                // returned.
                AddinManager.Logger.AddException("frmCheckingResults.getWarningText", e);
            }
            return result;
        }

        private void setMemoEditScrollBar()
        {
            DevExpress.XtraEditors.ViewInfo.MemoEditViewInfo viewInfo = this.memoEditWarning.GetViewInfo() as DevExpress.XtraEditors.ViewInfo.MemoEditViewInfo;
            DevExpress.Utils.Drawing.GraphicsCache cache = new DevExpress.Utils.Drawing.GraphicsCache(memoEditWarning.CreateGraphics());
            // Measures the wrapped text at the current text-area width, then adds the border
            // through CalcBoundsByClientRectangle. The vertical bar appears only when that total
            // is taller than the memo.
            int height = viewInfo.CalcHeight(cache, viewInfo.MaskBoxRect.Width);
            DevExpress.Utils.Drawing.ObjectInfoArgs args = new DevExpress.Utils.Drawing.ObjectInfoArgs();
            args.Bounds = new Rectangle(0, 0, viewInfo.ClientRect.Width, height);
            Rectangle r = viewInfo.BorderPainter.CalcBoundsByClientRectangle(args);
            cache.Dispose();
            this.memoEditWarning.Properties.ScrollBars = r.Height > this.memoEditWarning.Height ? ScrollBars.Vertical : ScrollBars.None;
        }

        private void onLoad(object sender, EventArgs e)
        {
            memoEditWarning.Text = getWarningText();
            memoEditWarning.SelectionStart = 0;
            memoEditWarning.SelectionLength = 0;
            this.setMemoEditScrollBar();
            // Replaces the window titles set earlier in the constructor, so these are the values
            // the user sees.
            this.Text = strings.ProductNameShort;
            this.labelTitle.Text = ui.CheckingResults_Label;
            this.dialogTemplate.buttonOK.Select();

            // Only when the host reports major version 11 is the window forced to the foreground.
            if (AddinManager.GetInstance().Module.HostMajorVersion == 11)
            {
                NativeMethods.WinAPI.SetForegroundWindow(this.Handle);
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            setMemoEditScrollBar();
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            setMemoEditScrollBar();
            // Keeps equal side margins and fills the inner panel below the panel's top. Example:
            // Left 6 and client width 418 give a width of 418 - 12 = 406.
            panelControl.Size = new Size(this.ClientSize.Width - panelControl.Left * 2, this.dialogTemplate.InnerPanel.Height - panelControl.Top);
        }
        private void on_CheckClick(object sender, EventArgs e)
        {
            // Wired to the template's cancel-click event in the designer.
            this.Close();
        }

        private void on_HelpClick(object sender, EventArgs e)
        {
            Process.Start(strings.ProductHelpLink);
        }
    }
}
