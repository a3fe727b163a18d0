namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// Progrress observer command.
    /// </summary>
    public enum ProgressCommand
    {
        /// <summary>
        /// No commands.
        /// </summary>
        cmdNone,
        /// <summary>
        /// Parameters has been changed by client.
        /// </summary>
        cmdParamChanged,
        /// <summary>
        /// Terminate watcher thread.
        /// </summary>
        cmdTerminateThread,
    }

    /// <summary>
    /// Progrress observer command to set progress value.
    /// </summary>
    /// <param name="pValue">Value of progrress.</param>
    /// <param name="maxValue">Maximum value of progrress.</param>
    public delegate void SetProgressValue(int pValue, int maxValue);

    /// <summary>
    /// Define progrress observer command to show progress.
    /// </summary>
    /// <param name="e">Value of progrress.</param>
    public delegate void ProgressMethod(ProgressValueArgs e);

    /// <summary>
    /// Using for shared memory to commuticate with watcher thread.
    /// </summary>
    public struct ProgressValueParams
    {
        /// <summary>
        /// Title.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 60)]
        public string Text;
       /// <summary>
        /// Maximum value of progrress.
        /// </summary>
        public int MaxValue;
        /// <summary>
        /// Postion of progress.
        /// </summary>
        public int Position;
    }
}
