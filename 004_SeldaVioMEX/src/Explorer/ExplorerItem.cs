/*
 * ExplorerItem wraps one shell item. It holds the item's relative and absolute ID lists, the
 * parent shell folder, and attribute flags read from that parent, plus a FileSystemInfo built on
 * first use and cached strings for the display name and full path. Names come from the parent
 * folder's GetDisplayNameOf with different flags for parsing, editing and the address bar. Tests
 * such as IsFile, IsDriveRoot and IsFolder(bool) combine the attribute bits with checks on disk. A
 * null parent marks the desktop item, and a second constructor makes the ".." folder-up entry,
 * whose path helper defers to the parent. ToListViewItem builds rows whose Tag points back to the
 * item; ExplorerItems reads the explorer's rows, or only the selected ones, through those tags.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer
{
	public class ExplorerItem
	{
		private const String FolderUpText = "..";

		/// <summary>
		/// Maps a lowercase extension to a system icon index. It is static, so every item shares
		/// it.
		/// </summary>
		static Hashtable	ExtHash;
		static bool	pEnableExtHash;
		ShellIDList		IDL;
		/// <summary>
		/// Equals the parent's absolute list combined with IDL when the item is relative; otherwise
		/// IDL is used directly.
		/// </summary>
		ShellIDList		absIDL;
		ShellIFolder	sfParent;
		FileSystemInfo		fsi;
		/// <summary>
		/// Read once at construction. The desktop item keeps DROPEFFECT_NONE, so its attribute
		/// tests see no bits set.
		/// </summary>
		GetAttributeOfFlags	attrs;
		bool			pDirUp;

		/// <summary>
		/// An empty string marks the display name as not yet computed.
		/// </summary>
		internal string		pDisplayName;
		/// <summary>
		/// An empty string marks the full path as not yet computed; see GetFullPath.
		/// </summary>
		internal string		pFullPath;
		ListViewItem		pLVI;

		static ExplorerItem()
		{
			ExtHash = new Hashtable();
			pEnableExtHash = true;
		}

		internal static bool EnableExtHashing
		{
			get{ return pEnableExtHash; }
			set{ pEnableExtHash = value; }
		}

		/// <summary>
		/// The folder-up constructor sets neither IDL nor absIDL, and leaves pFullPath null.
		/// </summary>
		internal ExplorerItem (ShellIFolder sfParent)
		{
			pDirUp = true;
			fsi = null;
			attrs = GetAttributeOfFlags.DROPEFFECT_NONE;
			
			this.sfParent = sfParent;
			pDisplayName = "";
			pLVI = null;
		}

		internal ExplorerItem(ShellIDList IDL, ShellIFolder sfParent)
		{
			this.IDL = IDL;
			this.sfParent = sfParent;
			pDirUp = false;
			fsi = null;
			attrs = GetAttributeOfFlags.DROPEFFECT_NONE;
			pDisplayName = "";
			pFullPath = "";
			pLVI = null;

			// IsRelative is false when this item or its parent is the desktop. In that case IDL is
			// taken as already absolute.
			if( IsRelative() )
				absIDL = ShellIDList.Combine(sfParent.absIDL, IDL);
			else
				absIDL = IDL;

			// The desktop item has no parent to ask for attributes.
			if ( IsDesktopFolder() )
				return;
			// attrs is preset with the bits of interest and then replaced by whatever
			// GetAttributesOf returns through out.
			attrs = GetAttributeOfFlags.SFGAO_CANRENAME |
				GetAttributeOfFlags.SFGAO_FILESYSANCESTOR | 
				GetAttributeOfFlags.SFGAO_FOLDER |
				GetAttributeOfFlags.SFGAO_FILESYSTEM;
			sfParent.GetAttributesOf(1, IDL, out attrs);
		}
		internal ShellIDList MyIDL
		{
			get{ return this.IDL; }
			// Setting the list recomputes the absolute list, as Rename relies on.
			set
			{
				IDL = value;
				if( IsRelative() )
					absIDL = ShellIDList.Combine(sfParent.absIDL, IDL);
				else
					absIDL = IDL;
			}
		}
		internal ShellIDList MyAbsIDL
		{
			get{ return this.absIDL;}
		}	
		// ***** String conversion methods ***** //
		private string GetFullPath_()
		{
			if( pDirUp )
				return this.sfParent.GetFullPath();
			return this.absIDL.GetPath();
		}

		public string GetFullPath()
		{
			// An empty string triggers computation. A null result is stored as empty, so it will
			// be computed again on the next call.
			if( this.pFullPath == String.Empty )
				this.pFullPath = GetFullPath_();
			if( this.pFullPath == null )
				this.pFullPath = String.Empty;
			return this.pFullPath;
		}

		internal string GetFileSystemName()
		{
			string path = GetFullPath();
			// Path.GetFileName of a root such as C:\ gives an empty string, so the full path is
			// returned instead.
			if( IsDriveRoot() )
				return path;
			return System.IO.Path.GetFileName( path );
		}

		private string GetInFolderParsingName()
		{
			ShellIFolder parent = this.GetParentShellFolder();
			return parent.GetDisplayNameOf( IDL,   ShellGetDisplayNameOfFlags.SHGDN_INFOLDER | 
														ShellGetDisplayNameOfFlags.SHGDN_FORPARSING);
		}

		internal string GetParsingName()
		{
			return DesktopFolder.GetDisplayNameOf( this.absIDL, ShellGetDisplayNameOfFlags.SHGDN_FORPARSING);
		}

		private string GetLongParsingName_()
		{
			if( IsDesktopFolder() )
				return String.Empty;
			ShellIFolder parent = GetParentShellFolder();
			if( parent.IsDesktopFolder() )
				return GetInFolderParsingName();
			// Built recursively from the top. If the parent's long name is C:\ and this item's
			// in-folder parsing name is Windows, the trimmed C: plus a backslash plus Windows
			// gives C:\Windows.
			return parent.GetLongParsingName_().TrimEnd( new char[]{ '\\' } ) + "\\" + GetInFolderParsingName();
		}

		internal string GetLongParsingName()
		{
			if( IsDesktopFolder() )
				return String.Empty;
			string pn = GetParsingName();
			// A parsing name beginning with two backslashes is returned whole instead of being
			// rebuilt.
			if( pn.StartsWith(@"\\") )
				return pn;
			return GetLongParsingName_();
		}

		internal string GetShortAddressBarName()
		{
			if( IsDesktopFolder() )
				return GetDisplayName();
			return sfParent.GetDisplayNameOf( this.IDL, ShellGetDisplayNameOfFlags.SHGDN_INFOLDER | 
														ShellGetDisplayNameOfFlags.SHGDN_FORADDRESSBAR);
		}

		/// <summary>
		/// True for a drive root itself or when the parent folder reports being a drive root.
		/// </summary>
		bool IsBelowDrives()
		{
			if( IsDesktopFolder() )
				return false;
			if( IsDriveRoot() )
				return true;
			return sfParent.IsDriveRoot();
		}

		internal string GetFullAddressBarName()
		{
			if( IsDesktopFolder() )
				return GetDisplayName();
			// Items at or under drives, and folders that are not system folders, show their full
			// name; system folders show their display name.
			if( IsBelowDrives() || !IsSystemFolder())
				return GetFullName();
			return GetDisplayName();
		}

		internal string GetEditingName()
		{
			return sfParent.GetDisplayNameOf( this.IDL, ShellGetDisplayNameOfFlags.SHGDN_INFOLDER | 
															ShellGetDisplayNameOfFlags.SHGDN_FOREDITING);
		}

		private string GetInFolderName()
		{
			try
			{
				// A failure returns an empty string, which GetDisplayName treats as uncached, so
				// the lookup is retried next time.
				return sfParent.GetDisplayNameOf( this.IDL, ShellGetDisplayNameOfFlags.SHGDN_INFOLDER);
			}
			catch
			{
				return "";
			}
		}

		private string GetDisplayName_NonCached()
		{
			if( pDirUp ) 
				return FolderUpText;
			if( IsDesktopFolder() )
				return this.absIDL.GetDisplayName();
			return GetInFolderName();
		}

		internal string GetDisplayName(bool FromCache)
		{
			// Passing false forces a fresh lookup and overwrites the cache.
			if( !FromCache || this.pDisplayName == String.Empty )
				this.pDisplayName = GetDisplayName_NonCached();
			return this.pDisplayName;
		}

		public string GetDisplayName()
		{
			return GetDisplayName(true);
		}
		internal string GetFullName()
		{
			// File-system items use their path, network-style parsing names are used as they are,
			// and anything else falls back to the display name.
			if ( IsFileSystemItem() )
				return GetFullPath();
			string pn = GetParsingName();
			if( pn.StartsWith( @"\\" ) )
				return pn;
			return GetDisplayName();
		}

		internal string GetFileType()
		{
			if( pDirUp )
				return "Folder Up";
			return this.absIDL.GetItemType();
		}

		public FileSystemInfo FileSystemInfo
		{
			get
			{
				// Built on first access: a FileInfo for files, and a DirectoryInfo for other
				// file-system items, drive roots included. Non-file-system items get null, and
				// this check runs again on each access.
				if( fsi == null )
				{
					if( !IsFileSystemItem() )
						return null;
					string fileName = GetFullPath();
					if( IsFile() )
						fsi = new FileInfo( fileName );
					else
						fsi = new DirectoryInfo( fileName );
				}
				return fsi;
			}
		}

		public bool IsFolderUp()
		{
			return this.pDirUp;
		}

		public bool IsFile()
		{
			// The file must exist on disk at the time of the call; File.Exists is checked on every
			// call.
			return  IsFileSystemItem() && 
					!IsDriveRoot() && 
					System.IO.File.Exists(GetFullPath());
		}

		public bool IsFileSystemItem()
		{
			// attrs equals attrs OR flag only when that flag bit is already set; the same pattern
			// is used for every flag test below.
			return attrs.Equals(attrs | GetAttributeOfFlags.SFGAO_FILESYSTEM );
		}

		public bool IsFolder()
		{
			// The desktop item, with a null parent, counts as a folder.
			if( sfParent == null )
				return true;
			return attrs.Equals(attrs | GetAttributeOfFlags.SFGAO_FOLDER);
		}

		public bool IsFolder(bool IncludeArchives)
		{
			bool isFolder = this.IsFolder();
			// With archives excluded, an item that has the folder bit but also exists as a file
			// counts as a non-folder.
			if ( !isFolder || IncludeArchives )
				return isFolder;
			if( this.IsFile() )
				return false;
			return true;
		}

		internal bool IsBrowsableFile()
		{
			return this.IsFolder() && this.IsFile();
		}

		/// <summary>
		/// Unlike the other tests, this asks the parent again instead of using the cached attrs.
		/// </summary>
		private bool GetAttributeValue(GetAttributeOfFlags attr)
		{
			GetAttributeOfFlags saof;
			sfParent.GetAttributesOf(1 , IDL, out saof);
			return saof.Equals(saof | attr);
		}

		internal bool IsFileSystemAncestor()
		{
			if( this.sfParent == null)
				return true;
			return attrs.Equals(attrs | GetAttributeOfFlags.SFGAO_FILESYSANCESTOR);
		}

		internal bool CanRename()
		{
			return attrs.Equals(attrs | GetAttributeOfFlags.SFGAO_CANRENAME);
		}

		internal bool IsSystemFolder() 
		{
			if( !IsFolder() )
				return false;
			// A folder with no file-system path counts as a system folder.
			if( this.GetFullPath().Length == 0 )
				return true;
			return WindowsAPI.PathIsSystemFolder(this.GetFullPath(), 0);
		}

		internal bool IsBrowseable()
		{
			if( sfParent == null )
				return true;
			return attrs.Equals(attrs | GetAttributeOfFlags.SFGAO_BROWSABLE);
		}

		internal bool IsDriveRoot()
		{
			// Length 3 matches a root path such as C:\.
			return IsFileSystemItem() && IsFolder() && this.GetFullPath().Length == 3;
		}

		internal bool HasSubFolders()
		{
			if( this.sfParent == null )
				return true;
			return GetAttributeValue(GetAttributeOfFlags.DROPEFFECT_SCROLL);
		}

		internal ShellIFolder DesktopFolder
		{
			get{ return ShellIFolder.FromDesktop(absIDL.hWindow); }
		}

		internal ShellIFolder ToShellIFolder()
		{
			// Every failure, including the folder-up case, is rethrown as one general exception,
			// and the inner exception is not kept.
			try
			{
				if( sfParent == null )
					return this.DesktopFolder;
				if( pDirUp )
					throw new Exception("Folder Up item is not a valid ShellIFolder");
				return ShellIFolder.FromRelativeIDL(sfParent, IDL);
			}
			catch
			{
				throw new Exception("This ExplorerItem cannot be converted to ShellIFolder");
			}
		
		}

		internal string GetSizeString()
		{
			if( !IsFile() )
				return "";
			return ((FileInfo)this.FileSystemInfo).Length.ToString();
		}

		internal string GetAttrString()
		{
			if( !IsFileSystemItem() || IsDriveRoot() )
				return "";
			// Produces four characters in the order R, A, H, S, with '-' for each bit not set;
			// read-only plus archive gives "RA--".
			System.IO.FileAttributes attrs = this.FileSystemInfo.Attributes;
			string retValue = "";
			if( attrs.Equals( attrs | System.IO.FileAttributes.ReadOnly ) )
				retValue += "R"; 
			else
				retValue += "-";
			if( attrs.Equals( attrs | System.IO.FileAttributes.Archive ) )
				retValue += "A"; 
			else
				retValue += "-";
			if( attrs.Equals( attrs | System.IO.FileAttributes.Hidden ) )
				retValue += "H"; 
			else
				retValue += "-";
			if( attrs.Equals( attrs | System.IO.FileAttributes.System ) )
				retValue += "S"; 
			else
				retValue += "-";
			return retValue;
		}

		internal string GetDateString(string format)
		{
			if( !IsFileSystemItem() || IsDriveRoot() )
				return "";
			string retValue;
			try
			{
				// If reading or formatting the time fails, the result is an empty string.
				retValue = this.FileSystemInfo.LastWriteTime.ToString(format);
			}
			catch
			{
				retValue = "";
			}
			return retValue;
		}

		internal Icon GetIcon()
		{
			return this.absIDL.GetIcon(ShellFileInfoFlags.SHGFI_SMALLICON);
		}

		internal int GetSystemIconIndex()
		{
			// The folder-up entry always uses index 1.
			if( pDirUp )
				return 1;
			bool AddHash = false;
			string ext = "";
			// The lowercase key makes .TXT and .txt share one entry. The extensions .exe, .lnk and
			// .ico are looked up for each file and never stored.
			if( pEnableExtHash && !IsDriveRoot() && IsFile() )
			{
				ext = System.IO.Path.GetExtension(absIDL.GetPath()).ToLower();
				if ( (ext != ".exe") && (ext != ".lnk") && (ext != ".ico"))
				{
					if(ExtHash.Contains(ext))
						return (int)ExtHash[ext];
					AddHash = true;
				}
			}
			ShellFileInfoFlags flags = ShellFileInfoFlags.SHGFI_LARGEICON;
			int retValue = this.absIDL.GetIconIndex( flags );
			if ( AddHash)
				ExtHash.Add(ext, retValue);
			return retValue;
		}


		internal ListViewItem ToListViewItem()
		{
			ListViewItem retValue =  new ListViewItem( this.GetDisplayName(), this.GetSystemIconIndex() );
			retValue.Tag = this;
			pLVI = retValue;
			return retValue;
		}

		internal ListViewItem ToListViewItem( Columns cols, string DateFormatString)
		{
			// Hidden columns are skipped, so the sub-items line up with the headers currently
			// shown.
			ArrayList names = new ArrayList(5);
			names.Add( this.GetDisplayName() );
			if( cols.SizeColumn.Visible )
				names.Add( this.GetSizeString() );
			if( cols.FileTypeColumn.Visible )
				names.Add( this.GetFileType() );
			if( cols.ModifiedDateColumn.Visible )
				names.Add( this.GetDateString(DateFormatString) );
			if( cols.AttributsColumn.Visible )
				names.Add( this.GetAttrString() );

			ListViewItem retValue = new ListViewItem( (string[])names.ToArray(typeof( string ) ), this.GetSystemIconIndex() );
			retValue.Tag = this;
			this.pLVI = retValue;
			return retValue;
		}

		internal ListViewItem ToListViewItem( int FolderUpIconIndex)
		{
			ListViewItem retValue =  new ListViewItem( FolderUpText, FolderUpIconIndex );
			retValue.Tag = this;
			pLVI = retValue;
			return retValue;
		}

		internal ShellIFolder GetParentShellFolder()
		{
			// The desktop item returns a desktop folder. A folder-up entry uses its parent's
			// parent, and throws when the parent is not relative.
			if( IsDesktopFolder() )
				return this.DesktopFolder;
			if ( !this.pDirUp )
				return this.sfParent;
			if (sfParent.IsRelative())
				return sfParent.GetParentShellFolder();
			throw new Exception( "Cannot get parent ShellFolder for an absolute IDL" );
		}

		internal bool IsRelative( )
		{
			return !this.IsDesktopFolder() && !this.sfParent.IsDesktopFolder();
		}

		internal long GetSize()
		{
			// Folders and non-file-system items report size 0, so they compare as equal by size.
			if( !IsFileSystemItem() || IsFolder(false) )
				return 0;
			return ((FileInfo)FileSystemInfo).Length;
		}

		internal DateTime GetDate()
		{
			// Non-file-system items and read failures give DateTime.MinValue, which places them
			// first in an ascending date sort.
			if( !IsFileSystemItem() )
				return DateTime.MinValue;
			try
			{
				return FileSystemInfo.LastWriteTime;
			}
			catch
			{
				return DateTime.MinValue;
			}
		}


		public bool IsDesktopFolder()
		{
			return sfParent == null;
		}

		public ListViewItem ListViewItem
		{
			get{ return pLVI; }
		}


		internal bool Rename(string NewName)
		{
			// SetNameOf returns the new list, or null when renaming fails; on success, setting
			// MyIDL also updates the absolute list.
			ShellIDList retValue = this.sfParent.SetNameOf(this.MyIDL, NewName);
			if ( retValue != null )
				this.MyIDL = retValue;
			return retValue != null;
		}

		internal static ExplorerItem FromListViewItem(ListViewItem lvi)
		{
			// The Tag must hold an ExplorerItem, as every ToListViewItem overload sets it.
			return (ExplorerItem)lvi.Tag;
		}
	}

	public class ExplorerItems : IEnumerable
	{
		FileExplorer Explorer;
		/// <summary>
		/// When true, indexing, Count and FindByName read only the selected rows.
		/// </summary>
		bool Selected;

		internal ExplorerItems(FileExplorer Explorer_, bool Selected_)
		{
			this.Explorer = Explorer_;
			this.Selected = Selected_;

		}

		public ExplorerItem this[int index]
		{
			get
			{
				if( this.Selected)
					return (ExplorerItem) this.Explorer.ListViewSelectedItems[index].Tag;
				return (ExplorerItem) this.Explorer.ListViewItems[index].Tag; 
			}
		}

		public int Count
		{
			get
			{
				if( this.Selected )
					return this.Explorer.ListViewSelectedItems.Count;
				return this.Explorer.ListViewItems.Count;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new ExplorerItemsEnumerator(this);
		}

		public void ClearSelected()
		{
			this.Explorer.ListViewSelectedItems.Clear();
		}

		public void SelectAll()
		{
			// Does nothing on the selected-items view.
			if( Selected )
				return;
			foreach( ListViewItem item in this.Explorer.ListViewItems)
				item.Selected = true;
		}

		public ExplorerItem FindByName(string name)
		{
			// Compares against each row's shown text exactly, with case counted; the first match
			// wins, and null is returned when nothing matches.
			if( !Selected )
			{
				foreach( ListViewItem item in this.Explorer.ListViewItems )
					if( item.Text == name )
						return (ExplorerItem)item.Tag;
			}
			else
			{
				foreach( ListViewItem item in this.Explorer.ListViewSelectedItems )
					if( item.Text == name )
						return (ExplorerItem)item.Tag;
			}
			return null;
		}
	}

	public class ExplorerItemsEnumerator : IEnumerator
	{
		private int nIndex;
		private ExplorerItems ExplorerItems;

		public ExplorerItemsEnumerator( ExplorerItems items )
		{
			ExplorerItems = items;
			this.nIndex = -1;
		}
		public void Reset()
		{
			nIndex = -1;
		}
		public bool MoveNext()
		{
			nIndex++;
			// Count is read on every step, so rows added or removed during enumeration change what
			// is visited.
			return(nIndex < this.ExplorerItems.Count );
		}

		public ExplorerItem Current 
		{
			get { return this.ExplorerItems[nIndex]; }
		}
		object IEnumerator.Current 
		{
			get{ return this.Current; }
		}
	}
}
