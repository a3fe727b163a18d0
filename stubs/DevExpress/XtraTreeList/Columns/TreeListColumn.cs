// Replacement for DevExpress, written from this project's calls: a tree-list column (caption,
// width, visibility and order, in-place editor) and the tree list's column collection. The visible
// columns share the tree's width: fixed-width columns keep their Width, the others divide the rest
// in proportion to their Width and never go below MinWidth.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Data;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        private bool fixedWidth;

        internal TreeListColumn Column { get; set; }

        /// <summary>With ReadOnly false, lets a click toggle a check-box cell.</summary>
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }

        /// <summary>The column keeps its Width when the columns fill the tree's width.</summary>
        public bool FixedWidth
        {
            get { return fixedWidth; }
            set { fixedWidth = value; Column?.TreeList?.LayoutChanged(); }
        }

        /// <summary>Stored only: columns cannot be moved, sized, sorted or customized here.</summary>
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListColumn : Component
    {
        private string caption = string.Empty;
        private int width = 50;
        private int minWidth = 20;
        private RepositoryItem columnEdit;
        // Visibility and order while the column is not yet in a tree list.
        private bool visible;
        private int visibleIndex = -1;

        public TreeListColumn()
        {
            OptionsColumn.Column = this;
        }

        internal TreeList TreeList { get; set; }

        /// <summary>The width the column has after the visible columns were fitted to the tree.</summary>
        internal int LayoutWidth { get; set; }

        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();

        /// <summary>Stored only: there is no incremental search.</summary>
        public bool AllowIncrementalSearch { get; set; } = true;
        /// <summary>Stored only: there are no header images.</summary>
        public int ImageIndex { get; set; } = -1;
        public StringAlignment ImageAlignment { get; set; } = StringAlignment.Near;
        public UnboundColumnType UnboundType { get; set; } = UnboundColumnType.Bound;

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? string.Empty; TreeList?.Invalidate(); }
        }

        /// <summary>A RepositoryItemCheckEdit makes the column's cells check boxes.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set { columnEdit = value; TreeList?.Invalidate(); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; TreeList?.LayoutChanged(); }
        }

        public int MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; TreeList?.LayoutChanged(); }
        }

        /// <summary>The width the column is shown with, 0 when it is hidden.</summary>
        public int VisibleWidth
        {
            get
            {
                if (TreeList == null || !Visible)
                    return 0;
                TreeList.EnsureLayout();
                return LayoutWidth;
            }
        }

        /// <summary>Showing a hidden column puts it after the visible ones.</summary>
        public bool Visible
        {
            get { return TreeList != null ? TreeList.GetColumnVisibleIndex(this) >= 0 : visible; }
            set
            {
                if (TreeList != null)
                    TreeList.SetColumnVisible(this, value);
                else
                    visible = value;
            }
        }

        /// <summary>The position among the visible columns, -1 when hidden. Setting it moves the column there; -1 hides it.</summary>
        public int VisibleIndex
        {
            get { return TreeList != null ? TreeList.GetColumnVisibleIndex(this) : (visible ? visibleIndex : -1); }
            set
            {
                if (TreeList != null)
                {
                    TreeList.SetColumnVisibleIndex(this, value);
                }
                else
                {
                    visibleIndex = value;
                    visible = value >= 0;
                }
            }
        }

        /// <summary>Where the column goes among the visible ones when it is added to a tree list, or -1.</summary>
        internal int PendingVisibleIndex
        {
            get { return visible ? (visibleIndex >= 0 ? visibleIndex : int.MaxValue) : -1; }
        }
    }

    /// <summary>The tree list's columns in the order they were added (the index of GetValue(int)).</summary>
    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly TreeList treeList;
        private readonly List<TreeListColumn> columns = new List<TreeListColumn>();

        internal TreeListColumnCollection(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public TreeListColumn this[int index]
        {
            get { return columns[index]; }
        }

        public void AddRange(TreeListColumn[] newColumns)
        {
            foreach (TreeListColumn column in newColumns)
            {
                int pendingVisibleIndex = column.PendingVisibleIndex;
                columns.Add(column);
                column.TreeList = treeList;
                if (pendingVisibleIndex >= 0)
                    treeList.SetColumnVisibleIndex(column, pendingVisibleIndex);
            }
            treeList.LayoutChanged();
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
