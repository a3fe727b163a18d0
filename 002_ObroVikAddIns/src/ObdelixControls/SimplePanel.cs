// Stands in for the library's ObdelixControls.SimplePanel, which is not in the repository: written
// from the add-in's calls, on the Windows Forms panel.
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// A Windows Forms panel that paints without flicker.
    /// </summary>
    public class SimplePanel : Panel
    {
        public SimplePanel()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }
    }
}
