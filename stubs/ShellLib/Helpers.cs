// Stand-in for ShellLib's Helpers, its wrappers of user32 (InsertMenu, SetMenuItemBitmaps),
// shell32 (DragQueryFile) and ole32 (ReleaseStgMedium); ShellLib is not part of this source and
// Mono has no shell32. They work on the managed HMenu and DropList with Windows' results.
using System;
using System.Text;

namespace ShellLib
{
	public static class Helpers
	{
		/// <summary>
		/// Inserts by position (the only way the code calls it); a position past the end appends.
		/// </summary>
		public static bool InsertMenu(HMenu hMenu, int uPosition, MFMENU uFlags, IntPtr uIDNewItem, string lpNewItem)
		{
			HMenuItem item = new HMenuItem();
			item.Id = uIDNewItem;
			item.Text = lpNewItem;
			if (uPosition < 0 || uPosition > hMenu.Items.Count)
				hMenu.Items.Add(item);
			else
				hMenu.Items.Insert(uPosition, item);
			return true;
		}

		public static bool SetMenuItemBitmaps(HMenu hMenu, int uPosition, MFMENU uFlags, IntPtr hBitmapUnchecked, IntPtr hBitmapChecked)
		{
			if (uPosition < 0 || uPosition >= hMenu.Items.Count)
				return false;
			hMenu.Items[uPosition].UncheckedBitmap = hBitmapUnchecked;
			hMenu.Items[uPosition].CheckedBitmap = hBitmapChecked;
			return true;
		}

		/// <summary>
		/// Copies the name at iFile, at most cch - 1 characters, and returns their count; 0 past the
		/// last name.
		/// </summary>
		public static uint DragQueryFile(uint hDrop, uint iFile, StringBuilder lpszFile, int cch)
		{
			string[] files = DropList.Get(hDrop);
			if (iFile >= files.Length)
				return 0;
			string name = files[iFile];
			if (name.Length > cch - 1)
				name = name.Substring(0, cch - 1);
			lpszFile.Length = 0;
			lpszFile.Append(name);
			return (uint)name.Length;
		}

		public static void ReleaseStgMedium(ref STGMEDIUM medium)
		{
			if (medium.tymed == TYMED.TYMED_HGLOBAL)
				DropList.Free(medium.hGlobal);
		}
	}
}
