/*
 * A property group that reads and edits a rename item's file system dates and attributes, and that
 * also reports the item's size and a folder file count. SetValue keeps edits in fields until Apply
 * writes them to the item's FileSystemInfo. GetValue returns a pending edit when there is one and
 * otherwise falls back to GetInitialValue, which reads from the file system. DateTime.MinValue and
 * a zero attribute mask mean "not set". onInitValues clears the cached originals, and
 * OnPreviewStarted clears pending edits and throws if the item is gone.
 */
using System;
using System.IO;
using Freedb;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Extended file system properties: dates, size, attributes and file count.
	/// </summary>
	public class ExtendedPG : PropGroup
	{
		/// <summary>
		/// DateTime.MinValue here means the date has no pending edit, so GetValue falls back to the
		/// file's own date and Apply leaves that date alone.
		/// </summary>
		private DateTime mCreation;
		private DateTime mLastWrite;
		private DateTime mLastAccess;
		/// <summary>
		/// This is -1 until the size is first read, and the value is then cached until onInitValues
		/// runs again.
		/// </summary>
		private long	 mOrgSize;
		/// <summary>
		/// mAttrs holds the pending mask, and mOrgAttrs caches the original mask, where 0 means it
		/// has not been read yet.
		/// </summary>
		private FileAttributes mAttrs, mOrgAttrs;
		/// <summary>
		/// This is set only when Attrs was given as a four-character string, and
		/// GenerateBatchApplyCommand needs it.
		/// </summary>
		private string mAttrString;
		/// <summary>
		/// This marks an Attrs edit even when the resulting mask is zero, which GetValue would
		/// otherwise treat as unset.
		/// </summary>
		private bool mAttrsSet;
		private int mFileCount;

		protected override void onInitValues()
		{
			mOrgAttrs = 0;
			mOrgSize = -1;
			mFileCount = -1;
			// This reuses OnPreviewStarted to clear pending edits, so initialising also throws
			// when the item does not exist.
			OnPreviewStarted();
		}

		public override void OnPreviewStarted()
		{
			mLastAccess = DateTime.MinValue;
			mCreation = DateTime.MinValue;
			mLastWrite = DateTime.MinValue;
			mAttrs = 0;
			mAttrsSet = false;
			mAttrString = null;

			// The existence check runs after the reset, so the fields are cleared even when it
			// throws.
			if (!mRI.Exists)
				throw RenameItemNotFoundException;
		}

		public override object GetInitialValue(string PropertyKey)
		{
			if (PropertyKey == "CreationDate")
			{
				return mRI.FileSystemInfo.CreationTime;
			}
			else if (PropertyKey == "LastAccessDate")
			{
				return mRI.FileSystemInfo.LastAccessTime;
			}
			else if (PropertyKey == "LastWriteDate")
			{
				return mRI.FileSystemInfo.LastWriteTime;
			}
			else if (PropertyKey == "Size")
			{
				if (mOrgSize < 0)
					mOrgSize = GetFileSize();

				return mOrgSize;
			}
			else if (PropertyKey == "Attrs")
			{
				// A zero mask counts as not yet read, so an item whose attributes really are zero
				// is read again on each call.
				if ((int)mOrgAttrs == 0)
					mOrgAttrs = GetFileAttrs();

				return mOrgAttrs;
			}
			else if (PropertyKey == "FileCount")
			{
				if (mFileCount == -1)
					mFileCount = GetFileCount();

				return mFileCount;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		private long GetFileSize()
		{
			if (mRI.IsFolder)
				return 0;
			
			return mRI.FileInfo.Length;
		}

		private FileAttributes GetFileAttrs()
		{
			return mRI.FileSystemInfo.Attributes;
		}

		private static int GetFileCount(string FolderPath)
		{
			DirectoryInfo mDir = new DirectoryInfo(FolderPath);
			FileInfo[] mFiles = mDir.GetFiles();
			
			return mFiles.Length;
		}

		/// <summary>
		/// For a file, this counts the files in its parent directory; for a folder, it counts the
		/// files directly inside it. GetFiles without a pattern does not include subfolders and
		/// does not recurse.
		/// </summary>
		private int GetFileCount()
		{
			if (!mRI.IsFolder)
				return GetFileCount(mRI.FileInfo.Directory.FullName);

			return GetFileCount(mRI.FullPath);
		}

		public override string GetValueDisplayText(object Value, string PropertyKey)
		{
			if (PropertyKey == "Attrs")
			{
				return GetFileAttrsString((FileAttributes)Value);
			}
			return base.GetValueDisplayText (Value, PropertyKey);
		}

		private static bool IsAttrSet(FileAttributes attributes, FileAttributes attrToCheck)
		{
			// This is true when every bit of attrToCheck is already present, because OR-ing those
			// bits in then leaves the value unchanged.
			return attributes.Equals(attributes | attrToCheck);
		}

		/// <summary>
		/// Builds four characters in the order R, A, H, S, with '-' for each cleared flag; for
		/// example, ReadOnly|Hidden gives "R-H-".
		/// </summary>
		private static string GetFileAttrsString(FileAttributes attr)
		{
			string s = "";
				
			//Read only
			if (IsAttrSet(attr, FileAttributes.ReadOnly))
				s+="R";
			else
				s+="-";

			//Archive
			if (IsAttrSet(attr, FileAttributes.Archive))
				s+="A";
			else
				s+="-";

			//Hidden
			if (IsAttrSet(attr, FileAttributes.Hidden))
				s+="H";
			else
				s+="-";

			//System
			if (IsAttrSet(attr, FileAttributes.System))
				s+="S";
			else
				s+="-";

			return s;
		}

		/// <summary>
		/// '1' sets the flag, '0' clears it, and any other character leaves the flag as it was.
		/// </summary>
		private static void SetAttr(ref FileAttributes Attrs, FileAttributes Attr, char State)
		{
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
		/// Applies a four-character mask in the order R, A, H, S over OrgAttrs and keeps all other
		/// flags. For example, "1x0x" over Archive sets ReadOnly, keeps Archive and clears Hidden,
		/// giving ReadOnly|Archive.
		/// </summary>
		private static FileAttributes SetAttributes(FileAttributes OrgAttrs, string Attrs)
		{
			if (Attrs == null)
				throw new ArgumentNullException("Attrs");

			if (Attrs.Length != 4)
				throw new ArgumentException("Invalid attributes string: " + Attrs);

			SetAttr(ref OrgAttrs, FileAttributes.ReadOnly, Attrs[0]);
			SetAttr(ref OrgAttrs, FileAttributes.Archive, Attrs[1]);
			SetAttr(ref OrgAttrs, FileAttributes.Hidden, Attrs[2]);
			SetAttr(ref OrgAttrs, FileAttributes.System, Attrs[3]);
			
			return OrgAttrs;
		}

		public override object GetValue(string PropertyKey)
		{
			if (PropertyKey == "CreationDate")
			{
				if (mCreation == DateTime.MinValue)
					return GetInitialValue(PropertyKey);

				return mCreation;
			}
			else if (PropertyKey == "LastAccessDate")
			{
				if (mLastAccess == DateTime.MinValue)
					return GetInitialValue(PropertyKey);

				return mLastAccess;
			}
			else if (PropertyKey == "LastWriteDate")
			{
				if (mLastWrite == DateTime.MinValue)
					return GetInitialValue(PropertyKey);

				return mLastWrite;
			}
			else if (PropertyKey == "Attrs")
			{
				if ((int)mAttrs == 0)
					return GetInitialValue(PropertyKey);

				return mAttrs;
			}
			else if (PropertyKey == "Size" || PropertyKey == "FileCount")
			{
				return GetInitialValue(PropertyKey);
			}
			else
			{
				throw new NotSupportedException();
			}
		}
		public override void SetValue(string PropertyKey, object Value)
		{
			if (Value == null)
				throw new ArgumentNullException("Value");

			if (PropertyKey == "CreationDate")
			{
				mCreation = (DateTime)Value;
			}
			else if (PropertyKey == "LastAccessDate")
			{
				mLastAccess = (DateTime)Value;
			}
			else if (PropertyKey == "LastWriteDate")
			{
				mLastWrite = (DateTime)Value;
			}
			else if (PropertyKey == "Attrs")
			{
				mAttrsSet = true;
				if (Value is FileAttributes)
					mAttrs = (FileAttributes)Value;
				else
				{
					mAttrString = (string)Value;
					// The string is applied over the item's original attributes, so any character
					// other than '0' or '1' keeps the current flag.
					FileAttributes attrs = (FileAttributes)GetInitialValue("Attrs");
					mAttrs = SetAttributes(attrs, mAttrString);
				}
			}

			return;
		}
		public override void Apply()
		{
			if (!mRI.Exists)
				throw RenameItemNotFoundException;
			
			// Only edited dates are written, and a date still at MinValue is left unchanged on
			// disk.
			if (mCreation != DateTime.MinValue)
				mRI.FileSystemInfo.CreationTime = mCreation;

			if (mLastAccess != DateTime.MinValue)
				mRI.FileSystemInfo.LastAccessTime = mLastAccess;
			
			if (mLastWrite != DateTime.MinValue)
				mRI.FileSystemInfo.LastWriteTime = mLastWrite;

			if (mAttrsSet)
			{
				mRI.FileSystemInfo.Attributes = mAttrs;

				// This updates the cached original so that later reads of Attrs return the mask
				// that was just written.
				mOrgAttrs = mAttrs;
			}
			
		}

		/// <summary>
		/// For example, 'R' with '0' gives "-R " and with '1' gives "+R ", while any other state
		/// leaves the flag out of the command.
		/// </summary>
		private static string GetAttribParam(char Letter, char State)
		{
			if (State == '0')
				return "-" + Letter + " ";
			else if (State == '1')
				return "+" + Letter + " ";
			else
				return string.Empty;
		}

		public override string GenerateBatchApplyCommand()
		{
			if (mAttrString == null)
				return null;

			string path = mRI.FullPath;
			// A path containing a double quote gets no command, because the path is written inside
			// double quotes.
			if (path != null && path.IndexOf('"') >= 0)
				return null;

			string s = string.Empty;
			
			s += GetAttribParam('R', mAttrString[0]);
			s += GetAttribParam('A', mAttrString[1]);
			s += GetAttribParam('H', mAttrString[2]);
			s += GetAttribParam('S', mAttrString[3]);
			
			// For "10x0" this yields attrib +R -A -S  "P", where P is the item's full path, with a
			// double space left by the trailing space of the last flag.
			return string.Format("attrib {0} \"{1}\"", s, path);
		}
	}
}
