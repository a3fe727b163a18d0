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
