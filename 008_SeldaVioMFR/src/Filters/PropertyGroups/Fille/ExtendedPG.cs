using System;
using System.Linq;
using SeldaVio.MFR.Props;
using System.IO;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	/// <summary>
	/// Provides and stores  information about file and folder properties.
	/// </summary>
	public class ExtendedPG : PropertyGroup
	{
		/// <summary>
		/// Stores the new value of CreationDate property.
		/// </summary>
		private DateTime mCreation;

		/// <summary>
		/// Stores the new value of LastWriteDate property.
		/// </summary>
		private DateTime mLastWrite;

		/// <summary>
		/// Stores the new value of LastAccessDate property.
		/// </summary>
		private DateTime mLastAccess;

		/// <summary>
		/// Stores original value of Size property.
		/// </summary>
		private long mOrgSize;

		/// <summary>
		/// Stores the new value of Attrs property; null while unchanged.
		/// </summary>
		private FileAttributes? mAttrs;

		/// <summary>
		/// Original attribute value of the item
		/// </summary>
		private FileAttributes mOrgAttrs;

		/// <summary>
		/// Attribute string given by combobox texts at the user input (e.g. "-R +A")
		/// </summary>
		private string mAttrString;

		/// <summary>
		/// Original file count in the folder or file's parent folder.
		/// </summary>
		private int mFileCount;

		/// <summary>
		/// Resets the group.
		/// Called when the media being loaded with a new one or after the MediaInfo class was recreated.
		/// </summary>
		protected override void onInit()
		{
			// Zero means "not read yet", so the attributes are fetched lazily on first use; an
			// item whose real attributes are zero is simply read again each time.
			mOrgAttrs = default(FileAttributes);
			// -1 marks the size as not read; a real size is never negative, so GetInitialValue can
			// use it as a cache flag.
			mOrgSize = -1;
			mFileCount = -1;

			// Init also clears the pending new values, so a reloaded item starts with no edits.
			OnPreviewStarted();
		}

		/// <summary>
		/// Resets the values.
		/// Called at the beginning of the preview of the batch or at the selection of new file.
		/// Not called at the beginning of the apply operation.
		/// </summary>
		public override void OnPreviewStarted()
		{
			// DateTime.MinValue means "no new date set": GetValue then falls back to the file's
			// own date and Apply leaves that date untouched.
			mLastAccess = DateTime.MinValue;
			mCreation = DateTime.MinValue;
			mLastWrite = DateTime.MinValue;

			mAttrs = null;
			// A null string also makes GenerateBatchApplyCommand return null, so no attrib line is
			// exported for this item.
			mAttrString = null;

			// Resetting values is done before the existence check, so the fields are cleared even
			// when this throws.
			if (!mRenameItem.Exists)
			{
				throw RenameItemNotFoundException;
			}
		}

		/// <summary>
		/// Returns original value of the property identified by PropertyKey.
		/// </summary>
		/// <param name="pPropertyKey">The identifier of the property which value is requested.</param>
		/// <returns>
		/// Original value for CreationDate, LastAccessDate, LastWriteDate, Size, Attrs, FileCount.
		/// </returns>
		public override object GetInitialValue(string pPropertyKey)
		{
			if (pPropertyKey == "CreationDate")
			{
				// Dates are read from the file system on every call and are not cached, unlike
				// size, attributes and file count.
				return mRenameItem.FileSystemInfo.CreationTime;
			}

			if (pPropertyKey == "LastAccessDate")
			{
				return mRenameItem.FileSystemInfo.LastAccessTime;
			}

			if (pPropertyKey == "LastWriteDate")
			{
				return mRenameItem.FileSystemInfo.LastWriteTime;
			}

			if (pPropertyKey == "Size")
			{
				if (mOrgSize < 0)
				{
					mOrgSize = GetFileSize();
				}

				return mOrgSize;
			}

			if (pPropertyKey == "Attrs")
			{
				// Zero doubles as "not read", so an item with no attributes set is queried again
				// on each call.
				if (mOrgAttrs == default(FileAttributes))
				{
					mOrgAttrs = GetFileAttrs();
				}

				return mOrgAttrs;
			}

			if (pPropertyKey == "FileCount")
			{
				// The count is cached once per init; files added or removed later are not
				// reflected until the group is reset.
				if (mFileCount == -1)
				{
					mFileCount = GetFileCount();
				}
				return mFileCount;
			}

			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Returns the file size of the file at initialization phase.
		/// </summary>
		/// <returns>If the item is folder, returns 0; otherwise file length.</returns>
		private long GetFileSize()
		{
			// Folders report 0 rather than the total size of their contents.
			if (mRenameItem.IsFolder)
			{
				return 0;
			}
			return mRenameItem.FileInfo.Length;
		}

		/// <summary>
		/// Returns the file's attribute at initialization phase.
		/// </summary>
		/// <returns>The file's attributes</returns>
		private FileAttributes GetFileAttrs()
		{
			return mRenameItem.FileSystemInfo.Attributes;
		}

		/// <summary>
		/// Gets the file count in a folder.
		/// </summary>
		/// <param name="FolderPath">The path of the folder.</param>
		/// <returns>The number of files in the folder.</returns>
		private static int GetFileCount(string FolderPath)
		{
			var di = new DirectoryInfo(FolderPath);
			// Counts only files directly in the folder; subfolders and their files are not
			// included.
			FileInfo[] files = di.GetFiles();
			return files.Length;
		}

		/// <summary>
		/// Gets the file count in the item's folder at initialization phase. Returns the numner of files if the item is a folder.
		/// </summary>
		/// <returns>Folder: number of files in the folder. File: number of files in its parent folder.</returns>
		private int GetFileCount()
		{
			if (!mRenameItem.IsFolder)
			{
				// For a file the count is taken from its parent folder, so the file itself is
				// included: a folder holding 3 files gives 3 for each of them.
				return GetFileCount(mRenameItem.FileInfo.Directory.FullName);
			}
			else
			{
				return GetFileCount(mRenameItem.FullPath);
			}
		}

		/// <summary>
		/// Returns the displayed text for the Value of the property identified by PropertyKey.
		/// </summary>
		/// <param name="Value">Value of the property.</param>
		/// <param name="pPropertyKey">PropertyKey of the property. For example: "CreationDate", "LastAccessDate", "LastWriteDate", "Attrs".</param>
		/// <returns>
		/// Successive 4 characters describing the elements of FileAttributes enumeration for the Attrs Property Group.
		/// For the others the default text of the value.
		/// </returns>
		public override string GetValueDisplayText(object Value, string pPropertyKey)
		{
			if (pPropertyKey == "Attrs")
			{
				return GetFileAttrsString((FileAttributes)Value);
			}
			return base.GetValueDisplayText(Value, pPropertyKey);
		}

		/// <summary>
		/// Checks whether the FileAttributes are set in the attributes object.
		/// </summary>
		/// <param name="attributes">The attributes to be checked.</param>
		/// <param name="attrToCheck">The attributes which state should be checked.</param>
		/// <returns>True if set, otherwise false.</returns>
		private static bool IsAttrSet(FileAttributes attributes, FileAttributes attrToCheck)
		{
			// True only when every bit of attrToCheck is already present; OR-ing adds nothing
			// then. For ReadOnly|Archive checked against ReadOnly, the result is true.
			return attributes.Equals(attributes | attrToCheck);
		}

		/// <summary>
		/// Generates string from attributes values.
		/// </summary>
		/// <param name="attr">File attributes.</param>
		/// <returns>The given attributes represented by strings.</returns>
		private static string GetFileAttrsString(FileAttributes attr)
		{
			// Output is always four characters in the fixed order R, A, H, S; ReadOnly|Hidden
			// gives "R-H-".
			string result = "";

			if (IsAttrSet(attr, FileAttributes.ReadOnly))
			{
				result += "R";
			}
			else
			{
				result += "-";
			}

			if (IsAttrSet(attr, FileAttributes.Archive))
			{
				result += "A";
			}
			else
			{
				result += "-";
			}

			if (IsAttrSet(attr, FileAttributes.Hidden))
			{
				result += "H";
			}
			else
			{
				result += "-";
			}

			if (IsAttrSet(attr, FileAttributes.System))
			{
				result += "S";
			}
			else
			{
				result += "-";
			}

			return result;
		}

		/// <summary>
		/// Sets or deletes a given attribute according to the State in the user's input string (e.g. "-R").
		/// </summary>
		/// <param name="Attrs">File attributes which value will be changed.</param>
		/// <param name="Attr">The value of the attribute to be changed.</param>
		/// <param name="State">The state given by the user.</param>
		private static void SetAttr(ref FileAttributes Attrs, FileAttributes Attr, char State)
		{
			// Only '1' sets and '0' clears; any other character leaves the attribute as it was.
			if (State == '1')
			{
				Attrs |= Attr;
			}
			else if (State == '0')
			{
				Attrs &= ~Attr;
			}
		}

		/// <summary>
		/// Converts string to FileAttributes determined by user.
		/// </summary>
		/// <param name="OrgAttrs">Original attributes of the file.</param>
		/// <param name="Attrs">String based attributes given by the user.</param>
		/// <returns>File attributes determined by the user.</returns>
		private static FileAttributes SetAttributes(FileAttributes OrgAttrs, string Attrs)
		{
			if (Attrs == null)
			{
				throw new ArgumentNullException("Attrs");
			}

			// Each of the four positions maps to R, A, H, S in that order;
			// GenerateBatchApplyCommand reads the same positions, so both must keep this layout.
			if (Attrs.Length != 4)
			{
				throw new ArgumentException("Invalid attributes string: " + Attrs);
			}

			SetAttr(ref OrgAttrs, FileAttributes.ReadOnly, Attrs[0]);
			SetAttr(ref OrgAttrs, FileAttributes.Archive, Attrs[1]);
			SetAttr(ref OrgAttrs, FileAttributes.Hidden, Attrs[2]);
			SetAttr(ref OrgAttrs, FileAttributes.System, Attrs[3]);
			return OrgAttrs;
		}

		/// <summary>
		/// Returns the Value of the property identified by PropertyKey for the given rename item.
		/// </summary>
		/// <param name="PropertyKey">The identifier of the property which value is requested. Allowed values are: "CreationDate", "LastAccessDate", "LastWriteDate", "Attrs", "Size", "FileCount"</param>
		/// <returns>The Value of the property identified by PropertyKey for the rename item.</returns>
		public override object GetValue(string PropertyKey)
		{
			if (PropertyKey == "CreationDate")
			{
				if (mCreation == DateTime.MinValue)
				{
					return GetInitialValue(PropertyKey);
				}
				return mCreation;
			}

			if (PropertyKey == "LastAccessDate")
			{
				if (mLastAccess == DateTime.MinValue)
				{
					return GetInitialValue(PropertyKey);
				}
				return mLastAccess;
			}

			if (PropertyKey == "LastWriteDate")
			{
				if (mLastWrite == DateTime.MinValue)
				{
					return GetInitialValue(PropertyKey);
				}
				return mLastWrite;
			}

			if (PropertyKey == "Attrs")
			{
				// Nothing set: the original attributes are shown instead.
				if (mAttrs == null)
				{
					return GetInitialValue(PropertyKey);
				}
				return mAttrs;
			}

			// Size and file count cannot be edited; their current value is always the original
			// one.
			if (PropertyKey == "Size" || PropertyKey == "FileCount")
			{
				return GetInitialValue(PropertyKey);
			}

			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Sets the new value of the property identified by PropertyKey for current rename item.
		/// </summary>
		/// <param name="PropertyKey">The identifier of the new value.</param>
		/// <param name="Value">The value to be set.</param>
		public override void SetValue(string PropertyKey, object Value)
		{
			// Null is rejected before the key is checked, so even an unknown key throws for null;
			// an unknown key with a non-null value is silently ignored.
			if (Value == null)
			{
				throw new ArgumentNullException("Value");
			}

			if (PropertyKey == "CreationDate")
			{
				mCreation = (DateTime)Value;
				return;
			}
			if (PropertyKey == "LastAccessDate")
			{
				mLastAccess = (DateTime)Value;
				return;
			}
			if (PropertyKey == "LastWriteDate")
			{
				mLastWrite = (DateTime)Value;
				return;
			}
			if (PropertyKey == "Attrs")
			{
				// A FileAttributes value replaces the attributes wholesale and leaves mAttrString
				// as it was, so the exported command may not match it.
				if (Value is FileAttributes)
				{
					mAttrs = (FileAttributes)Value;
					return;
				}
				// A string is a four-character mask applied over the original attributes; it is
				// also kept for the attrib command.
				mAttrString = (string)Value;
				// The original attributes are the base, so characters other than '0' or '1' keep
				// what the file already had.
				FileAttributes orgAttrs = (FileAttributes)GetInitialValue("Attrs");
				mAttrs = SetAttributes(orgAttrs, mAttrString);
			}
		}

		/// <summary>
		/// Sets the accepted values.
		/// </summary>
		public override void Apply()
		{
			// if file doesn't exist then throw
			if (!mRenameItem.Exists)
			{
				throw RenameItemNotFoundException;
			}

			if (mCreation != DateTime.MinValue)
			{
				mRenameItem.FileSystemInfo.CreationTime = mCreation;
			}
			if (mLastAccess != DateTime.MinValue)
			{
				mRenameItem.FileSystemInfo.LastAccessTime = mLastAccess;
			}
			if (mLastWrite != DateTime.MinValue)
			{
				mRenameItem.FileSystemInfo.LastWriteTime = mLastWrite;
			}
			if (mAttrs != null)
			{
				mRenameItem.FileSystemInfo.Attributes = mAttrs.Value;
				// Once written, the new attributes become the cached original, so later edits are
				// made relative to them.
				mOrgAttrs = mAttrs.Value;
			}
		}

		/// <summary>
		/// Converts the given letter string to the corresponding text needed for the attrib command.
		/// For example: stat == '0' -> "-R"
		/// </summary>
		/// <param name="Letter">The letter referring to be changed.</param>
		/// <param name="State">The state how the letter should be changed.</param>
		/// <returns>Corresponding attribute text for given letter and state.</returns>
		private static string GetAttribParam(char Letter, char State)
		{
			// Any character other than '0' or '1' produces no switch, leaving that attribute alone
			// in the command.
			if (State == '0')
			{
				return "-" + Letter.ToString() + " ";
			}
			else if (State == '1')
			{
				return "+" + Letter.ToString() + " ";
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Generates "attrib" command based on the attributes user selected.
		/// </summary>
		/// <returns>Corresponding attribute text for given string which was set by the user; null if no attribute string was set.</returns>
		public override string GenerateBatchApplyCommand()
		{
			if (mAttrString == null)
			{
				return null;
			}

			string attribs = string.Empty;
			attribs += GetAttribParam('R', mAttrString[0]);
			attribs += GetAttribParam('A', mAttrString[1]);
			attribs += GetAttribParam('H', mAttrString[2]);
			attribs += GetAttribParam('S', mAttrString[3]);

			// The path is quoted so names with spaces stay one argument. For "0-1-" the result is:
			// attrib -R +H  "path".
			return string.Format("attrib {0} \"{1}\"", attribs, mRenameItem.FullPath);
		}
	}
}
