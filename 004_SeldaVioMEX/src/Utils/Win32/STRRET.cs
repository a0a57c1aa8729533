using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// Stands in for a native union: a string pointer, an offset, or an inline character buffer.
    /// pOleStr starts the union at its native offset (4 in a 32-bit process, 8 in a 64-bit one) and
    /// cStr fills out its 260 bytes, so the struct has the native size. uType selects how to read it.
    /// </summary>
    struct STRRET
    {
        internal STRRETFlags uType;

        internal IntPtr pOleStr;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        internal byte[] cStr;
    }

    /// <summary>
    /// STRRET_WSTR is zero, so HasFlag is always true for it. Compare uType for equality instead.
    /// </summary>
    [Flags]
    internal enum STRRETFlags
    {
        /// <summary>
        /// Use the pOleStr member.
        /// </summary>
        STRRET_WSTR = 0x0000,
        /// <summary>
        /// Use offset member (int).
        /// </summary>
        STRRET_OFFSET = 0x0001,
        /// <summary>
        /// Use the cStr member (string).
        /// </summary>
        STRRET_CSTR = 0x0002
    }
}
