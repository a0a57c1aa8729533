// Stand-in for ShellLib's shell and OLE constants and structures (CLIPFORMAT, DVASPECT, TYMED, CMF,
// MFMENU, FORMATETC, STGMEDIUM, INVOKECOMMANDINFO); ShellLib is not part of this source. Values are
// Windows' own; STGMEDIUM.hGlobal is the handle of a DropList.
using System;
using System.Runtime.InteropServices;

namespace ShellLib
{
	public enum CLIPFORMAT : ushort
	{
		CF_HDROP = 15
	}

	public enum DVASPECT : uint
	{
		DVASPECT_CONTENT = 1
	}

	[Flags]
	public enum TYMED : uint
	{
		TYMED_HGLOBAL = 1
	}

	[Flags]
	public enum CMF : uint
	{
		CMF_NORMAL = 0x0,
		CMF_DEFAULTONLY = 0x1,
		CMF_VERBSONLY = 0x2,
		CMF_EXPLORE = 0x4,
		CMF_NOVERBS = 0x8
	}

	[Flags]
	public enum MFMENU : uint
	{
		MF_BYPOSITION = 0x400
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct FORMATETC
	{
		public CLIPFORMAT cfFormat;
		public uint ptd;
		public DVASPECT dwAspect;
		public int lindex;
		public TYMED tymed;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct STGMEDIUM
	{
		public TYMED tymed;
		public uint hGlobal;
	}

	/// <summary>
	/// CMINVOKECOMMANDINFO: verb holds the command's offset from idCmdFirst (a string verb would be
	/// a pointer).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct INVOKECOMMANDINFO
	{
		public int cbSize;
		public int fMask;
		public IntPtr hwnd;
		public int verb;
		public string parameters;
		public string directory;
		public int nShow;
		public int dwHotKey;
		public IntPtr hIcon;
	}
}
