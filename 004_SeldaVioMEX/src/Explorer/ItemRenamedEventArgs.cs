/*
 * Carries the renamed item with its name before and after the rename; the internal constructor
 * sets all three and handlers can only read them.
 */
using System;

namespace SeldaVio.MEX.Explorer
{
	public class ItemRenamedEventArgs: EventArgs
	{
		private ExplorerItem mExplorerItem;
		private string mOldName, mNewName;

		internal ItemRenamedEventArgs(ExplorerItem ei, string OldName, string NewName)
		{
			mExplorerItem = ei;
			mOldName = OldName;
			mNewName = NewName;
		}

		public ExplorerItem ExplorerItem
		{
			get { return mExplorerItem; }
		}
		
		public string OriginalName
		{
			get { return mOldName; }
		}

		public string NewName
		{
			get { return mNewName; }
		}
	}
}
