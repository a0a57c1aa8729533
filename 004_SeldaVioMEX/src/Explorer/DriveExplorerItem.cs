/*
 * Holds one row of the drive list: the shell folder with its short and full names and system icon
 * index, read once at construction. A null folder gives a design-mode placeholder with icon index
 * -1. The shorter constructors default index to 0 and permanent to true.
 */
using System;

namespace SeldaVio.MEX.Explorer
{
	class DriveExplorerItem
	{
		public ShellIFolder Folder;
		public string AddressBarName;
		public string DisplayName;
		public int IconIndex;
		public int Indent;
		public int Index;
		public bool Permanent;

		public DriveExplorerItem(ShellIFolder folder, int indent, int index, bool permanent)
		{
			if (folder != null)
			{
				AddressBarName = folder.GetShortAddressBarName();
				DisplayName = folder.GetFullAddressBarName();
				IconIndex = folder.GetSystemIconIndex();
			}
			else
			{
				AddressBarName = "(Design Mode)";
				DisplayName = AddressBarName;
				IconIndex = -1;
			}

			Folder = folder;
			Index = index;
			Indent = indent;
			Permanent = permanent;
		}

		public DriveExplorerItem(ShellIFolder folder, int indent, int index) : this(folder, indent, index, true)
		{
		}

		public DriveExplorerItem(ShellIFolder folder, int indent) : this(folder, indent, 0)
		{
		}
	}
}
