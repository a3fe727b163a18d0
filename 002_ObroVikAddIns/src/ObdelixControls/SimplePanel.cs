// Stands in for the library's ObdelixControls.SimplePanel, which is not in the repository: written
// from the add-in's calls, on the Windows Forms panel.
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
