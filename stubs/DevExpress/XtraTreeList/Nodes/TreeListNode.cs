// Replacement for DevExpress, written from this project's calls: a tree-list node (one value per
// column, tag, state image, child nodes) and the node collections. SetValue and the Checked setter
// only store and repaint; they raise no event.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly Dictionary<TreeListColumn, object> values = new Dictionary<TreeListColumn, object>();
        private bool selected;
        private int stateImageIndex = -1;

        internal TreeListNode(TreeList treeList, int id, TreeListNode parentNode)
        {
            TreeList = treeList;
            Id = id;
            ParentNode = parentNode;
            Nodes = new TreeListNodes(treeList, this);
        }

        /// <summary>Numbered in the order the nodes were appended, over all levels; from 0 again after the tree's Nodes.Clear().</summary>
        public int Id { get; }
        public TreeList TreeList { get; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }

        /// <summary>Stored only: node check boxes are never shown here (the check columns are cells).</summary>
        public bool Checked { get; set; }

        /// <summary>Follows the focus: focusing a node selects it and deselects the one before.</summary>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; TreeList.InvalidateNode(this); }
        }

        /// <summary>The index into the tree's StateImageList of the image drawn before the node's first cell, or -1.</summary>
        public int StateImageIndex
        {
            get { return stateImageIndex; }
            set { stateImageIndex = value; TreeList.InvalidateNode(this); }
        }

        public TreeListNode NextNode
        {
            get
            {
                int index = Owner == null ? -1 : Owner.List.IndexOf(this);
                return index >= 0 && index + 1 < Owner.List.Count ? Owner.List[index + 1] : null;
            }
        }

        public TreeListNode PrevNode
        {
            get
            {
                int index = Owner == null ? -1 : Owner.List.IndexOf(this);
                return index > 0 ? Owner.List[index - 1] : null;
            }
        }

        internal TreeListNode ParentNode { get; }

        /// <summary>The collection holding the node; null once it is removed.</summary>
        internal TreeListNodes Owner { get; set; }

        internal bool Expanded { get; set; }

        internal int Level
        {
            get
            {
                int level = 0;
                for (TreeListNode parent = ParentNode; parent != null; parent = parent.ParentNode)
                    level++;
                return level;
            }
        }

        internal void SetSelected(bool value)
        {
            selected = value;
        }

        public object GetValue(TreeListColumn column)
        {
            object value;
            return column != null && values.TryGetValue(column, out value) ? value : null;
        }

        /// <summary>The value of the column at that position in the tree's Columns collection.</summary>
        public object GetValue(int columnIndex)
        {
            return GetValue(TreeList.Columns[columnIndex]);
        }

        public void SetValue(TreeListColumn column, object value)
        {
            values[column] = value;
            TreeList.InvalidateNode(this);
        }
    }

    /// <summary>The root nodes of a tree list or the children of a node.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList treeList;

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            this.treeList = treeList;
            ParentNode = parentNode;
        }

        internal List<TreeListNode> List { get; } = new List<TreeListNode>();

        /// <summary>The node owning this collection, null for the tree's root nodes.</summary>
        internal TreeListNode ParentNode { get; }

        public int Count
        {
            get { return List.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return List[index]; }
        }

        public TreeListNode FirstNode
        {
            get { return List.Count > 0 ? List[0] : null; }
        }

        public TreeListNode LastNode
        {
            get { return List.Count > 0 ? List[List.Count - 1] : null; }
        }

        /// <summary>Removes the nodes; the focus moves to the owning node (none for the root nodes, whose Ids then start from 0 again).</summary>
        public void Clear()
        {
            treeList.ClearNodes(this);
        }

        /// <summary>Removes the node; a focus inside it moves to its next sibling, else its previous one, else its parent.</summary>
        public void Remove(TreeListNode node)
        {
            if (node != null && node.Owner == this)
                treeList.RemoveNode(node);
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
