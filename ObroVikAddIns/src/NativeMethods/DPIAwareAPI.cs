namespace ObroVik.NativeMethods
{
    /// <summary>
    /// DPI awareness of a thread or window.
    /// </summary>
    public static class DPIAwareAPI
    {
        /// <summary>
        /// The DPI awareness a dialog is shown with.
        /// </summary>
        public enum DPIAwarenessContext
        {
            Unaware,
            SystemAware,
            PerMonitorAware,
            PerMonitorAwareV2
        }
    }
}
