/*
 * Two helpers for Outlook COM calls: one masks an Outlook error code down to a MAPI error, the
 * other fetches the native window handle of Outlook's active explorer.
 */
using System;
using ObroVik.AddIns;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.Common.Windows.WinAPI;
using System.Reflection;
using Microsoft.Win32;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    public static class obdelixOutlookUtils
    {
        /// <summary>
        /// The standard COM E_ABORT HRESULT value.
        /// </summary>
        public const int E_OUTLOOK_OPERATION_ABORTED = unchecked((int)0x80004004);
        public static int OutlookErrorToMAPIError(int AOutlookError)
        {
            // Keeps the severity bit and the low 20 bits and clears bits 20 to 30; for example,
            // 0x84140107 becomes 0x80040107.
            return AOutlookError & unchecked((int)0x800FFFFF);
        }
        public static IntPtr GetOLExplorerHandle(object outlookApp)
        {
            if (outlookApp != null)
            {
                // ActiveExplorer is called late-bound through reflection, so outlookApp only needs
                // to be the COM application object; a null result gives IntPtr.Zero.
                object objActiveExplorer = outlookApp.GetType().InvokeMember(
                    "ActiveExplorer", BindingFlags.Public | BindingFlags.InvokeMethod,
                    null, outlookApp, null);
                if (objActiveExplorer != null)
                {
                    try
                    {
                        // IOleWindow.GetWindow gives the explorer's window handle; an explorer
                        // that does not expose IOleWindow gives IntPtr.Zero.
                        if (objActiveExplorer is IOleWindow)
                        {
                            IOleWindow ioleWindow = objActiveExplorer as IOleWindow;
                            try
                            {
                                IntPtr hWnd;
                                ioleWindow.GetWindow(out hWnd);
                                return hWnd;
                            }
                            finally
                            {
                                // The cast gives the explorer's own wrapper, released below.
                                ioleWindow = null;
                            }
                        }
                    }
                    finally
                    {
                        // Runs after the return above as well, so the explorer is released on
                        // every path.
                        ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(objActiveExplorer);
                        objActiveExplorer = null;
                    }
                }
            }
            return IntPtr.Zero;
        }
    }
}
