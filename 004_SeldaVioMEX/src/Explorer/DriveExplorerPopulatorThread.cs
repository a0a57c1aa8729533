/*
 * Builds the drive list rows by a depth-first walk from the first expanded folder. Each folder
 * becomes a row, and only folders in ExpandedFolders have their child folders visited, each level
 * indented IndentSize more. ThreadStartPoint records Running, then Done, or Failed with the caught
 * exception.
 */
using System;
using System.Collections;

namespace SeldaVio.MEX.Explorer
{
	class DriveExplorerPopulatorThread
{
	public DriveExplorer DriveExplorer;
	public ShellIFolder[] ExpandedFolders;
	public int IndentSize;
	public ArrayList Items;

	public PopulatorThreadStatus Status = PopulatorThreadStatus.NotStarted;
	public Exception LastError = null;

	bool IsExpanded(ShellIFolder folder)
	{
		foreach (ShellIFolder tmp_folder in ExpandedFolders)
		{
			if (ShellIDList.CompareIDLs(tmp_folder.MyAbsIDL, folder.MyAbsIDL))
			{
				return true;
			}
		}
		return false;
	}

	void AddSubFolders(ExplorerItem item, int offset)
	{
		ShellIFolder folder = item.ToShellIFolder();
		// Index is Items.Count before the add, so it equals the row's position in the finished
		// list.
		Items.Add(new DriveExplorerItem(folder, offset, Items.Count));
		if (IsExpanded(folder))
		{
			foreach (ExplorerItem tmp in folder.Children(ShellItemFilter.Folders))
			{
				AddSubFolders(tmp, offset + IndentSize);
			}
		}
	}

	public void Populate()
	{
		Items = new ArrayList();
		AddSubFolders(ExpandedFolders[0], 0);
	}
	public void ThreadStartPoint()
	{
		Status = PopulatorThreadStatus.Running;

		try
		{
			Populate();
			Status = PopulatorThreadStatus.Done;
		}
		catch (Exception e)
		{
			LastError = e;
			Status = PopulatorThreadStatus.Failed;
		}
	}
}
}
