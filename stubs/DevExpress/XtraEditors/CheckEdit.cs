// Replacement for DevExpress, written from this project's calls: CheckEdit, a check box whose
// caption lives in Properties.Caption.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// In this stub CheckEdit is a Windows Forms CheckBox, unlike DevExpress, where CheckEdit
    /// derives from BaseCheckEdit and draws itself.
    /// </summary>
    public class CheckEdit : System.Windows.Forms.CheckBox
    {
        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        private string toolTipText;

        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit { OwnerEdit = this };
        }

        public RepositoryItemCheckEdit Properties { get; }

        public bool AutoSizeInLayoutControl { get; set; }

        public string ToolTip
        {
            get { return toolTipText; }
            set { toolTipText = value; toolTip.SetToolTip(this, value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
                Properties.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
