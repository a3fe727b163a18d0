// Stands in for the library's ObdelixControls.LineSeparator, which is not in the repository:
// written from the add-in's calls, on the Windows Forms control.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// A thin line between parts of a form: the control is the line, docked or placed by its
    /// parent (a height or width of 1).
    /// </summary>
    public class LineSeparator : Control
    {
        private static readonly Color defaultLineColor = Color.FromArgb(218, 218, 218);

        private bool useDefaultStyle = true;

        public LineSeparator()
        {
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            this.TabStop = false;
        }

        /// <summary>
        /// True draws the line in the library's separator grey; false in BackColor.
        /// </summary>
        [DefaultValue(true)]
        public bool UseDefaultStyle
        {
            get { return this.useDefaultStyle; }
            set
            {
                this.useDefaultStyle = value;
                this.Invalidate();
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 1); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.useDefaultStyle)
            {
                using (Brush brush = new SolidBrush(defaultLineColor))
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                }
            }
        }
    }
}
