// Replacement for DevExpress, written from this project's calls: the arguments of an editor's
// value-changing event; setting Cancel keeps the old value.
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ChangingEventArgs : CancelEventArgs
    {
    }
}
