using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    public static class Utils
    {
        /// <summary>
        /// One tool tip serves every control; it is created on the UI thread at the first call.
        /// </summary>
        private static ToolTip toolTip;

        /// <summary>
        /// Shows <paramref name="text"/> as the control's tool tip; null or empty removes it.
        /// </summary>
        public static void SetTooltip(Control control, string text)
        {
            if (toolTip == null)
            {
                toolTip = new ToolTip();
            }
            toolTip.SetToolTip(control, text);
        }
    }
}
