using System;

namespace ObroVik.AddIns.Common.OL
{
    /// <summary>
    /// A reply, reply-all, forward or open of an Outlook item. Setting Cancel stops the action.
    /// </summary>
    public class obdelixItemActionEventArgs : EventArgs
    {
        public obdelixItemActionEventArgs(object item, string itemEntryID, bool isInspector, bool cancel)
        {
            this.Item = item;
            this.ItemEntryID = itemEntryID;
            this.IsInspector = isInspector;
            this.Cancel = cancel;
        }

        /// <summary>
        /// For a reply, reply-all or forward the item answered; for an open the item opening.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// The EntryID of Item; empty for an item never saved.
        /// </summary>
        public string ItemEntryID { get; private set; }

        /// <summary>
        /// True when the action was started in the inspector window of Item rather than in the
        /// explorer.
        /// </summary>
        public bool IsInspector { get; private set; }

        public bool Cancel { get; set; }
    }
}
