// Replacement for DevExpress, written from this project's calls: SplitterControl, a Windows Forms
// splitter with a look-and-feel (stored only).
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class SplitterControl : System.Windows.Forms.Splitter
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
