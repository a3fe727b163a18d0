using System.Runtime.InteropServices;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// Helpers for the objects the host hands out.
    /// </summary>
    public static class obdelixUtils
    {
        /// <summary>
        /// Releases a COM object. Null and objects that are not COM objects are left alone.
        /// </summary>
        public static void ReleaseComObject(object obj)
        {
            if (obj != null && Marshal.IsComObject(obj))
            {
                Marshal.ReleaseComObject(obj);
            }
        }
    }
}
