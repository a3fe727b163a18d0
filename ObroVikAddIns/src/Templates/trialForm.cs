using System;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// Shown when the trial is over: the product and its licence state, a link to the buy page, a
    /// Support button (raises ButtonSupport.ItemClick, then opens the support message) and Close.
    /// However it is closed, the result is OK only if the licence object then reports the product
    /// activated, and Cancel otherwise; a Support handler may close it with Ignore instead.
    /// </summary>
    public class trialForm : aboutForm
    {
        public trialForm(RegistratorInfo info)
            : base(info)
        {
            this.info = info;
            this.Name = "trialForm";
            this.Text = info.ProductName;
            // The trial form is given the product's id, not its version.
            this.labelVersion.Visible = false;
        }

        private readonly RegistratorInfo info;

        /// <summary>
        /// Clicked with the Support button; ItemClick is raised before the support message opens.
        /// </summary>
        public BarButtonItem ButtonSupport
        {
            get { return this.btnSupport; }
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
    }
}
