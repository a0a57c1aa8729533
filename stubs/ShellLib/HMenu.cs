// Stand-in for ShellLib's HMenu, the handle of the popup menu that Explorer hands to
// IContextMenu.QueryContextMenu; ShellLib is not part of this source. Here it is the menu itself,
// holding its items in managed memory: Helpers.InsertMenu and SetMenuItemBitmaps fill it and the
// host reads Items.
using System;
using System.Collections.Generic;

namespace ShellLib
{
	public class HMenu
	{
		public readonly List<HMenuItem> Items = new List<HMenuItem>();
	}

	public class HMenuItem
	{
		public IntPtr Id;
		public string Text;
		public IntPtr UncheckedBitmap;
		public IntPtr CheckedBitmap;
	}
}
