/*
 * ExplorerSorter compares two ListView rows through their tagged ExplorerItems. It first compares
 * a type rank, then uses the explorer's current sort column, with the direction taken from that
 * column's SortOrder.
 */
using System;
using System.Windows.Forms;
using System.Collections;
namespace SeldaVio.MEX.Explorer
{
	class ExplorerSorter : IComparer
	{
		FileExplorer pExplorer;

		public ExplorerSorter(FileExplorer Explorer)
		{
			this.pExplorer = Explorer;
		}

		public int GetItemTypeValue( ExplorerItem i )
		{
			if( i == null ) 
				return 0;
			// Ranks run lowest first: folder-up 10, drive root 15, system folder 20, other folder
			// 30, everything else 40. With ShowFoldersFirst off, folders also get 40 and mix with
			// files.
			if( i.IsFolderUp() )
				return 10;
			if( i.IsDriveRoot() )
				return 15;
			if( !this.pExplorer.ShowFoldersFirst )
				return 40;
			if( i.IsFolder(false) )
			{
				if( i.IsSystemFolder() )
					return 20;
				return 30;
			}
			return 40;
		}
		public int Compare( object x, object y)
		{
			ListViewItem lvix = (ListViewItem) x;
			ListViewItem lviy = (ListViewItem) y;
			ExplorerItem itemx = (ExplorerItem)lvix.Tag;
			ExplorerItem itemy = (ExplorerItem)lviy.Tag;	
				
			int compare = GetItemTypeValue(itemx).CompareTo( GetItemTypeValue(itemy) ) ;
			if( compare != 0 )
				return compare;
				

			if( pExplorer.SortBy == null )
				return 0;
			// Multiplying by -1 reverses every comparison below for a descending sort.
			int mod = pExplorer.SortBy.SortOrder == SortOrder.Ascending ? 1 : -1;

			if( pExplorer.SortBy == pExplorer.Columns.NameColumn && itemx.IsDriveRoot() && itemy.IsDriveRoot() )
			{
				// Two drive roots compare by their first character, so C:\ sorts before D:\ when
				// ascending.
				return itemx.GetFullPath()[0].CompareTo(itemy.GetFullPath()[0]) * mod;
			}


			if( pExplorer.SortBy == pExplorer.Columns.NameColumn || 
				pExplorer.SortBy == pExplorer.Columns.FileTypeColumn || 
				pExplorer.SortBy == pExplorer.Columns.AttributsColumn )
			{
				// Compares the string forms of the sub-items at the header's live index, using
				// culture-sensitive string comparison.
				return lvix.SubItems[pExplorer.SortBy.Index].ToString().CompareTo(
					lviy.SubItems[pExplorer.SortBy.Index].ToString() ) * mod;
			}
			if( pExplorer.SortBy == pExplorer.Columns.SizeColumn )
			{
				return itemx.GetSize().CompareTo( itemy.GetSize() ) * mod;
			}
			if( pExplorer.SortBy == pExplorer.Columns.ModifiedDateColumn )
			{
				return itemx.GetDate().CompareTo( itemy.GetDate() ) * mod;
			}
			// Any other sort column leaves rows of the same rank unordered.
			return 0;
		}	
	}
}
