using System;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.Common.Windows.WinAPI
{
    /// <summary>
    /// The COM interface of an object that has a window, such as an Outlook explorer.
    /// </summary>
    [ComImport]
    [Guid("00000114-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow
    {
        void GetWindow(out IntPtr phwnd);
    }
}
