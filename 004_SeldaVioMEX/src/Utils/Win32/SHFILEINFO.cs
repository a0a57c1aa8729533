/*
 * Mirrors the native shell file information record for interop: an icon handle, icon index,
 * attributes and two fixed-length inline strings.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// Shell File Info structure
    /// </summary>
    [StructLayout(LayoutKind.Sequential,
        CharSet = CharSet.Auto)] // LayoutKind.Sequential, CharSet.Auto
    struct SHFILEINFO
    {
        internal IntPtr hIcon;
        internal int iIcon;
        internal uint dwAttributes;

        /// <summary>
        /// Marshalled as an inline 260-character buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        internal string szDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        internal string szTypeName;
    }
}
