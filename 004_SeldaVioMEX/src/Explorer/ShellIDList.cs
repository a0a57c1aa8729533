/*
 * Owns a shell item ID list and reads it through shell API calls: file-system path, icon, type
 * name and display name. Copy, GetRelativeIDL, StripLastChild and Combine each wrap a fresh
 * allocation, so every result must be disposed separately from its source. The window handle is
 * carried into the lists derived from it. CompareIDLs tests equality on raw bytes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer {
	internal class ShellIDList : ShellHandle {
		private IntPtr hWnd = IntPtr.Zero;

		public ShellIDList(IntPtr idList, IntPtr hWnd)
			: base(idList) {
			this.hWnd = hWnd;
		}

		public static implicit operator IntPtr(ShellIDList shellIDList) {
			return shellIDList.Handle;
		}

		public IntPtr hWindow {
			get {
				return hWnd;
			}
		}

		/// <summary>
		/// ILGetSize counts the 2-byte zero terminator. Subtracting it gives the item bytes, which
		/// is 0 for the empty desktop list.
		/// </summary>
		public int Length {
			get {
				return (int)WindowsAPI.ILGetSize(Handle) - 2;
			}
		}

		public string GetPath() {
			StringBuilder path = new StringBuilder(300);

			int result = WindowsAPI.SHGetPathFromIDList(this.handle, path);
			// A zero result, returned for items with no file-system path, yields an empty string.
			if(result == 0)
				return String.Empty;

			return path.ToString();
		}

		// caller must *not* free the returned IntPtr
		public IntPtr GetLastChild() {
			return GetLastChild(this.Handle);
		}

		/// <summary>
		/// The last item is cloned into its own allocation, so it outlives this list.
		/// </summary>
		public ShellIDList GetRelativeIDL() {
			IntPtr pLastChild = GetLastChild(this.Handle);
			IntPtr clone = WindowsAPI.ILClone(pLastChild);
			return new ShellIDList(clone, this.hWnd);
		}

		/// <summary>
		/// The index points into the system image list that ShellTools installs in list views.
		/// </summary>
		public int GetIconIndex(ShellFileInfoFlags flags) {
			SHFILEINFO fileInfo = new SHFILEINFO();

			ShellFileInfoFlags extraFlags = ShellFileInfoFlags.SHGFI_PIDL | ShellFileInfoFlags.SHGFI_SYSICONINDEX;
			extraFlags |= flags;
			WindowsAPI.SHGetFileInfo(this.handle, 0, out fileInfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), extraFlags);
			return fileInfo.iIcon;
		}

		public Icon GetIcon(ShellFileInfoFlags flags) {
			SHFILEINFO fileInfo = new SHFILEINFO();

			ShellFileInfoFlags extraFlags = ShellFileInfoFlags.SHGFI_PIDL | ShellFileInfoFlags.SHGFI_ICON;
			extraFlags |= flags;
			WindowsAPI.SHGetFileInfo(this.handle, 0, out fileInfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), extraFlags);
			return Icon.FromHandle(fileInfo.hIcon);
		}

		/// <summary>
		/// Returns the byte size of the first item, or 0 for a null or empty list.
		/// </summary>
		public int GetCount() {
			if(!IsValidPointer(this.handle))
				return 0;

			ITEMIDLIST idl = (ITEMIDLIST)Marshal.PtrToStructure(this.handle, typeof(ITEMIDLIST));
			return idl.mkid.cb;
		}

		public static IntPtr GetLastChild(IntPtr parent) {
			return WindowsAPI.ILFindLastID(parent);
		}

		public ShellIDList Copy() {
			IntPtr idl = WindowsAPI.ILClone(Handle);
			return new ShellIDList(idl, this.hWnd);
		}

		/// <summary>
		/// Works on a copy. Writing a zero size at the last item makes it the terminator, so
		/// [A][B][C] becomes [A][B]. On an empty list the write hits the existing terminator and
		/// changes nothing.
		/// </summary>
		public ShellIDList StripLastChild() {
			ShellIDList idlParent = this.Copy();

			IntPtr pLastChild = GetLastChild((IntPtr)idlParent);

			Marshal.WriteInt16(pLastChild, 0);

			return idlParent;
		}

		public static ShellIDList Combine(ShellIDList idList1, ShellIDList idList2) {
			IntPtr hCombinedIDL = WindowsAPI.ILCombine(idList1.handle, idList2.handle);


			return new ShellIDList(hCombinedIDL, idList1.hWnd);
		}

		public bool IsRootList() {
			return (this.Length == 0);
		}

		/// <summary>
		/// Null, or a first item of size zero, counts as invalid.
		/// </summary>
		private static bool IsValidPointer(IntPtr pBase) {
			if(pBase == IntPtr.Zero) return false;

			short length = Marshal.ReadInt16(pBase);
			return (length == 0 ? false : true);
		}

		public string GetItemType() {
			SHFILEINFO fileInfo = new SHFILEINFO();

			ShellFileInfoFlags flags = ShellFileInfoFlags.SHGFI_PIDL | ShellFileInfoFlags.SHGFI_TYPENAME;
			WindowsAPI.SHGetFileInfo(this.handle, 0, out fileInfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), flags);

			return fileInfo.szTypeName;
		}

		public string GetDisplayName() {
			SHFILEINFO fileInfo = new SHFILEINFO();

			ShellFileInfoFlags flags = ShellFileInfoFlags.SHGFI_PIDL | ShellFileInfoFlags.SHGFI_DISPLAYNAME;
			WindowsAPI.SHGetFileInfo(this.handle, 0, out fileInfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), flags);

			return fileInfo.szDisplayName;
		}

		/// <summary>
		/// The comparison covers every byte, size headers included. Two lists naming the same item
		/// in different binary forms compare unequal.
		/// </summary>
		public static bool CompareIDLs(ShellIDList idl1, ShellIDList idl2) {
			int len1 = idl1.Length;
			int len2 = idl2.Length;

			if(len1 != len2)
				return false;

			if(len1 == 0 && len2 == 0)
				return true;

			for(int i = 0; i < len1; ++i) {
				byte b1 = Marshal.ReadByte(idl1.handle, i);
				byte b2 = Marshal.ReadByte(idl2.handle, i);
				if(!(b1 == b2))
					return false;
			}

			return true;
		}
	}
}
