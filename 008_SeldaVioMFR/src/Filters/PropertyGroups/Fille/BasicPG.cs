/*
 * Exposes a rename item's path parts as properties, keeping the original FileName (mOrg) beside a
 * working copy (mCur) that property handlers edit. onInit loads mOrg from the item's path and
 * resets mCur through OnPreviewStarted. GetInitialValue reads mOrg, while GetValue and SetValue
 * work on mCur. OnPreviewEnd checks mCur, and Apply renames or moves the item on disk, then
 * reloads the new path through onInit so both copies agree again. GenerateBatchApplyCommand turns
 * the same difference into cmd commands instead of touching the disk.
 */
using System;
using System.IO;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	public class BasicPG : PropertyGroup
	{
		/// <summary>
		/// Characters rejected in the target full name; the separators are included so a new name
		/// cannot smuggle in a folder part.
		/// </summary>
		private static char[] IllegalFileNameChars = new char[] {'*', '\\', '/', ':', '?', '<', '>', '|'};
		/// <summary>
		/// Holds Original values
		/// </summary>
		private FileName mOrg;
		/// <summary>
		/// Holds values set by prop handler
		/// </summary>
		private FileName mCur;
		/// <summary>
		/// Reuses the existing FileName objects instead of allocating new ones; the closing
		/// OnPreviewStarted call makes mCur a fresh copy of the reloaded original.
		/// </summary>
		protected override void onInit()
		{
			string fullPath = mRenameItem.FullPath;
			if (mOrg == null)
				mOrg = new FileName(fullPath);
			else
				mOrg.FullPath = fullPath;
			OnPreviewStarted();
		}
		/// <summary>
		/// Discards edits by copying mOrg into mCur, so it needs onInit to have set mOrg first.
		/// </summary>
		public override void OnPreviewStarted()
		{
			if (mCur == null)
				mCur = mOrg.Clone();
			else
				mOrg.CopyTo(mCur);
		}
		public override object GetInitialValue(string pPropertyKey)
		{
			return GetValue(pPropertyKey, mOrg);
		}
		public override object GetValue(string PropertyKey)
		{
			return GetValue(PropertyKey, mCur);
		}
		/// <summary>
		/// ItemType comes from the rename item rather than fn, so original and current always agree
		/// on it; an unknown key throws NotSupportedException.
		/// </summary>
		private object GetValue(string PropertyKey, FileName fn)
		{
			if (PropertyKey == "ItemType")	return mRenameItem.IsFolder ? "Folder" : "File";

			if (PropertyKey == "Name")		return fn.Name;
			if (PropertyKey == "Extension")	return fn.Extension;
			if (PropertyKey == "FullName")	return fn.FullName;
			if (PropertyKey == "Folder")	return fn.Folder;
			if (PropertyKey == "FullPath")	return fn.FullPath;
			// Example: "IMG_0042.jpg" gives 42.
			if (PropertyKey == "FileNameNumeric")	return fn.FullNameNumericValue;
			if (PropertyKey == "FileNameLength")
				return fn.FullName.Length;
			if (PropertyKey == "FullPathLength")
				return fn.FullPath.Length;

			throw new NotSupportedException();
		}
		/// <summary>
		/// Only string values are accepted; keys not listed here (ItemType, FileNameNumeric, the
		/// lengths) are ignored without error.
		/// </summary>
		public override void SetValue(string PropertyKey, object Value)
		{
			if (Value == null)
				throw new ArgumentNullException("Value");
			if (! (Value is string))
				throw new ArgumentException("Value");

			string val = (string) Value;

			if (PropertyKey == "Name")
			{
				mCur.Name = val;
			}
			else if (PropertyKey == "Extension")
			{
				mCur.Extension = val;
			}
			else if (PropertyKey == "Folder")
			{
				mCur.Folder = val;
			}
			else if (PropertyKey == "FullName")
			{
				mCur.FullName = val;
			}
			else if (PropertyKey == "FullPath")
			{
				mCur.FullPath = val;
			}
		}
		private static bool IsPathValid(string path)
		{
			char[] invChar = Path.InvalidPathChars;
			return path.IndexOfAny(invChar) < 0;
		}
		private void EnsurePathExist(string FolderPath)
		{
			if (Directory.Exists(FolderPath))
				return;
			try
			{
				Directory.CreateDirectory(FolderPath);
			}
			catch (Exception excp)
			{
				throw new Exception("Failed to create parent folder: " + FolderPath, excp);
			}
		}
		/// <summary>
		/// Returns null if everything is OK. Otherwise returns error message.
		/// </summary>
		/// <returns></returns>
		private string VerifyCurrentValues()
		{
			// An unchanged item passes without any checks, even if its original path would fail
			// them.
			if (! IsChanged())
				return null;

			if (mCur.FullPath == string.Empty)
				return "Target path is empty";
			if (mCur.Folder == string.Empty)
				return "Target parent folder is empty";
			if (mCur.FullName == string.Empty)
				return "Target name is empty";
			if (mCur.FullPath.Length > 260)
				return "Full path cannot be longer than 260 characters";
			if (! IsPathValid(mCur.FullPath))
				return "Target path contains illegal characters: '" + mCur.FullPath + "'";
			if (mCur.FullName.IndexOfAny(IllegalFileNameChars) >= 0)
				return "Target name contains illegal characters: '" + mCur.FullName + "'";
			// A relative folder is accepted only while it is still the original folder.
			if (mCur.Folder != mOrg.Folder && ! Path.IsPathRooted(mCur.Folder))
				return "Target path must be absolute: '" + mCur.Folder + "'";
			return null;
		}
		public override FilterError OnPreviewEnd()
		{
			string msg = VerifyCurrentValues();
			if (msg != null)
				return new FilterError(msg);
			return FilterError.None;
		}
		/// <summary>
		/// Make changes permanent
		/// </summary>
		public override void Apply()
		{
			// Nothing touches the disk when the full path is unchanged.
			if (! IsChanged())
				return;
			try
			{
				// The target parent is created first, because a move into a missing directory
				// fails.
				if (mCur.Folder != mOrg.Folder)
				{
					// Folder entry has changed
					EnsurePathExist(mCur.Folder);
				}
				FileInfo fsi;
				// Folders are moved through a FileInfo built from the original path; files use the
				// item's own FileInfo.
				if (mRenameItem.IsFolder)
					fsi = new FileInfo(mOrg.FullPath);
				else
					fsi = mRenameItem.FileInfo;   
			
				try
				{
					fsi.MoveTo(mCur.FullPath);
				}
				catch (FileNotFoundException) when (mRenameItem.IsFolder)
				{
					// Windows moves a folder through FileInfo (a change of case only as well);
					// Mono's FileInfo finds files only, so the folder is moved as a folder there.
					Directory.Move(mOrg.FullPath, mCur.FullPath);
					// Rebuilt at the new path so the next line reads the destination, as it would
					// after a successful MoveTo.
					fsi = new FileInfo(mCur.FullPath);
				}
				// After MoveTo, fsi.FullName is the destination path.
				mRenameItem.FullPath = fsi.FullName;
				if (mRenameItem.IsFolder)
					mRenameItem.ReReadFileSystemInfo();

				// Reloads mOrg from the new path and resets mCur, so IsChanged turns false.
				onInit();
			}
			catch (Exception excp)
			{
				// Every failure is wrapped with the target; "rename" or "move" is chosen by
				// comparing the folders.
				throw new Exception(string.Format("Cannot {0} {1} to '{2}': \n{3}",
					mCur.Folder == mOrg.Folder ? "rename" : "move",
					mRenameItem.IsFolder ? "folder" : "file",
					mCur.FullPath, excp.Message), excp);
			}
		}
		/// <summary>
		/// True if any of properties should be changed
		/// </summary>
		/// <returns></returns>
		public bool IsChanged()
		{
			// An ordinal string comparison, so a change of case alone counts as a change.
			return mCur.FullPath != mOrg.FullPath;
		}
		/// <summary>
		/// Return null if we should skip
		/// </summary>
		/// <returns></returns>
		public override string GenerateBatchApplyCommand()
		{
			// Empty targets yield no command (null) instead of an error message.
			if (! IsChanged())
				return null;
			if (mCur.FullPath == string.Empty)
				return null;
			if (mCur.Folder == string.Empty)
				return null;
			if (mCur.FullName == string.Empty)
				return null;

			// Make sure the target directory exists, and create it if it doesn't
			// then move the file

			if (mCur.Folder != mOrg.Folder)
				return string.Format("if not exist \"{0}\" mkdir \"{0}\"\n", mCur.Folder) +
				       string.Format("move \"{0}\" \"{1}\"\n", mOrg.FullPath, mCur.FullPath);


			// ren takes only the new name, so the same-folder case passes FullName; e.g.
			// C:\a\x.txt to C:\a\y.txt gives ren "C:\a\x.txt" "y.txt".
			return string.Format("ren \"{0}\" \"{1}\"\n", mOrg.FullPath, mCur.FullName);
		}
	}
}
