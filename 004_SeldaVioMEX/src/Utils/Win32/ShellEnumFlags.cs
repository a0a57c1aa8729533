using System;

namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// Combine FOLDERS and NONFOLDERS (0x20 | 0x40 = 0x60) to list every item. INCLUDEHIDDEN only
    /// widens those sets and lists nothing by itself.
    /// </summary>
    [Flags]
    enum ShellEnumFlags : uint
    {
        /// <summary>
        /// Include all objects that are folders.
        /// </summary>
        SHCONTF_FOLDERS = 0x20,
        /// <summary>
        /// Include objects that are not folders.
        /// </summary>
        SHCONTF_NONFOLDERS = 0x40,
        /// <summary>
        /// Include hidden files.
        /// </summary>
        SHCONTF_INCLUDEHIDDEN = 0x80
    }
}
