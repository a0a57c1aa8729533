/*
 * A read-only property group that exposes EXIF descriptions from a JPEG file. onInitValues reads
 * the file's metadata once, or stores the reason for failure in mImageException when the item is a
 * folder, lacks a .jpg, .jpeg or .jpe extension, is missing, or cannot be parsed. In that case
 * GetInitialValue returns the exception for every key. Otherwise it looks up a "DirectoryType*tag"
 * key in the metadata. SetValue throws, and Apply does nothing.
 */
using System;
using System.IO;

using com.drew.imaging.jpg;
using com.drew.metadata;

namespace SeldaVio.MFR.Props
{
	public class JpegPG : PropGroup
	{
		private Exception mImageException;
		private Metadata mMetadata;

		protected override void onInitValues()
		{
			mImageException = null;
				
			if (mRI.IsFolder)
			{
				mImageException = new Exception("Jpeg data not valid for folders");
				return;
			}

			if (!IsValidExt())
			{
				mImageException = new Exception("Filename does not have a valid extension: .jpg, .jpeg, .jpe");
				return;
			}

			if (!mRI.Exists)
			{
				mImageException = RenameItemNotFoundException;
				return;
			}

			FileInfo fi = new FileInfo(mRI.FullPath);
			try
			{
                mMetadata = JpegMetadataReader.ReadMetadata(fi);
			}
			catch (Exception ex)
			{
				mImageException = ex;
			}
		}

		private bool IsValidExt()
		{
			// Upper-casing the extension makes the test case-insensitive.
			string ext = Path.GetExtension(mRI.FullPath).ToUpper();
			if (ext == ".JPG" || ext == ".JPEG" || ext == ".JPE")
				return true;

			return false;
		}

		public override void OnPreviewStarted()
		{
		}

		private bool Valid
		{
			get{ return mImageException == null;}
		}

		public override object GetInitialValue(string PropertyKey)
		{
			if (PropertyKey == null)
				throw new ArgumentNullException("Value");

			// The key "Error" returns the stored exception, which is null when reading succeeded.
			if (PropertyKey == "Error" || !Valid)
				return mImageException;
			
			object value = GetExifValue(PropertyKey);

			// Line breaks become spaces and trailing spaces are trimmed, so the description fits
			// on one line.
			if (value is string && value != null)
			{
				value = ((string)value).Replace("\n", " ");
				value = ((string)value).TrimEnd(' ');
			}

			return value;
		}

		private object GetExifValue(string PropertyKey)
		{
			// The key must split into exactly two parts around '*'; for example,
			// "ExifDirectory*306" gives the type ExifDirectory and the tag 306. Any other shape
			// returns null, and a non-numeric tag part makes int.Parse throw.
			string[] parts = PropertyKey.Split('*');
			if (parts.Length != 2)
				return null;

			string type = parts[0];
			int tag = int.Parse(parts[1]);

			System.Collections.IEnumerator enumerator = mMetadata.GetDirectoryIterator();
			while (enumerator.MoveNext())
			{
				AbstractDirectory directory = (AbstractDirectory) enumerator.Current;
				if (directory.GetType().Name != type)
				{
					continue;
				}
				// Only the first directory whose runtime class name matches is checked, and its
				// description is returned even if it is null.
				string desc = directory.GetDescription(tag);
				return desc;
			}
			return null;
		}
		
		public override object GetValue(string PropertyKey)
		{
			return GetInitialValue(PropertyKey);	
		}
		public override void SetValue(string PropertyKey, object Value)
		{
			throw new NotSupportedException();
		}
		public override void Apply()
		{
		}
	}
}
