/*
 * Wraps a Windows shell folder COM interface as an ExplorerItem and builds instances from ID
 * lists, special folders, parse names and special folder display names. Absolute ID lists are
 * resolved by walking up to the cached desktop folder and binding back down one level at a time.
 * Instance methods forward to the wrapped interface, converting results to managed strings,
 * ShellIDList objects or child ExplorerItem arrays. Disposal or finalization releases the COM
 * interface.
 */
using System;
using System.Runtime.InteropServices;
using SeldaVio.MEX.Utils.Win32;
namespace SeldaVio.MEX.Explorer
{
	internal class ShellIFolder : ExplorerItem, IDisposable
	{
		IShellFolder isf;

		public ShellIFolder(IShellFolder me, ShellIFolder parent, ShellIDList meIDL) : base(meIDL, parent)
		{
			isf = me;
		}

		static IShellFolder GetDesktopIShellFolder()
		{
			IShellFolder sf;
			int hr = WindowsAPI.SHGetDesktopFolder(out sf);
			if (WindowsAPI.FAILED(hr))
				throw new Exception("Failed to get Desktop folder");
			return sf;
		}

		public static ShellIFolder FromRelativeIDL(ShellIFolder sifParent, ShellIDList relativeIDL)
		{
			return sifParent.BindToObject(relativeIDL);
		}

		/// <summary>
		/// Splits the absolute list into its parent part and relative part, resolves the parent
		/// recursively, then binds the relative part from it. For a list A/B/C the parent chain
		/// resolves A/B, then A, then the empty list maps to the desktop, and binding proceeds back
		/// down.
		/// </summary>
		public static ShellIFolder FromAbsoluteIDL(IntPtr hWnd, ShellIDList absIDL)
		{
			ShellIDList relativeIDL = absIDL.GetRelativeIDL();
			ShellIFolder parentShellFolder = GetParentShellFolder(absIDL);
			return FromRelativeIDL(parentShellFolder, relativeIDL);
		}

		/// <summary>
		/// Cached desktop wrapper, so every FromDesktop call after the first returns the same
		/// shared instance.
		/// </summary>
		static ShellIFolder mDesktopFolder = null;
		public static ShellIFolder FromDesktop(IntPtr hWnd)
		{
			if (mDesktopFolder != null)
				return mDesktopFolder;

			IntPtr absIDL;
			int ret = WindowsAPI.SHGetSpecialFolderLocation(hWnd, (uint)SpecialFolder.Desktop, out absIDL);
			
			if (WindowsAPI.FAILED(ret))
				throw new Exception("Failed to get desktop folder location");

			mDesktopFolder = new ShellIFolder(GetDesktopIShellFolder(), null, new ShellIDList(absIDL, hWnd));
			return mDesktopFolder;
		}

		public static ShellIFolder FromSpecialFolder(IntPtr hWnd, SpecialFolder folder)
		{
			// Desktop is routed to the cache instead of resolving its empty ID list through
			// FromAbsoluteIDL.
			if (folder == SpecialFolder.Desktop)
				return FromDesktop(hWnd);
			IntPtr absIDL;
			int ret = WindowsAPI.SHGetSpecialFolderLocation(hWnd, (uint)folder, out absIDL);
			if (WindowsAPI.FAILED(ret))
				throw new Exception("Failed to get special folder location");
			return FromAbsoluteIDL(hWnd, new ShellIDList(absIDL, hWnd));
		}

		public static ShellIFolder FromParsingDisplayName(IntPtr hWnd, string FullPath)
		{
			if (FullPath == null)
				throw new System.ArgumentNullException("FullPath");
			
			ShellIFolder desktopFolder = FromDesktop(hWnd);
			// An empty path means the desktop itself; otherwise the desktop parses the path into
			// an absolute ID list.
			if (FullPath.Length == 0)
				return desktopFolder;
			try
			{
				ShellIDList pIDL = desktopFolder.ParseDisplayName(hWnd, FullPath);
				return FromAbsoluteIDL(hWnd, pIDL);
			}
			catch
			{
				throw new Exception("FromParsingDispalyName Failed");
			}
		}

		public static ShellIFolder FromSpecialFolderName(IntPtr hWnd, string SpecialFolderName)
		{
			if (SpecialFolderName == null)
				throw new System.ArgumentNullException("SpecialFolderName");

			// An empty name or "Desktop" returns the cached desktop without enumerating.
			if (SpecialFolderName == "Desktop" || SpecialFolderName.Length == 0)
				return FromDesktop(hWnd);

			// Builds a folder for each SpecialFolder value and compares its display name
			// case-insensitively through ToUpper; the first match wins, and values that fail to
			// resolve are skipped by the empty catch.
			foreach (SpecialFolder specialFolder in Enum.GetValues(typeof(SpecialFolder)))
			{
				try
				{
					ShellIFolder sifSpecial = FromSpecialFolder(hWnd, specialFolder);
					if (sifSpecial.GetDisplayName().ToUpper() == SpecialFolderName.ToUpper())
						return sifSpecial;
				}
				catch 
				{}
			}
			throw new Exception("Matching special folder not found");
		}

		public IShellFolder Interface { get { return isf; } }

		public static ShellIFolder GetParentShellFolder(ShellIDList absIDL)
		{
			// Removing the last item gives the parent; once nothing remains, the desktop is the
			// root.
			ShellIDList parentPIDL = absIDL.StripLastChild();
			if (parentPIDL.Length != 0)
				return FromAbsoluteIDL(absIDL.hWindow, parentPIDL);
			return FromDesktop(absIDL.hWindow);
		}

		public string GetDisplayNameOf(ShellIDList idList, ShellGetDisplayNameOfFlags flags)
		{
			STRRET strret = new STRRET();
			var pidl = idList.Handle;
			isf.GetDisplayNameOf(pidl, flags, out strret);
			IntPtr lpString;
			// StrRetToStr allocates the string with the COM task allocator, so it is copied into a
			// managed string before being freed.
			WindowsAPI.StrRetToStr(ref strret, pidl, out lpString);
			string name = Marshal.PtrToStringAnsi(lpString).Substring(0);
			// free memory allocated in Win32 library:
			Marshal.FreeCoTaskMem(lpString);
			return name;
		}

		public void GetAttributesOf(uint count, ShellIDList idList, out GetAttributeOfFlags attributes)
		{
			IntPtr pidl = idList.Handle;
			isf.GetAttributesOf(count, ref pidl, out attributes);
		}

		public ShellIFolder BindToObject(ShellIDList idList)
		{
			IShellFolder iSub = null;            
			// The interface ID tells BindToObject which interface to return in iSub.
			Guid IID_IShellFolder = new Guid ("000214E6-0000-0000-c000-000000000046");

			int ret = isf.BindToObject(idList.Handle, IntPtr.Zero, ref IID_IShellFolder, out iSub);
			
			if (WindowsAPI.FAILED(ret))
				throw new Exception("BindToObject failed");
			// The new wrapper records this folder as parent and the given list as its own ID list.
			return new ShellIFolder(iSub, this, idList);
		}

		public IEnumIDList EnumObjects(ShellEnumFlags flags)
		{
			IEnumIDList idEnum = null;
			isf.EnumObjects(MyIDL.hWindow, flags, ref idEnum);
			if (idEnum == null)
				return null;
			return idEnum;
		}

		public int CompareIDs(int lparam, ShellIDList shellIDList1, ShellIDList shellIDList2)
		{
			// Only the last item of each list is passed, so the comparison is made relative to
			// this folder.
			IntPtr ptrIDL1 = shellIDList1.GetLastChild();
			IntPtr ptrIDL2 = shellIDList2.GetLastChild();
			int result = isf.CompareIDs(lparam, ptrIDL1, ptrIDL2);
			if (WindowsAPI.FAILED(result))
				return 0;
			// The low 16 bits of the result carry the signed order; for example a code of -5 gives
			// -1, and a failed call gives 0, meaning equal.
			short code = WindowsAPI.HRESULT_CODE(result);
			if (code < 0)			
				return -1;
			if (code > 0)
				return 1;
			return 0;
		}

		public uint GetUIObjectOf(IntPtr hWnd, uint count, ref IntPtr[] idList, Guid riid, out IContextMenu iUnknown)
		{
			return isf.GetUIObjectOf(hWnd, count, idList, ref riid, IntPtr.Zero, out iUnknown);
		}

		public ShellIDList ParseDisplayName (IntPtr hWnd, string pszDisplayName)
		{
			uint chewed;
			uint attributes = 0;
			IntPtr pIdl;
			int ret = isf.ParseDisplayName (hWnd, IntPtr.Zero, pszDisplayName, out chewed,
				out pIdl, ref attributes);
			if (WindowsAPI.FAILED(ret))
				throw new Exception("ParseDisplayName failed");
			return new ShellIDList(pIdl, hWnd);
		}

		public ShellIDList SetNameOf(ShellIDList idList, string newName)
		{
			IntPtr IDL;
			int hr = isf.SetNameOf(MyIDL.hWindow, idList.Handle, newName, ShellGetDisplayNameOfFlags.SHGDN_NORMAL, out IDL);
			if (WindowsAPI.FAILED(hr))
				return null;
			return new ShellIDList(IDL, MyIDL.hWindow);
		}

		public ExplorerItem[] Children (ShellItemFilter filter)
		{
			IEnumIDList idEnum = EnumObjects((ShellEnumFlags)filter);
			if (idEnum == null)
				throw new System.Exception ("Failed to enumerate children");
			
			System.Collections.ArrayList idlArray = new System.Collections.ArrayList();
			IntPtr id;
			uint chewed;
			int hr;
			// Next returns 0 while it fetches an item; any other value, including the end-of-list
			// result, stops the loop.
			while ((hr = idEnum.Next(1, out id, out chewed))==0)
				idlArray.Add(id);

			System.Runtime.InteropServices.Marshal.ReleaseComObject(idEnum);

			// Each raw ID is wrapped with this folder's window handle and this folder as parent.
			IntPtr[] idl = (IntPtr[])idlArray.ToArray(typeof(IntPtr));
			ExplorerItem[] items = new ExplorerItem[idl.Length];
            
			for(int x=0;x<idl.Length;x++)
				items[x] = new ExplorerItem(new ShellIDList(idl[x], MyIDL.hWindow), this);
			
			return items;
		}

		public ExplorerItem[] Children ()
		{
			// Default filter lists folders, non-folders and hidden items together.
			return Children (ShellItemFilter.Folders | ShellItemFilter.NonFolders | ShellItemFilter.Hidden);
		}

		~ShellIFolder() 
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases unmanaged resources.
		/// </summary>
		protected virtual void Dispose(bool disposing) 
		{
			Marshal.ReleaseComObject(isf);
		}

		/// <summary>
		/// Releases unmanaged resources.
		/// </summary>
		public void Dispose() 
		{
			// Finalization is suppressed first, so the interface is released here and not again by
			// the finalizer.
			GC.SuppressFinalize(this);
			Dispose(true);	
		}
	}
}
