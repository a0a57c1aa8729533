using System;
using System.Collections.Generic;

using SeldaVio.MFR.Filters;
using System.IO;
using SeldaVio.MFR.Props;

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
}
