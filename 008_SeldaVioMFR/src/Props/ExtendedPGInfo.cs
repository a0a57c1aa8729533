/*
 * Registers the Extended property group. Init fills in its ID, display name, sort order and six
 * property descriptions, and CreatePropertyGroup returns a new ExtendedPG on each call. The key
 * given to each PropInfo must match the strings that ExtendedPG compares in GetValue, SetValue and
 * GetInitialValue.
 */
namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Describes the extended property group.
	/// </summary>
	public class ExtendedPGInfo : PropGroupInfo
	{
		public override void Init()
		{
			mOrderValue = 1;
			mID = "Extended";
			mName = "Extended";

			// Size, Attrs and FileCount are declared as string properties, although ExtendedPG
			// returns a long, a FileAttributes and an int for them.
			mPropInfos = new PropInfo[6];
			mPropInfos[0] = new PropInfo(mName, "CreationDate", "Creation Date", "File or folder creation date", PropertyType.DateTimeProp, 110);
			mPropInfos[1] = new PropInfo(mName, "LastWriteDate", "Last Write Date", "File or folder last write date", PropertyType.DateTimeProp, 110);
			mPropInfos[2] = new PropInfo(mName, "LastAccessDate", "Last Access Date", "File or folder last access date", PropertyType.DateTimeProp, 110);
			mPropInfos[3] = new PropInfo(mName, "Size", "Size", "File size in bytes", PropertyType.StringProp, 75);
			mPropInfos[4] = new PropInfo(mName, "Attrs", "Attributes", "File attributes string", PropertyType.StringProp, 65);
			mPropInfos[5] = new PropInfo(mName, "FileCount", "Folder File Count", "For folders: file count in the folder. For files: file count in the parent folder", PropertyType.StringProp, 65);
		}
		public override PropGroup CreatePropertyGroup()
		{
			return new ExtendedPG();
		}
	}
}
