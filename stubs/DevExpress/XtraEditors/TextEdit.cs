// Replacement for DevExpress, written from this project's calls: TextEdit (a single-line Windows
// Forms text box whose settings live in Properties), ListBoxControl (a Windows Forms list box) and
// RadioGroup (a panel holding an edit value).
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : System.Windows.Forms.TextBox
    {
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Properties.Dispose();
            base.Dispose(disposing);
        }
    }

    public class ListBoxControl : System.Windows.Forms.ListBox, ISupportInitialize
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadioGroup : System.Windows.Forms.Panel
    {
        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup(this);
        }

        public RepositoryItemRadioGroup Properties { get; }

        public object EditValue { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Properties.Dispose();
            base.Dispose(disposing);
        }
    }
}
