// Stands in for the library's ObdelixControls.SimpleListBox, which is not in the repository:
// written from the add-in's calls, on the Windows Forms list box.
namespace ObroVik.AddIns.ObdelixControls
{
    public class SimpleListBox : System.Windows.Forms.ListBox
    {
        /// <summary>
        /// Lists the items again, so that a new ItemHeight applies to each of them (an owner-drawn
        /// variable list measures an item only when it is added).
        /// </summary>
        public void DoRefreshItems()
        {
            this.RefreshItems();
        }
    }
}
