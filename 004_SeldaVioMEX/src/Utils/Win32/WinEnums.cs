/*
 * Win32 constants as enums: GetWindowLong indices, DrawText format flags, file attributes for
 * SHGetFileInfo, image-list colors and draw flags, and the SetBkMode background mode.
 */
using System;

namespace SeldaVio.MEX.Utils.Win32
{
	#region GWL Properties

	internal enum GetWindowLongFlag
	{
		GWL_WNDPROC = (-4),
		GWL_HINSTANCE = (-6),
		GWL_HWNDPARENT = (-8),
		GWL_STYLE = (-16),
		GWL_EXSTYLE = (-20),
		GWL_USERDATA = (-21),
		GWL_ID = (-12),
	}


	#endregion // GWL Properties

	#region DrawText Flags

	/// <summary>
	/// The following flags specify the formatting of the text
	/// </summary>
	internal enum DrawTextFormatFlags
	{
		/// <summary>
		/// DT_TOP and DT_LEFT are zero, the default placement, so OR-ing them in changes nothing;
		/// only the non-zero flags move the text.
		/// </summary>
		DT_TOP = 0x00000000,
		DT_LEFT = 0x00000000,
		DT_CENTER = 0x00000001,
		DT_RIGHT = 0x00000002,
		DT_VCENTER = 0x00000004,
		DT_BOTTOM = 0x00000008,
		DT_WORDBREAK = 0x00000010,
		DT_SINGLELINE = 0x00000020,
		DT_EXPANDTABS = 0x00000040,
		DT_TABSTOP = 0x00000080,
		DT_NOCLIP = 0x00000100,
		DT_EXTERNALLEADING = 0x00000200,
		/// <summary>
		/// With DT_CALCRECT, DrawText fills in the rectangle it needs and draws nothing;
		/// TextUtil.GetTextSize relies on this.
		/// </summary>
		DT_CALCRECT = 0x00000400,
		DT_NOPREFIX = 0x00000800,
		DT_INTERNAL = 0x00001000,
		DT_EDITCONTROL = 0x00002000,
		DT_PATH_ELLIPSIS = 0x00004000,
		DT_END_ELLIPSIS = 0x00008000,
		DT_MODIFYSTRING = 0x00010000,
		DT_RTLREADING = 0x00020000,
		DT_WORD_ELLIPSIS = 0x00040000,
	}
	#endregion // DrawText Flags

	#region File Attributes

	internal enum FileAttributes: uint
	{
		FILE_ATTRIBUTE_DIRECTORY = 0x00000010,
		FILE_ATTRIBUTE_NORMAL = 0x00000080,
	}
	#endregion // File Attributes

	#region ImageList Draw Flags

	internal enum ImageListDrawColors: uint
	{
		/// <summary>
		/// CLR_NONE means no color is applied; CLR_DEFAULT uses the image list's own color.
		/// </summary>
		CLR_NONE = 0xFFFFFFFF,
		CLR_DEFAULT = 0xFF000000,
	}

	internal enum ImageListDrawFlags
	{
		ILD_NORMAL = 0,
		ILD_TRANSPARENT = 0x00000001,
		ILD_MASK = 0x00000010,
		ILD_IMAGE = 0x00000020,
		ILD_ROP = 0x00000040,
		ILD_BLEND25 = 0x00000002,
		ILD_BLEND50 = 0x00000004,
		/// <summary>
		/// ILD_OVERLAYMASK covers bits 8 to 11, which hold an overlay index; index 1 is 1 &lt;&lt;
		/// 8 = 0x100.
		/// </summary>
		ILD_OVERLAYMASK = 0x00000F00,
	}
	#endregion // ImageList Draw Flags

	#region BackgroundMode Flags

	/// <summary>
	/// Controlling bacground text out mode
	/// </summary>
	internal enum BackgroundMode
	{
		TRANSPARENT = 1,
		OPAQUE = 2,
	}
	#endregion // BackgroundMode Flags
}
