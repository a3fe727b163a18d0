// Replacement for DevExpress, written from this project's calls: XtraTabControl and XtraTabPage,
// a Windows Forms tab control and its pages.
namespace DevExpress.XtraTab
{
    public class XtraTabControl : System.Windows.Forms.TabControl
    {
    }

    public class XtraTabPage : System.Windows.Forms.TabPage
    {
    }
}
