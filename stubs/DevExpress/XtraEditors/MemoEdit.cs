// Replacement for DevExpress, written from this project's calls: MemoEdit, a multiline Windows
// Forms text box whose settings live in Properties, with a view info that measures its text.
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : System.Windows.Forms.TextBox
    {
        public MemoEdit()
        {
            Multiline = true;
            WordWrap = true;
            AcceptsReturn = true;
            ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            Properties = new RepositoryItemMemoEdit(this);
        }

        public RepositoryItemMemoEdit Properties { get; }

        /// <summary>The edited value; it is the text (null gives an empty text).</summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        /// <summary>The editor's layout as it is now (never null).</summary>
        public MemoEditViewInfo GetViewInfo()
        {
            return new MemoEditViewInfo(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Properties.Dispose();
            base.Dispose(disposing);
        }
    }
}
