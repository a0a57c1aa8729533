using System;
using System.Collections.Generic;

using SeldaVio.MFR.Filters;
using System.IO;
using System.Collections;
using SeldaVio.MFR.Props;
using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Items
{
	/// <summary>
	/// The value of one item property; GetValue takes a preview flag.
	/// </summary>
	public interface IPropStatus
	{
		object GetValue(bool Preview);
		void SetValue(object Value);
		bool IsError { get; }
		Exception Error { get; }
	}

	public interface IRenameItem
	{
		IPropStatus GetPropStatus(string PropertyGroupID, string PropertyID);
		string FullName { get; }
		string Folder { get; }
		string FullPath { get; set; }
		bool IsFolder { get; }
		bool Exists { get; }
		FileSystemInfo FileSystemInfo { get; }
		FileInfo FileInfo { get; }
		DirectoryInfo DirectoryInfo { get; }

		void ReReadFileSystemInfo();
	}

	public interface IRenameItemList : System.Collections.ICollection
	{
		IRenameItem GetItem(int index);
	}

	/// <summary>
	/// One file or folder of the rename list. Its property groups are made on first use and kept,
	/// so a later preview starts again from the same original values.
	/// </summary>
	public class RenameItem : IRenameItem
	{
		private string mFullPath;
		private bool mIsFolder;
		private FileSystemInfo mFileSystemInfo;
		private Hashtable mGroups = new Hashtable();

		/// <summary>
		/// The error of the last preview, or null; items with an error are not applied.
		/// </summary>
		public FilterError PreviewError;

		public RenameItem(string FullPath)
		{
			mFullPath = FullPath;
			mIsFolder = Directory.Exists(FullPath);
			ReReadFileSystemInfo();
		}

		/// <summary>
		/// The full path of an existing file or folder, each part spelt as the file system stores it.
		/// </summary>
		public static string GetFullFileName(string FileName)
		{
			string full = Path.GetFullPath(FileName);
			if (full.Length <= Path.GetPathRoot(full).Length)
				return full;

			full = full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string parent = GetFullFileName(Path.GetDirectoryName(full));
			string[] found = Directory.GetFileSystemEntries(parent, Path.GetFileName(full));
			if (found.Length == 1)
				return found[0];
			return Path.Combine(parent, Path.GetFileName(full));
		}

		public IPropStatus GetPropStatus(string PropertyGroupID, string PropertyID)
		{
			PropertyGroup pg = (PropertyGroup)mGroups[PropertyGroupID];
			if (pg == null)
			{
				PropGroupInfo info = PropGroupList.Instance.GetPropGroupInfo(PropertyGroupID);
				if (info == null)
					throw new ArgumentException("Unknown property group: " + PropertyGroupID);

				pg = info.CreatePropertyGroup();
				pg.Init(this);
				mGroups[PropertyGroupID] = pg;
			}
			return new PropStatus(pg, PropertyID);
		}

		/// <summary>
		/// The infos of the groups made so far, by OrderValue; a copy, so groups made meanwhile do
		/// not disturb the caller's loop.
		/// </summary>
		private ArrayList GetGroupInfos()
		{
			ArrayList infos = new ArrayList();
			foreach (string id in new ArrayList(mGroups.Keys))
				infos.Add(PropGroupList.Instance.GetPropGroupInfo(id));
			infos.Sort();
			return infos;
		}

		private bool IsGroupChanged(PropGroupInfo Info)
		{
			PropertyGroup pg = (PropertyGroup)mGroups[Info.ID];
			foreach (PropInfo pi in Info.PropInfos)
				if (pg.IsValueChanged(pi.Key))
					return true;
			return false;
		}

		internal void OnPreviewStarted()
		{
			foreach (PropGroupInfo info in GetGroupInfos())
				((PropertyGroup)mGroups[info.ID]).OnPreviewStarted();
		}

		/// <summary>
		/// Every group ends its preview; the first group error is returned.
		/// </summary>
		internal FilterError OnPreviewEnd()
		{
			FilterError res = FilterError.None;
			foreach (PropGroupInfo info in GetGroupInfos())
			{
				FilterError fe = ((PropertyGroup)mGroups[info.ID]).OnPreviewEnd();
				if (res.IsNone && fe.IsError)
					res = fe;
			}
			return res;
		}

		public bool IsChanged()
		{
			foreach (PropGroupInfo info in GetGroupInfos())
				if (IsGroupChanged(info))
					return true;
			return false;
		}

		/// <summary>
		/// Makes the changed groups permanent, by OrderValue, so the file is renamed before its tags
		/// are written. The entry holds the logged changes, or the error that stopped them.
		/// </summary>
		internal LogDataEntry Apply()
		{
			LogDataEntry entry = new LogDataEntry(mFullPath);
			try
			{
				foreach (PropGroupInfo info in GetGroupInfos())
				{
					if (!IsGroupChanged(info))
						continue;

					PropertyGroup pg = (PropertyGroup)mGroups[info.ID];
					foreach (PropInfo pi in info.PropInfos)
						if (pi.LogEnabled && pg.IsValueChanged(pi.Key))
							entry.AddChange(pi.Name,
								pg.GetValueDisplayText(pg.GetInitialValue(pi.Key), pi.Key),
								pg.GetValueDisplayText(pg.GetValue(pi.Key), pi.Key));

					pg.Apply();
				}
			}
			catch (Exception ex)
			{
				entry.Error = ex.Message;
			}
			return entry;
		}

		public string FullName
		{
			get { return Path.GetFileName(mFullPath); }
		}

		public string Folder
		{
			get { return Path.GetDirectoryName(mFullPath); }
		}

		public string FullPath
		{
			get { return mFullPath; }
			set { mFullPath = value; }
		}

		public bool IsFolder
		{
			get { return mIsFolder; }
		}

		public bool Exists
		{
			get { return mIsFolder ? Directory.Exists(mFullPath) : File.Exists(mFullPath); }
		}

		public FileSystemInfo FileSystemInfo
		{
			get { return mFileSystemInfo; }
		}

		public FileInfo FileInfo
		{
			get { return mFileSystemInfo as FileInfo; }
		}

		public DirectoryInfo DirectoryInfo
		{
			get { return mFileSystemInfo as DirectoryInfo; }
		}

		public void ReReadFileSystemInfo()
		{
			if (mIsFolder)
				mFileSystemInfo = new DirectoryInfo(mFullPath);
			else
				mFileSystemInfo = new FileInfo(mFullPath);
		}
	}
}
