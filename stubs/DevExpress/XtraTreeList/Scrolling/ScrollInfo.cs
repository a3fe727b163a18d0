// Replacement for DevExpress, written from this project's calls: the tree list's scroll bars, which
// the rule wizard reaches by reflection (TreeList's private field scrollInfo) for VScroll.Width.
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Scrolling
{
    public class ScrollInfo
    {
        internal ScrollInfo(VScrollBar vScroll)
        {
            VScroll = vScroll;
        }

        /// <summary>The tree list's vertical scroll bar.</summary>
        public VScrollBar VScroll { get; }
    }
}
