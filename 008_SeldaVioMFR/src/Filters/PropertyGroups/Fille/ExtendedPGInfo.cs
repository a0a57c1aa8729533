using System;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	/// <summary>
	/// Provides information about file or folder properties.
	/// </summary>
	public class ExtendedPGInfo : PropGroupInfo
	{
		/// <summary>
		/// Initializes information about file or folder properties.
		/// </summary>		
		public override void Init()
		{
			// Groups are ordered by this value; lower numbers come first.
			mOrderValue = 1;
			mID = "Extended";
			mName = "File Properties";

			mPropInfos = new PropInfo[6];
			// Keys must match the strings ExtendedPG checks for; an unmatched key makes it throw
			// NotSupportedException.
			mPropInfos[0] = new PropInfo(mName, "CreationDate", "Creation Date", "File or folder creation date", PropertyType.Date, 110);
			mPropInfos[1] = new PropInfo(mName, "LastWriteDate", "Last Write Date", "File or folder last write date", PropertyType.Date, 110);
			mPropInfos[2] = new PropInfo(mName, "LastAccessDate", "Last Access Date", "File or folder last access date", PropertyType.Date, 110);
			mPropInfos[3] = new PropInfo(mName, "Size", "Size", "File size in bytes", PropertyType.String, 75);
			mPropInfos[4] = new PropInfo(mName, "Attrs", "Attributes", "File attributes string", PropertyType.String, 65);
			// The last number of each entry is the column width.
			mPropInfos[5] = new PropInfo(mName, "FileCount", "Folder File Count", "For folders: file count in the folder. For files: file count in the parent folder", PropertyType.String, 65);
		}

		/// <summary>
		/// Creates group for file or folder properties.
		/// </summary>
		/// <returns>The property group of file or folder properties.</returns>
		public override PropertyGroup CreatePropertyGroup()
		{
			return new ExtendedPG();
		}
	}
}
