// Replacement for DevExpress, written from this project's calls: bar items (commands shown on a
// bar) and their click event. PerformClick raises ItemClick, as a click on the item does.
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>Whether a bar item is shown.</summary>
    public enum BarItemVisibility { Always, Never }

    public class BarItem : Component
    {
        public event ItemClickEventHandler ItemClick;

        public string Caption { get; set; }

        public Image Glyph { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>Raises ItemClick with this item as sender.</summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>A link of an item on a bar.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }
}
