/*
 * ExplorerSync ties one FileExplorer to one DriveExplorer, so a folder change in either one sets
 * the other's CurFolder. Sync removes any link either side already holds and then makes a new one;
 * when only one explorer is given, it just unlinks. The constructor registers itself on both
 * explorers, copies the drive explorer's folder into the file explorer if it is loaded, and
 * subscribes to both FolderChanged events. Folders are copied only while both explorers report
 * Loaded.
 */
using System;
using System.Windows.Forms;

namespace SeldaVio.MEX.Explorer
{
	class ExplorerSync
	{
		FileExplorer pFileExplorer;
		DriveExplorer pDriveExplorer;
		bool Synced;

		public static void Sync(FileExplorer fe, DriveExplorer de)
		{
			if( fe == null && de == null)
				return;
			// Uses the file explorer's link, or the drive explorer's link when no file explorer is
			// given.
			ExplorerSync sync  = fe == null ? de.ExplorerSync : fe.ExplorerSync;
			if( sync != null )
			{
				if( sync.FileExplorer == fe && sync.DriveExplorer == de )
					return;
				sync.UnSync();
			}
			// The drive explorer may hold a different link from the one just removed.
			if( de != null && de.ExplorerSync != null )
				de.ExplorerSync.UnSync();
			// With either argument null, the call only unlinks.
			if( fe != null && de != null )
				new ExplorerSync(fe, de);
		}

		public void SyncByDriveEx()
		{
			if( pFileExplorer.Loaded && pDriveExplorer.Loaded )
				pFileExplorer.CurFolder = this.pDriveExplorer.CurFolder;
		}

		public void SyncByFileEx()
		{
			if( pFileExplorer.Loaded && pDriveExplorer.Loaded )
				pDriveExplorer.CurFolder = pFileExplorer.CurFolder;
		}

		private ExplorerSync(FileExplorer fe, DriveExplorer de)
		{
			pFileExplorer = fe;
			pDriveExplorer = de;
			de.ExplorerSync = this;
			fe.ExplorerSync = this;
			// On first linking, the drive explorer's folder wins.
			if( fe.Loaded )
				this.SyncByDriveEx();
			// UnSync clears this flag, which turns both handlers into no-ops; the handlers stay
			// subscribed.
			Synced = true;
			fe.FolderChanged += new EventHandler(FileExplorer_FolderChanged);
			de.FolderChanged += new EventHandler(DriveExplorer_FolderChanged);
		}

		public void FileExplorer_FolderChanged(object sender, EventArgs e)
		{
			if( Synced )
				this.SyncByFileEx();
		}
		public void DriveExplorer_FolderChanged(object sender, EventArgs e)
		{
			if( Synced )
				this.SyncByDriveEx();
		}

		public FileExplorer FileExplorer
		{
			get{ return pFileExplorer; }
		}
		public DriveExplorer DriveExplorer
		{
			get{ return pDriveExplorer; }
		}
		void UnSync()
		{
			this.pFileExplorer.ExplorerSync = null;
			this.pDriveExplorer.ExplorerSync = null;
			this.Synced = false;
		}
	}
}
