using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// A plain Windows Forms panel.
    /// </summary>
    public class SimplePanel : Panel
    {
    }
}
