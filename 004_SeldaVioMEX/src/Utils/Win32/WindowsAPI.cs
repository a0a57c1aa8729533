/*
 * P/Invoke declarations for gdi32, user32, shell32, comctl32 and shlwapi, plus helpers that mirror
 * Win32 macros. Shell functions return PIDLs as raw IntPtrs that the shell allocated. Several
 * SendMessage overloads differ only in how lParam is marshaled.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SeldaVio.MEX.Utils.Win32
{
	internal class WindowsAPI
	{
		public delegate int WinProc(IntPtr hWnd, uint message, int wParam, int lParam);

		public const uint LVM_FIRST = 0x1000;
		/// <summary>
		/// LVM_FIRST + 3 = 0x1003; wParam selects LVSIL_NORMAL (large icons) or LVSIL_SMALL.
		/// </summary>
		public const uint LVM_SETIMAGELIST = (LVM_FIRST + 3);

		public const uint LVSIL_NORMAL = 0;
		public const uint LVSIL_SMALL = 1;

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32")]
		public static extern int SetBkMode(IntPtr hDC, BackgroundMode mode);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, uint msg, uint wParam, HandleRef lParam);

		[DllImport("User32", CharSet=CharSet.Auto)]
		public static extern IntPtr SendMessage
			(IntPtr hWnd, uint msg, uint wParam, ref LVCOLUMN lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int DrawText(IntPtr hdc, 
			string lpString, int nCount, ref RECT lpRect, DrawTextFormatFlags flags);

		[DllImport("User32.dll")]
		public static extern int DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// One overload takes a path and the other a PIDL; the PIDL form needs SHGFI_PIDL in flags,
		/// and countBytesFileInfo is the size of SHFILEINFO.
		/// </summary>
		[DllImport("Shell32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SHGetFileInfo(string drivePath, 
			FileAttributes fileAttributes, out SHFILEINFO fileInfo, 
			uint countBytesFileInfo, ShellFileInfoFlags flags);

		[DllImport("Shell32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SHGetFileInfo(IntPtr idl, 
			FileAttributes fileAttributes, out SHFILEINFO fileInfo, 
			uint countBytesFileInfo, ShellFileInfoFlags flags);

		/// <summary>
		/// folder takes a CSIDL value, such as a SpecialFolder member cast to uint; idl receives a
		/// shell-allocated PIDL.
		/// </summary>
		[DllImport("Shell32.dll", CharSet=CharSet.Auto)]
		public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, uint folder, out IntPtr idl);

		[DllImport("Shell32.dll", CharSet=CharSet.Auto)]
		public static extern int SHGetMalloc(out IMalloc alloc);

		[DllImport("Shell32.dll", CharSet=CharSet.Auto)]
		public static extern int SHGetDesktopFolder(out IShellFolder folder);
        
		/// <summary>
		/// path needs room for MAX_PATH (260) characters; the call returns zero when the PIDL has
		/// no file-system path, as with virtual folders.
		/// </summary>
		[DllImport("Shell32.dll", CharSet=CharSet.Auto)]
		public static extern int SHGetPathFromIDList(IntPtr idl, StringBuilder path);

		[DllImport("comctl32.dll")]
		public static extern int ImageList_Add(IntPtr imlHandle, IntPtr hBitmap, IntPtr hMask);

		[DllImport("comctl32.dll")]
		public static extern int ImageList_AddIcon(IntPtr imlHandle, IntPtr hIcon);

		[DllImport("comctl32.dll")]
		public static extern int ImageList_DrawEx(IntPtr hImageList, int imageIndex, IntPtr hDCDest, 
			int x, int y, int dx, int dy, ImageListDrawColors backColor, 
			ImageListDrawColors foregColor, ImageListDrawFlags flags);

		[DllImport("comctl32.dll")]
		public static extern int ImageList_DrawEx(IntPtr hImageList, int imageIndex, IntPtr hDCDest, 
			int x, int y, int dx, int dy, uint backColor, uint foregColor, 
			ImageListDrawFlags flags);

		[DllImport("Shlwapi.dll")]
		public static extern bool PathIsSystemFolder(string pszPath, uint dwAttrb);

		[DllImport("Shlwapi.dll")]
		public static extern bool PathMatchSpec(string pszFileParam, string pszSpec);

		/// <summary>
		/// ppszName is allocated with CoTaskMemAlloc for the caller to free; idList is needed when
		/// the STRRET holds an offset into it.
		/// </summary>
		[DllImport("Shlwapi.dll")]
		public static extern UInt32 StrRetToStr(ref STRRET strRet, IntPtr idList, out IntPtr ppszName);

		[DllImport("Shell32.dll")]
		public static extern IntPtr ILGetNext(IntPtr pidl);

		/// <summary>
		/// ILFindLastID, ILClone, ILGetSize and ILCombine are bound by ordinal (16, 18, 152, 25)
		/// rather than by name.
		/// </summary>
		[DllImport("Shell32", EntryPoint="#16")]
		public static extern IntPtr ILFindLastID(IntPtr pidl);

		[DllImport("Shell32", EntryPoint="#18")]
		public static extern IntPtr ILClone(IntPtr pidl);

		[DllImport("Shell32", EntryPoint="#152")]
		public static extern UInt32 ILGetSize(IntPtr pidl);

		[DllImport("Shell32", EntryPoint="#25")]
		public static extern IntPtr ILCombine(IntPtr pidl1, IntPtr pidl2);
	
		private WindowsAPI() 
		{
			// No need for constructor, all members are static
		}

		/// <summary>
		/// The cast throws InvalidCastException for non-IUnknown objects. GetIUnknownForObject adds
		/// one reference; the two Release calls drop it and one more.
		/// </summary>
		public static void FreeIUnknown(object obj)
		{
			IUnknown iBase = (IUnknown)obj;
			IntPtr pUnknown = Marshal.GetIUnknownForObject(iBase);
			Marshal.Release(pUnknown);
			Marshal.Release(pUnknown);
		}

		/// <summary>
		/// Keeps the low 16 bits, the code field; 0x80070005 gives 5.
		/// </summary>
		public static short HRESULT_CODE(int hr)
		{
			return (short)(hr & 0xFFFF);
		}

		/// <summary>
		/// An HRESULT fails when bit 31 is set, which makes the int negative; S_FALSE (1) counts as
		/// success.
		/// </summary>
		public static bool SUCCEEDED(int status)
		{
			return (status >= 0);
		}

		public static bool FAILED(int status)
		{
			return (status < 0);
		}

		/// <summary>
		/// Keeps only the low 16 bits; 0x10005 becomes 5 and -1 becomes 65535.
		/// </summary>
		public static int MAKEINTRESOURCE(int res)
		{
			return (((int)((ushort)(res))));
		}
	}
}
