/*
 * Mirrors a shell item identifier: a ushort size, then inline ID bytes.
 */
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
    struct SHITEMID
    {
        internal ushort cb;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        internal byte[] abID;
    }
}
