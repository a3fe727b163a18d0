// Replacement for DevExpress, written from this project's calls: the project imports the namespace
// DevExpress.XtraEditors.Drawing but uses nothing from it; this type only makes the namespace exist.
namespace DevExpress.XtraEditors.Drawing
{
    internal static class DrawingPlaceholder
    {
    }
}
