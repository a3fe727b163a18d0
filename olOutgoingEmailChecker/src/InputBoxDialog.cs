/*
 * Shows a modal dialog that asks for a positive whole number and hands it back to the caller.
 * InputValue seeds inValue before showing the form, and on_Load copies that seed into the text
 * box. Each text change enables OK only while the text parses as an integer above zero. OK parses
 * the text back into inValue and closes with OK, and InputValue then returns that number, or -1
 * for any other result.
 */
namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using ObroVik.MSO;
    using DevExpress.UserSkins;
    using DevExpress.Skins;
    using ObroVik.AddIns.Templates.CustomControls;
    using ObroVik.AddIns.Templates;
    using ObroVik.MSO.Taskpanes;
    using ObroVik.MSO.Ribbon;
    using ObroVik.AddIns.ObdelixControls;
    using ObroVik.AddIns.Common;
    #endregion Using Directives

    [ComVisible(false)]
    public partial class InputBoxDialog : AdvancedForm
    {
        #region Private Fields

        /// <summary>
        /// Shared between the caller and the handlers: it holds the seed before the dialog is shown
        /// and the parsed result after OK is clicked.
        /// </summary>
        private int inValue = 0;
        private IContainer components = null;

        #endregion Private Fields

        #region Public Constructors

        public InputBoxDialog()
        {
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(ABSkin2015).Assembly);

            InitializeComponent();

            dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();

            this.applyLanguage();

            DPIUtils.RelocateDPIManually(this, true);

            // OK starts disabled so an empty box can't be confirmed; the TextChanged handler turns
            // it on once a valid value is present.
            dialogTemplate.buttonOK.Enabled = false;
            this.AcceptButton = dialogTemplate.buttonOK;
            this.CancelButton = dialogTemplate.buttonCancel;
            this.ActiveControl = textBoxValue;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Example: seed 512, the user types 2048 and clicks OK, and the result is 2048; Cancel
        /// returns -1. A seed of zero or less leaves the box empty.
        /// </summary>
        public static int InputValue(int inInitValue)
        {
            using (InputBoxDialog inpDlg = new InputBoxDialog())
            {
                // This must be set before ShowDialogEx, because on_Load reads it when the form
                // loads.
                inpDlg.inValue = inInitValue;

                if (inpDlg.ShowDialogEx(null) == DialogResult.OK)
                    return inpDlg.inValue;
            }
            return -1;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void OnDPIChanged(int dpi, float dpiFactor)
        {
            base.OnDPIChanged(dpi, dpiFactor);
            // Layout is suspended so the DPI reset rescales every control before a single layout
            // pass, and the finally block resumes layout even if the reset throws.
            try
            {
                this.SuspendLayout();
                ControlDPIExtensions.ResetDPI(this, DPI, DPIFactor, true);
                setDPI();
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        #endregion Protected Methods

        #region Private Methods

        private void setDPI()
        {
        }

        private void applyLanguage()
        {
            labelAddText.Text = Localization.ui.InputBoxDialoglblAddText;
            dialogTemplate.buttonOK.Text = Localization.ui.TextOkButton;
            dialogTemplate.buttonCancel.Text = Localization.ui.TextCancelButton;
            Text = Localization.ui.InputBoxDialogText;
        }

        protected void UpdateButtonStates()
        {
            dialogTemplate.buttonOK.Enabled = false;
            AcceptButton = dialogTemplate.buttonOK.Enabled ? dialogTemplate.buttonOK : dialogTemplate.buttonCancel;
        }

        private bool isUIntEntered(string stValue)
        {
            int value;
            // TryParse rejects non-numeric text and numbers outside the Int32 range, and the check
            // above zero also rejects "0" and "-5".
            if (Int32.TryParse(textBoxValue.Text, out value) && value > 0)
                return true;
            return false;
        }

        private void onTextBoxValue_TextChanged(object sender, EventArgs e)
        {
            dialogTemplate.buttonOK.Enabled = isUIntEntered(textBoxValue.Text);
        }

        private void on_OkClick(object sender, EventArgs e)
        {
            // The parsed number lands in inValue, which InputValue returns after the form closes
            // with OK.
            Int32.TryParse(textBoxValue.Text, out inValue);
            DialogResult = DialogResult.OK;
        }

        private void on_CancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void on_Load(object sender, EventArgs e)
        {
            // Zero or less means no current value, so the box stays empty. Setting the text raises
            // TextChanged, which enables OK for a positive value.
            if (inValue > 0)
                textBoxValue.Text = inValue.ToString();
        }

        private void on_HelpClick(object sender, EventArgs e)
        {
            // Opens the localized help link through the shell, so the system's default handler for
            // that link is used.
            Process.Start(Localization.strings.ProductAttachmentSizeHelpLink);
        }

        #endregion Private Methods

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

    }
}
