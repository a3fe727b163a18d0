using System;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.AddIns.Templates.CustomControls;
using ObroVik.NativeMethods;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// DPI helpers for controls. Windows Forms scales every form from its 96-DPI design to the DPI
    /// of the process (AutoScaleMode.Dpi); these helpers cover what it does not: a window on a
    /// monitor of another DPI, and the DPI-specific images this library's controls draw.
    /// </summary>
    public static class ControlDPIExtensions
    {
        private static int screenDPI;

        /// <summary>
        /// The DPI of the screen, which is the DPI Windows Forms scales forms to; 96 when it cannot
        /// be read.
        /// </summary>
        internal static int ScreenDPI
        {
            get
            {
                if (screenDPI == 0)
                {
                    try
                    {
                        using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                        {
                            screenDPI = (int)Math.Round(graphics.DpiX);
                        }
                    }
                    catch (Exception)
                    {
                        screenDPI = 96;
                    }
                }
                return screenDPI;
            }
        }

        /// <summary>
        /// The DPI the control is shown at: its form's DPI for an AdvancedForm, otherwise the DPI of
        /// its window once it has one, otherwise the screen DPI.
        /// </summary>
        public static int GetDPI(this Control control)
        {
            AdvancedForm form = (control as AdvancedForm) ?? (control.FindForm() as AdvancedForm);
            if (form != null)
            {
                return form.DPI;
            }
            if (control.IsHandleCreated)
            {
                using (Graphics graphics = control.CreateGraphics())
                {
                    return (int)Math.Round(graphics.DpiX);
                }
            }
            return ScreenDPI;
        }

        /// <summary>
        /// GetDPI as a factor of 96 DPI: 1.5 at 144 DPI.
        /// </summary>
        public static float GetDPIFactor(this Control control)
        {
            return control.GetDPI() / 96f;
        }

        /// <summary>
        /// Re-applies for <paramref name="dpi"/> what this library's controls draw per DPI (the
        /// sprite images of Button and PictureBox); with <paramref name="recursive"/> for every
        /// control inside too. Bounds and fonts are scaled by the form (see AdvancedForm).
        /// </summary>
        public static void ResetDPI(this Control control, int dpi, float dpiFactor, bool recursive)
        {
            Button button = control as Button;
            if (button != null)
            {
                button.SetDPI(dpi);
            }
            PictureBox pictureBox = control as PictureBox;
            if (pictureBox != null)
            {
                pictureBox.SetDPI(dpi);
            }
            if (recursive)
            {
                foreach (Control child in control.Controls)
                {
                    child.ResetDPI(dpi, dpiFactor, true);
                }
            }
        }

        /// <summary>
        /// Called once the control is built. Windows Forms has scaled it to the screen DPI; when its
        /// window shows at another DPI (a monitor of its own), it is scaled from the one to the
        /// other here, fonts included; with <paramref name="recursive"/> the controls inside too.
        /// </summary>
        public static void RelocateDPIManually(this Control control, bool recursive)
        {
            int dpi = control.GetDPI();
            if (dpi != ScreenDPI)
            {
                ScaleForDPI(control, ScreenDPI, dpi, recursive);
            }
        }

        /// <summary>
        /// Scales the bounds and fonts of a control laid out for <paramref name="oldDPI"/> to
        /// <paramref name="newDPI"/>.
        /// </summary>
        internal static void ScaleForDPI(Control control, int oldDPI, int newDPI, bool recursive)
        {
            float factor = (float)newDPI / oldDPI;
            // The inner fonts first: a control with no font of its own shows its parent's, which
            // must still be the unscaled one when the child's is set.
            if (recursive)
            {
                scaleFonts(control, factor);
            }
            else
            {
                control.Font = new Font(control.Font.FontFamily, control.Font.Size * factor, control.Font.Style, control.Font.Unit);
            }
            if (recursive)
            {
                // Control.Scale scales the controls inside as well.
                control.Scale(new SizeF(factor, factor));
            }
            else
            {
                Rectangle bounds = control.Bounds;
                control.Bounds = new Rectangle((int)(bounds.X * factor), (int)(bounds.Y * factor),
                    (int)(bounds.Width * factor), (int)(bounds.Height * factor));
            }
        }

        private static void scaleFonts(Control control, float factor)
        {
            foreach (Control child in control.Controls)
            {
                scaleFonts(child, factor);
            }
            Font font = control.Font;
            control.Font = new Font(font.FontFamily, font.Size * factor, font.Style, font.Unit);
        }

        /// <summary>
        /// Shows the tool tip <paramref name="text"/> for the control (see Utils.SetTooltip).
        /// </summary>
        public static void SetTooltip(this Control control, string text)
        {
            Utils.SetTooltip(control, text);
        }

        /// <summary>
        /// Shows a common dialog (open, save...) modally. The DPI awareness a thread runs with can
        /// only be switched through user32 on Windows, so <paramref name="context"/> is not applied:
        /// the dialog is shown with the awareness the process already has.
        /// </summary>
        public static DialogResult ShowDialogEx(this CommonDialog dialog, DPIAwareAPI.DPIAwarenessContext context)
        {
            return dialog.ShowDialog();
        }
    }
}
