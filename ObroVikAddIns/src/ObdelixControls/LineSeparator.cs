using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// A thin line between parts of a form: the control is the line (a height or width of 1),
    /// docked or placed by its parent and filled with its BackColor, a light grey unless set.
    /// </summary>
    public class LineSeparator : Control
    {
        public LineSeparator()
        {
            this.SetStyle(ControlStyles.Selectable, false);
            this.BackColor = Color.FromArgb(218, 218, 218);
            this.TabStop = false;
        }

        /// <summary>
        /// Kept for the designers that set it: the line has only its default look.
        /// </summary>
        [DefaultValue(true)]
        public bool UseDefaultStyle { get; set; } = true;

        protected override Size DefaultSize
        {
            get { return new Size(100, 1); }
        }
    }
}
