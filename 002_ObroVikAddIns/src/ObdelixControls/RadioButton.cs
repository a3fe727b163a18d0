// Stands in for the library's ObdelixControls.RadioButton, which is not in the repository: written
// from the add-in's calls, on the Windows Forms radio button.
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
