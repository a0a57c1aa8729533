/*
 * Holds one rename item's ID3 tag as a property group, keeping the tag read from disk apart from
 * an edited clone. Initial reads use the original, other reads and writes use the clone, and Apply
 * saves the clone to the file. A read failure is stored as an exception rather than thrown; while
 * one is stored, reads return it, non-null writes are ignored and Apply does nothing.
 */
using System;
using System.IO;
using SeldaVio.MFR.Filters;
using ID3Sharp;
using MFR;

namespace SeldaVio.MFR.Props.ID3 {
	public abstract class Id3PG : PropGroup {

		private ID3TagInfo mOrgTagInfo;
		private ID3TagInfo mCurTagInfo;
		private Exception mID3Exception;

		protected abstract ID3TagInfo createTagInfo(String pFilePath);

		protected override void onInitValues() {
			mID3Exception = readOrgTag();
			copyOrgToCur();
		}

		/// <summary>
		/// Returns null on success. Otherwise it returns an exception for a folder, a name without
		/// a .mp3 extension in any letter case, a missing item, or a failure inside createTagInfo.
		/// </summary>
		private Exception readOrgTag() {
			if(mRI.IsFolder) {
				return new Exception("ID3 tag not exist for folders");
			}

			if(!IsMp3Ext(mRI.FullPath)) {
				return new Exception("File does not have a .MP3 extension");
			}

			if(!mRI.Exists) {
				return RenameItemNotFoundException;
			}

			try {
				mOrgTagInfo = createTagInfo(mRI.FullPath);
			} catch(Exception exc) {				
				return new Exception("Invalid MP3 file: \n" + exc.Message, exc);
			}

			return null;
		}

		private bool isTagValid { get { return mID3Exception == null; } }

		private void copyOrgToCur() {
			if(!isTagValid) {
				return;
			}
			mCurTagInfo = (ID3TagInfo) mOrgTagInfo.Clone();
		}

		private object getTagValue(ID3TagInfo pTagInfo, String pPropertyKey) {
			if (pPropertyKey == null) {
				throw new ArgumentNullException("Value");
			}
			if (!isTagValid || pPropertyKey == "Error") {
				return mID3Exception;
			}
			if (pPropertyKey == "Exist") {
				return pTagInfo.TagExist;
			}
			return pTagInfo.TagExist ? pTagInfo.GetFieldValue(pPropertyKey) : string.Empty;
		}

		public override void OnPreviewStarted() {
			// Re-clones the original so each preview starts again from the tag on disk.
			copyOrgToCur();
		}

		public override object GetInitialValue(string pPropertyKey) {			
			return getTagValue(mOrgTagInfo, pPropertyKey);
		}

		public override object GetValue(string pPropertyKey) {
			return getTagValue(mCurTagInfo, pPropertyKey);
		}

		public override void SetValue(String pPropertyKey, Object pValue) {
			if (pPropertyKey == null) {
				throw new ArgumentNullException("PropertyKey");
			}
			if (pValue == null) {
				throw new ArgumentNullException("Value");
			}
			if (!isTagValid) {
				return;
			}
			if (pPropertyKey == "Exist") {
				mCurTagInfo.TagExist = (Boolean) pValue;
				return;
			}
			// Exist expects a Boolean and every other key expects a String; any other type fails
			// the cast.
			mCurTagInfo.SetFieldValue((String) pPropertyKey, (String) pValue);
		}

		public override void Apply() {
			if (!isTagValid || !mRI.Exists) {
				return;
			}
			mCurTagInfo.ApplyChanges(mRI.FullPath);
		}

		public static bool IsMp3Ext(String pFileName) {
			return string.Compare(Path.GetExtension(pFileName), ".MP3", true) == 0;
		}
	}
}
