/*
 * ExplorerFilter holds the explorer's listing options. They switch folders, non-folders, hidden
 * items and the folder-up entry on or off, hold separate wildcard masks for folders and for other
 * items, and can limit the list to file-system items. Each setter ignores an unchanged value and
 * otherwise calls Populate on the owning explorer, so the list is rebuilt right away.
 * GetShellItemFilter turns three of the flags into enumeration flags, and ExplorerItemPassedFilter
 * then tests each item against the file-system switch, the drive-root rule and the matching mask.
 * Clone copies every value and shares the explorer.
 */
using System.ComponentModel;
using SeldaVio.MEX.Utils.Win32;


namespace SeldaVio.MEX.Explorer
{
	[TypeConverter(typeof(ExpandableObjectConverter))] public class ExplorerFilter
	{
		/// <summary>
		/// Every effective setter change calls Populate through this reference, so it must be set
		/// before any property is changed.
		/// </summary>
		internal FileExplorer Explorer;
		bool pShowFolders;
		bool pShowNonFolders;
		bool pShowHiddenItems;
		bool pShowFolderUp;
		string pFolderMaskFilter;
		string pNonFolderMaskFilter;
		bool pShowFSItems;

		internal ExplorerFilter Clone()
		{
			ExplorerFilter ef = new ExplorerFilter(this.Explorer);
			ef.pShowFolders = this.pShowFolders;
			ef.pShowNonFolders = this.pShowNonFolders;
			ef.pShowHiddenItems = this.pShowHiddenItems;
			ef.pShowFolderUp = this.pShowFolderUp;
			ef.pFolderMaskFilter = this.pFolderMaskFilter;
			ef.pNonFolderMaskFilter = this.pNonFolderMaskFilter;
			ef.pShowFSItems = this.pShowFSItems;
			return ef;
		}

		internal ExplorerFilter( FileExplorer Explorer_)
		{
			this.Explorer = Explorer_;
			this.pShowFolders = true;
			this.pShowNonFolders = true;
			this.pShowHiddenItems = false;
			this.pShowFolderUp = true;
			// Both masks start as "*.*", so no item is dropped by name until a mask is set.
			this.pFolderMaskFilter = "*.*";
			this.pNonFolderMaskFilter = "*.*";
			this.pShowFSItems = false;
		}

		public string FolderMaskFilter
		{
			get{ return this.pFolderMaskFilter; }
			set
			{
				if( this.pFolderMaskFilter == value )
					return;
				this.pFolderMaskFilter = value;
				this.Explorer.Populate();
			}
		}

		public string NonFolderMaskFilter
		{
			get{ return this.pNonFolderMaskFilter; }
			set
			{
				if( this.pNonFolderMaskFilter == value )
					return;
				this.pNonFolderMaskFilter = value;
				this.Explorer.Populate();
			}
		}

		public bool ShowFileSystemFilesOnly
		{
			get{ return this.pShowFSItems; }
			set
			{
				if( this.pShowFSItems == value )
					return;
				this.pShowFSItems = value;
				this.Explorer.Populate();
			}
		}

		
		public bool ShowHiddenItems
		{
			get{ return this.pShowHiddenItems; }
			set
			{
				if( this.pShowHiddenItems == value )
					return;
				this.pShowHiddenItems = value;
				this.Explorer.Populate();
			}
		}

		public bool ShowNonFolders
		{
			get{ return this.pShowNonFolders; }
			set
			{
				if( this.pShowNonFolders == value)
					return;
				this.pShowNonFolders = value;
				this.Explorer.Populate();
			}
		}

		public bool ShowFolders
		{
			get{ return this.pShowFolders; }
			set
			{
				if( this.pShowFolders == value )
					return;
				this.pShowFolders = value;
				this.Explorer.Populate();
			}
		}

		public bool ShowFolderUp
		{
			get{ return this.pShowFolderUp; }
			set
			{
				if( this.pShowFolderUp == value )
					return;
				this.pShowFolderUp = value;
				this.Explorer.Populate();
			}
		}

		internal ShellItemFilter GetShellItemFilter()
		{
			// Starts with no flags set, so with all three switches off the result is zero.
			ShellItemFilter retValue = (ShellItemFilter)0;
			// ShowFolderUp, the masks and ShowFileSystemFilesOnly add nothing here; the latter two
			// are checked per item in ExplorerItemPassedFilter.
			if( this.ShowFolders )
				retValue |= ShellItemFilter.Folders;
			if( this.ShowNonFolders )
				retValue |= ShellItemFilter.NonFolders;
			if (this.ShowHiddenItems)
				retValue |= ShellItemFilter.Hidden;
			return retValue;
		}

		internal bool ExplorerItemPassedFilter(ExplorerItem ei)
		{
			// With the file-system-only switch on, an item stays only if it is a file-system
			// ancestor or a file.
			if( this.ShowFileSystemFilesOnly && !ei.IsFileSystemAncestor() && !ei.IsFile() )
				return false;
			// Drive roots count as folders here, so hiding folders hides them too.
			if ( !this.ShowFolders && ei.IsDriveRoot() )
				return false;
			// For a drive root this is its full path, such as C:\, because GetFileSystemName
			// returns the path as is for drive roots.
			string itemName = ei.GetFileSystemName();
			// IsFolder(false) treats items that are both folders and existing files as
			// non-folders, so the non-folder mask applies to them.
			string mask = ei.IsFolder(false) ? this.FolderMaskFilter : this.NonFolderMaskFilter;
			// PathMatchSpec does a wildcard match of the name against the mask.
			return WindowsAPI.PathMatchSpec(itemName, mask);
		}


	}
}
