using System;

namespace SeldaVio.MEX.Utils.Win32
{
	/// <summary>
	/// The SHGFI flags SHGetFileInfo takes. SHGFI_LARGEICON is zero, the default icon size.
	/// </summary>
	[Flags]
	internal enum ShellFileInfoFlags: uint
	{
		SHGFI_LARGEICON = 0x00000000,
		SHGFI_SMALLICON = 0x00000001,
		/// <summary>
		/// The first argument is an ID list instead of a path.
		/// </summary>
		SHGFI_PIDL = 0x00000008,
		SHGFI_ICON = 0x00000100,
		SHGFI_DISPLAYNAME = 0x00000200,
		SHGFI_TYPENAME = 0x00000400,
		/// <summary>
		/// Fills iIcon, and SHGetFileInfo returns the system image list handle.
		/// </summary>
		SHGFI_SYSICONINDEX = 0x00004000,
	}
}
