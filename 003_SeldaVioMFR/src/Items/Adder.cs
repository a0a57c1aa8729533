using System;
using System.Collections;
using System.IO;

namespace SeldaVio.MFR.Items
{
	/// <summary>
	/// What adding a folder adds: the folder itself, what it holds, or what it holds at any depth.
	/// </summary>
	public enum FolderAddStyle
	{
		FoldersOnly,
		FilesIncluded,
		RecurseSubFolders
	}

	/// <summary>
	/// Raised for each folder read; true stops the adding.
	/// </summary>
	public delegate bool AdderProgressCallback(Adder sender);

	/// <summary>
	/// Turns paths into rename items in its RenameItemList.
	/// </summary>
	public class Adder
	{
		public bool IncFiles = true;
		public bool IncFolders = false;
		public bool IncHidden = false;
		public FolderAddStyle FolderAddStyle = FolderAddStyle.FilesIncluded;
		public event AdderProgressCallback AdderProgress;

		private string mMask;
		private RenameItemList mRenameItemList;
		private bool mStopped;

		/// <summary>
		/// Mask picks the names taken from a folder; a null List gives the adder a list of its own.
		/// </summary>
		public Adder(string Mask, RenameItemList List)
		{
			mMask = Mask;
			mRenameItemList = List;
			if (mRenameItemList == null)
				mRenameItemList = new RenameItemList();
		}

		public RenameItemList RenameItemList
		{
			get { return mRenameItemList; }
		}

		/// <summary>
		/// Adds a file, a folder (by FolderAddStyle), or the entries matching a mask such as
		/// C:\Photos\*.jpg, through the subfolders too with RecurseSubFolders. A path without
		/// wildcards that doesn't exist throws, as does a mask in a missing folder.
		/// </summary>
		public void AddPath(string PathName)
		{
			mStopped = false;
			if (Directory.Exists(PathName))
			{
				if (FolderAddStyle == FolderAddStyle.FoldersOnly)
				{
					if (IncFolders)
						Add(PathName);
				}
				else
					AddFolder(PathName, mMask, FolderAddStyle == FolderAddStyle.RecurseSubFolders);
			}
			else if (File.Exists(PathName))
			{
				if (IncFiles)
					Add(PathName);
			}
			else
			{
				string pattern = Path.GetFileName(PathName);
				if (pattern.IndexOfAny(new char[] {'*', '?'}) < 0)
					throw new FileNotFoundException("File or folder not found: " + PathName);

				AddFolder(Path.GetDirectoryName(PathName), pattern, FolderAddStyle == FolderAddStyle.RecurseSubFolders);
			}
		}

		/// <summary>
		/// Adds the folder's files, then each subfolder after what it holds, so that applying in
		/// list order renames a folder's contents before the folder. Names are taken in
		/// alphabetical order; hidden entries only with IncHidden.
		/// </summary>
		private void AddFolder(string Folder, string Pattern, bool Recurse)
		{
			if (AdderProgress != null && AdderProgress(this))
				mStopped = true;
			if (mStopped)
				return;

			if (IncFiles)
				foreach (string f in Sorted(Directory.GetFiles(Folder, Pattern)))
					if (IncHidden || !IsHidden(f))
						Add(f);

			ArrayList matching = new ArrayList(Directory.GetDirectories(Folder, Pattern));
			foreach (string d in Sorted(Directory.GetDirectories(Folder)))
			{
				if (mStopped)
					return;
				if (!IncHidden && IsHidden(d))
					continue;
				if (Recurse)
					AddFolder(d, Pattern, true);
				if (IncFolders && matching.Contains(d))
					Add(d);
			}
		}

		private static string[] Sorted(string[] Paths)
		{
			Array.Sort(Paths, StringComparer.OrdinalIgnoreCase);
			return Paths;
		}

		private static bool IsHidden(string PathName)
		{
			return (File.GetAttributes(PathName) & FileAttributes.Hidden) != 0;
		}

		private void Add(string PathName)
		{
			((IList)mRenameItemList).Add(new RenameItem(PathName));
		}
	}
}
