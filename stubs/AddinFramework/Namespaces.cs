// Stands in for the add-in framework's namespaces ObroVik.MSO.Ribbon and ObroVik.MSO.Taskpanes,
// which the add-in only imports; each holds one placeholder type so the namespace exists.
namespace ObroVik.MSO.Ribbon
{
    public static class NamespacePlaceholder
    {
    }
}

namespace ObroVik.MSO.Taskpanes
{
    public static class NamespacePlaceholder
    {
    }
}
