// Replacement for DevExpress, written from this project's calls: XtraScrollableControl, a Windows
// Forms panel that scrolls its content; its appearance's back colour and font are the panel's own.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraScrollableControl : System.Windows.Forms.Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
            AppearanceBinding.Bind(Appearance, this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
