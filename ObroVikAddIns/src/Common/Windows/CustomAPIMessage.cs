using System;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.Common.Windows
{
    /// <summary>
    /// A window message registered by name, so every window that registers the same name gets
    /// the same message number.
    /// </summary>
    public class CustomAPIMessage
    {
        private readonly int message;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool postMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public CustomAPIMessage(string messageName)
        {
            this.message = RegisterWindowMessage(messageName);
        }

        /// <summary>
        /// Posts this message to the window's queue and returns at once.
        /// </summary>
        public void PostMessage(IntPtr hWnd, IntPtr wParam, IntPtr lParam)
        {
            postMessage(hWnd, this.message, wParam, lParam);
        }

        /// <summary>
        /// The registered message number, to compare with Message.Msg.
        /// </summary>
        public static explicit operator int(CustomAPIMessage customMessage)
        {
            return customMessage.message;
        }
    }
}
