/*
 * COM import of IShellFolder, through which a shell folder parses names, enumerates children,
 * binds to subfolders and gets attributes or names; methods return raw HRESULTs for SUCCEEDED and
 * FAILED checks.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	Guid("000214E6-0000-0000-c000-000000000046")]
	internal interface IShellFolder: IUnknown
	{
		/// <summary>
		/// pchEaten reports how many characters were parsed; ppidl is relative to this folder;
		/// pdwAttributes requests attributes and receives them.
		/// </summary>
		[PreserveSig()]
		int ParseDisplayName(IntPtr hwnd, IntPtr pbc,
			[MarshalAs(UnmanagedType.LPWStr), In] string pszDisplayName, out uint pchEaten,
			out IntPtr ppidl, ref uint pdwAttributes);

		[PreserveSig()]
		int EnumObjects(IntPtr hWnd, ShellEnumFlags flags, ref IEnumIDList enumList);

		[PreserveSig()]
		int BindToObject(IntPtr pidl, IntPtr pbc, [In]ref Guid riid,
			[MarshalAs(UnmanagedType.Interface)] out IShellFolder ppv);

		[PreserveSig()]
		int BindToStorage(ref IntPtr idList, IntPtr bindingContext, ref Guid riid, IntPtr pVoid);

		[PreserveSig()]
		int CompareIDs(int lparam, IntPtr idList1, IntPtr idList2);

		[PreserveSig()]
		int CreateViewObject(IntPtr hWnd, Guid riid, IntPtr pVoid);

		[PreserveSig()]
		int GetAttributesOf(uint count, ref IntPtr idList, out GetAttributeOfFlags attributes);

		/// <summary>
		/// This method returns its HRESULT as uint, so failures show as values of 0x80000000 and
		/// above rather than negatives; riid must name IContextMenu.
		/// </summary>
		[PreserveSig()]
		uint GetUIObjectOf(IntPtr hwndOwner, uint cidl,
			[MarshalAs(UnmanagedType.LPArray), In] IntPtr[] apidl, [In] ref Guid riid, 
			IntPtr rgfReserved,
			[MarshalAs(UnmanagedType.Interface)] out IContextMenu ppv);

		/// <summary>
		/// STRRET may hold an offset, a wide string or a buffer; StrRetToStr converts it.
		/// </summary>
		[PreserveSig()]
		int GetDisplayNameOf(IntPtr idList, ShellGetDisplayNameOfFlags flags, out STRRET strRet);

		[PreserveSig()]
		int SetNameOf(IntPtr hWnd, IntPtr idList, [MarshalAs(UnmanagedType.LPWStr), In] 
						  string lpszName, ShellGetDisplayNameOfFlags flags, 
			out IntPtr pItemIDList);
	}
}
