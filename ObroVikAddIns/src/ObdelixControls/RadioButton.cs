using System.ComponentModel;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    public class RadioButton : System.Windows.Forms.RadioButton
    {
        private bool useDefaultStyle = true;

        /// <summary>
        /// True draws the system radio button; false a flat one.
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
    }
}
