using System.Diagnostics;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// The product's online help.
    /// </summary>
    public static class obdelixHtmlHelp
    {
        /// <summary>
        /// Returns the help address to use; the address is used as given.
        /// </summary>
        public static string TryAddParams(string url)
        {
            return url;
        }

        /// <summary>
        /// Opens the help address with the program registered for it.
        /// </summary>
        public static void ShowHelp(string url)
        {
            Process.Start(url);
        }
    }
}
