// Replacement for DevExpress, written from this project's calls: the tree list's option objects,
// appearance set, repository item list, hit information and enums.
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>RowFullFocus draws the focus rectangle round the whole focused row, Default round the focused cell.</summary>
    public enum DrawFocusRectStyle { Default, RowFullFocus }

    /// <summary>Stored only: check-box cells are always drawn.</summary>
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow }

    public class TreeListOptionsView
    {
        private readonly Action changed;
        private DrawFocusRectStyle focusRectStyle = DrawFocusRectStyle.Default;
        private bool showColumns = true;
        private bool showHorzLines = true;
        private bool showVertLines = true;
        private bool enableAppearanceEvenRow;

        internal TreeListOptionsView(Action changed)
        {
            this.changed = changed;
        }

        public DrawFocusRectStyle FocusRectStyle
        {
            get { return focusRectStyle; }
            set { focusRectStyle = value; changed(); }
        }

        /// <summary>Shows the column header panel.</summary>
        public bool ShowColumns
        {
            get { return showColumns; }
            set { showColumns = value; changed(); }
        }

        public bool ShowHorzLines
        {
            get { return showHorzLines; }
            set { showHorzLines = value; changed(); }
        }

        public bool ShowVertLines
        {
            get { return showVertLines; }
            set { showVertLines = value; changed(); }
        }

        /// <summary>Tints every second row.</summary>
        public bool EnableAppearanceEvenRow
        {
            get { return enableAppearanceEvenRow; }
            set { enableAppearanceEvenRow = value; changed(); }
        }

        /// <summary>Stored only: the forms turn the indicator column off.</summary>
        public bool ShowIndicator { get; set; } = true;

        /// <summary>Stored only: the forms turn root lines off; child levels are indented.</summary>
        public bool ShowRoot { get; set; } = true;

        /// <summary>Stored only: the forms never show node check boxes (their check columns are cells).</summary>
        public bool ShowCheckBoxes { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        /// <summary>Stored only: the forms turn it off.</summary>
        public bool AllowExpandOnDblClick { get; set; } = true;
    }

    /// <summary>The appearances of the tree list's parts; a change to any of them repaints the tree.</summary>
    public class TreeListAppearanceCollection
    {
        internal TreeListAppearanceCollection(EventHandler changed)
        {
            foreach (AppearanceObject appearance in new[] { FocusedCell, FocusedRow, HeaderPanel, HideSelectionRow, Row, SelectedRow })
            {
                appearance.Changed += changed;
            }
        }

        /// <summary>The focused column's cell of the focused row while the tree has the focus.</summary>
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        /// <summary>The focused row while the tree has the focus.</summary>
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        /// <summary>The focused or selected row while the tree does not have the focus.</summary>
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        /// <summary>A selected row other than the focused one while the tree has the focus.</summary>
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    /// <summary>The in-place editors registered with the tree list (the columns' ColumnEdit values).</summary>
    public class TreeListRepositoryItems
    {
        private readonly List<RepositoryItem> items = new List<RepositoryItem>();

        internal TreeListRepositoryItems()
        {
        }

        public void AddRange(RepositoryItem[] repositoryItems)
        {
            items.AddRange(repositoryItems);
        }
    }

    /// <summary>What lies under a point of the tree list.</summary>
    public class TreeListHitInfo
    {
        internal TreeListHitInfo()
        {
        }

        /// <summary>The column under the point in the header or in a row, or null.</summary>
        public TreeListColumn Column { get; internal set; }

        internal TreeListNode Node { get; set; }
    }
}
