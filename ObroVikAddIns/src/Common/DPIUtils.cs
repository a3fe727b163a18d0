using System.Windows.Forms;
using ObroVik.AddIns.ObdelixControls;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// Sizes and layout for the current DPI.
    /// </summary>
    public static class DPIUtils
    {
        /// <summary>
        /// Scales a size given for 96 DPI to the given DPI, rounding down.
        /// Example: 29 at 144 DPI gives 43.
        /// </summary>
        public static int GetDPISize(int size96, int dpi)
        {
            return size96 * dpi / 96;
        }

        /// <summary>
        /// The static form of the control extension of the same name.
        /// </summary>
        public static void RelocateDPIManually(Control control, bool recursive)
        {
            control.RelocateDPIManually(recursive);
        }
    }
}
