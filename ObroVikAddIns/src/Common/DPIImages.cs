namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// The library's look and feel.
    /// </summary>
    public static class DPIImages
    {
        /// <summary>
        /// The default skin of the library's dialogs, from the skin assembly registered with the
        /// skin manager.
        /// </summary>
        public static string SkinName
        {
            get
            {
                return "ABSkin2015";
            }
        }
    }
}
