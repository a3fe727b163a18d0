using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.AddIns.ObdelixControls;

namespace ObroVik.AddIns.Templates.CustomControls
{
    /// <summary>
    /// A form that knows the DPI it is shown at. It reports the DPI through OnDPIChanged when it is
    /// loaded and whenever Windows moves it to a monitor of another DPI; subclasses re-apply their
    /// DPI-dependent sizes and images there (ResetDPI).
    /// </summary>
    public class AdvancedForm : Form
    {
        private const int WM_DPICHANGED = 0x02E0;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private int dpi;

        public AdvancedForm()
        {
            this.dpi = ControlDPIExtensions.ScreenDPI;
        }

        /// <summary>
        /// The DPI the form is shown at: 96 is 100%.
        /// </summary>
        public int DPI
        {
            get { return this.dpi; }
        }

        /// <summary>
        /// DPI as a factor of 96 DPI: 1.5 at 144 DPI.
        /// </summary>
        public float DPIFactor
        {
            get { return this.dpi / 96f; }
        }

        /// <summary>
        /// Shows the form modally, over <paramref name="owner"/> when one is given, and returns how
        /// it was closed.
        /// </summary>
        public DialogResult ShowDialogEx(IWin32Window owner = null)
        {
            return owner == null ? this.ShowDialog() : this.ShowDialog(owner);
        }

        /// <summary>
        /// Called before the form is scaled for a new DPI.
        /// </summary>
        protected virtual void OnBeforeDPIChanged()
        {
        }

        /// <summary>
        /// Called once the form's DPI is known (on load) and after each change of it.
        /// </summary>
        protected virtual void OnDPIChanged(int dpi, float dpiFactor)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                int windowDPI = (int)Math.Round(graphics.DpiX);
                if (windowDPI != this.dpi)
                {
                    this.changeDPI(windowDPI, Rectangle.Empty);
                }
                else
                {
                    this.OnBeforeDPIChanged();
                    this.OnDPIChanged(this.dpi, this.DPIFactor);
                }
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// WM_DPICHANGED carries the new DPI in the low word of wParam and the bounds Windows
        /// suggests for it in lParam. Windows Forms under Mono never sends it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DPICHANGED)
            {
                int newDPI = (int)((long)m.WParam & 0xFFFF);
                RECT suggested = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
                this.changeDPI(newDPI, Rectangle.FromLTRB(suggested.Left, suggested.Top, suggested.Right, suggested.Bottom));
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }

        private void changeDPI(int newDPI, Rectangle suggestedBounds)
        {
            this.OnBeforeDPIChanged();
            int oldDPI = this.dpi;
            this.dpi = newDPI;
            this.SuspendLayout();
            try
            {
                ControlDPIExtensions.ScaleForDPI(this, oldDPI, newDPI, true);
                if (!suggestedBounds.IsEmpty)
                {
                    this.Bounds = suggestedBounds;
                }
            }
            finally
            {
                this.ResumeLayout();
            }
            this.OnDPIChanged(this.dpi, this.DPIFactor);
        }
    }
}
