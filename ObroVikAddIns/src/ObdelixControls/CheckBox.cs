/*
 * A Windows Forms check box whose UseDefaultStyle switches between the standard and flat look, and
 * which can show a tool tip through Utils.SetTooltip.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        /// <summary>
        /// Starts true without setting FlatStyle, since a new Windows Forms check box is already
        /// FlatStyle.Standard.
        /// </summary>
        private bool useDefaultStyle = true;

        /// <summary>
        /// True draws the system check box; false a flat one.
        /// </summary>
        [DefaultValue(true)]
        public bool UseDefaultStyle
        {
            get { return this.useDefaultStyle; }
            set
            {
                this.useDefaultStyle = value;
                this.FlatStyle = value ? FlatStyle.Standard : FlatStyle.Flat;
            }
        }

        public void SetTooltip(string text)
        {
            Utils.SetTooltip(this, text);
        }
    }
}
