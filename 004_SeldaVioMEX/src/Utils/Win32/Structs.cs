/*
 * Sequential-layout mirrors of Win32 structures for list-view columns, shell item ID lists and
 * context-menu invocation; field order must match the native definitions.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	#region structures

	[StructLayout(LayoutKind.Sequential, Pack=8, CharSet=CharSet.Auto)]
	internal struct LVCOLUMN 
	{
		internal uint   mask;
		internal int    fmt;
		internal int    cx;
		internal IntPtr pszText;
		internal int    cchTextMax;
		internal int    iSubItem;
		internal int    iImage;
		internal int    iOrder;               	
	}

	internal struct ITEMIDLIST
	{ 
		internal SHITEMID mkid;
	};

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct CMINVOKECOMMANDINFO
	{
		/// <summary>
		/// cbSize must hold the struct's marshaled size before InvokeCommand, so the handler knows
		/// which layout it received.
		/// </summary>
		internal uint cbSize;
		internal uint fMask;
		internal IntPtr hwnd;
		internal IntPtr lpVerb;
		internal IntPtr lpParameters;
		internal IntPtr lpDirectory;
		internal ShowWindowStyles nShow;
		internal uint dwHotKey;
		internal IntPtr hIcon;
	};

	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct CMINVOKECOMMANDINFO2
	{
		internal uint cbSize;
		internal uint fMask;
		internal IntPtr hwnd;
		/// <summary>
		/// Unlike CMINVOKECOMMANDINFO, lpVerb is marshaled as a string, for passing a verb name
		/// rather than a command offset.
		/// </summary>
		[MarshalAs(UnmanagedType.LPTStr)]
			internal string lpVerb;
		internal IntPtr lpParameters;
		internal IntPtr lpDirectory;
		internal ShowWindowStyles nShow;
		internal uint dwHotKey;
		internal IntPtr hIcon;
	};

	#endregion // structures
}
