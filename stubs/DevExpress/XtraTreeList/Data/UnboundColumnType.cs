// Replacement for DevExpress, written from this project's calls: the value type of an unbound
// tree-list column. Every column here is unbound, so the type is stored only.
namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, String, Boolean }
}
