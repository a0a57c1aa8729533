/*
 * Base for the ID3 property groups: a derived class only chooses the tag reader. onInit reads the
 * file's tag once into mOrgTagInfo, or records why it can't, and clones it into mCurTagInfo. Edits
 * go to the clone, and each new preview clones the original again, discarding earlier edits. Apply
 * writes the clone back to the file. While a read error is recorded, every read returns that
 * exception, and edits and Apply are ignored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using SeldaVio.MFR.Props;
using ID3Sharp;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    /// <remarks>
    /// Доп. информация по формату id3: http://www.id3.org/id3v2.3.0
    /// </remarks>
    public abstract class Id3PG : PropertyGroup
    {
        private ID3TagInfo mOrgTagInfo;
        private ID3TagInfo mCurTagInfo;
        private Exception mID3Exception;

        protected abstract ID3TagInfo createTagInfo(string pFilePath);
        protected override void onInit()
        {
            // Read errors are returned rather than thrown, so an unreadable file still gets a
            // group that reports its error.
            mID3Exception = readOrgTag();
            copyOrgToCur();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private Exception readOrgTag()
        {
            // The checks run in the order folder, extension, existence, so a missing non-MP3 file
            // reports the extension error.
            if (mRenameItem.IsFolder)
                return new Exception("ID3 tag not exist for folders");
            if (!IsMp3Ext(mRenameItem.FullPath))
                return new Exception("File does not have a .MP3 extension");
            if (!mRenameItem.Exists)
                return RenameItemNotFoundException;

            try
            {
                mOrgTagInfo = createTagInfo(mRenameItem.FullPath);
            }
            catch (Exception ex)
            {
                // The reader's message is kept, and the original exception is chained as
                // InnerException.
                return new Exception("Invalid MP3 file: \n" + ex.Message, ex);
            }

            return null;
        }

        private bool isTagValid
        {
            get { return mID3Exception == null; }
        }

        private void copyOrgToCur()
        {
            if (!isTagValid)
                return;
            // The clone gives the current view its own copy, so edits never reach mOrgTagInfo and
            // GetInitialValue keeps showing the file's values.
            mCurTagInfo = (ID3TagInfo)mOrgTagInfo.Clone();
        }

        private object getTagValue(ID3TagInfo pTagInfo, string pPropertyKey)
        {
            if (pPropertyKey == null)
                throw new ArgumentNullException("Value");

            // The Error key returns the stored exception, which is null when reading succeeded.
            if (!isTagValid || pPropertyKey == "Error")
                return mID3Exception;

            if (pPropertyKey == "Exist")
                return pTagInfo.TagExist;

            // Without a tag, every field reads as empty text, which also keeps GetFieldValue from
            // throwing.
            if (!pTagInfo.TagExist)
                return string.Empty;

            return pTagInfo.GetFieldValue(pPropertyKey);
        }

        public override void OnPreviewStarted()
        {
            copyOrgToCur();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override object GetInitialValue(string pPropertyKey)
        {
            return getTagValue(mOrgTagInfo, pPropertyKey);
        }

        public override object GetValue(string pPropertyKey)
        {
            return getTagValue(mCurTagInfo, pPropertyKey);
        }

        public override void SetValue(string pPropertyKey, object pValue)
        {
            if (pPropertyKey == null)
                throw new ArgumentNullException("PropertyKey");

            if (pValue == null)
                throw new ArgumentNullException("Value");

            if (!isTagValid)
                return;
            // Exist takes a bool and switches the tag on or off. Other keys take a string, and
            // SetFieldValue ignores unknown ones.
            if (pPropertyKey == "Exist")
                mCurTagInfo.TagExist = (bool)pValue;
            else
                mCurTagInfo.SetFieldValue(pPropertyKey, (string)pValue);
        }

        public override void Apply()
        {
            if (!isTagValid || !mRenameItem.Exists)
                return;
            mCurTagInfo.ApplyChanges(mRenameItem.FullPath);
        }

        public static bool IsMp3Ext(string pFileName)
        {
            // Compares the last extension without regard to case, so "Song.Mp3" passes and
            // "song.mp3.bak" does not.
            return string.Compare(Path.GetExtension(pFileName), ".MP3", true) == 0;
        }
    }
}
