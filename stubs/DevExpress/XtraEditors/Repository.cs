// Replacement for DevExpress, written from this project's calls: repository items (in-place editors
// of tree-list columns) and the border style enum shared by the editors and the tree list.
using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A check-box editor. A tree list raises its events with a CheckEdit as sender when a cell is toggled by the user.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = string.Empty;

        public event EventHandler CheckedChanged;
        public event EventHandler EditValueChanged;

        /// <summary>Set when this item is the Properties of a CheckEdit: the caption is the editor's text.</summary>
        internal CheckEdit OwnerEdit { get; set; }

        /// <summary>The caption; for the Properties of a CheckEdit it is the editor's Text, so either side may set it.</summary>
        public string Caption
        {
            get { return OwnerEdit != null ? OwnerEdit.Text : caption; }
            set { caption = value ?? string.Empty; if (OwnerEdit != null) OwnerEdit.Text = caption; }
        }

        /// <summary>Raises EditValueChanged and CheckedChanged with the editor as sender (the tree list calls this on a user toggle).</summary>
        public void RaiseValueChanged(CheckEdit editor)
        {
            EditValueChanged?.Invoke(editor, EventArgs.Empty);
            CheckedChanged?.Invoke(editor, EventArgs.Empty);
        }
    }
}
