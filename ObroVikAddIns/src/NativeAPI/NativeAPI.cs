// Placeholder for the namespace Ablebits.NativeAPI, which the add-in's AddinManager.cs imports
// without using anything from it. A namespace is visible to another assembly only through a
// type in it, so it holds one empty type.
namespace Ablebits.NativeAPI
{
    public static class NativeAPIPlaceholder
    {
    }
}
