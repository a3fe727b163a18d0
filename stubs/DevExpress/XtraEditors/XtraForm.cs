// Replacement for DevExpress, written from this project's calls: XtraForm, a Windows Forms form
// that also carries a look-and-feel (stored only; no skin is drawn).
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class XtraForm : System.Windows.Forms.Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
