using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ObroVik.NativeMethods
{
    /// <summary>
    /// Window, display and locale queries, answered through Windows Forms, System.Drawing and
    /// the current culture.
    /// </summary>
    public static class WinAPI
    {
        /// <summary>
        /// The handle of the application's active window, or IntPtr.Zero when none of its
        /// windows is active.
        /// </summary>
        public static IntPtr GetForegroundWindow()
        {
            Form activeForm = Form.ActiveForm;
            return activeForm == null ? IntPtr.Zero : activeForm.Handle;
        }

        /// <summary>
        /// Activates the form with the given handle. Returns false when the handle is not one of
        /// the application's forms.
        /// </summary>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
            {
                return false;
            }
            form.Activate();
            return true;
        }

        /// <summary>
        /// The horizontal DPI of the screen.
        /// </summary>
        public static int GetSystemDpi()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)graphics.DpiX;
            }
        }

        /// <summary>
        /// The locale identifier of the user's culture.
        /// </summary>
        public static int GetUserDefaultLCID()
        {
            return CultureInfo.CurrentCulture.LCID;
        }
    }
}
