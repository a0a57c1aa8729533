namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// Win32 errors
    /// </summary>
    enum WinErrors : int
    {
        /// <summary>
        /// No error
        /// </summary>
        NOERROR = 0
    }
}
