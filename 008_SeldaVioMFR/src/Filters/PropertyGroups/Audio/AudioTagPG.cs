/*
 * Exposes an audio file's tag fields, read and written through TagLib, as named properties that
 * can be previewed and then applied. onInit opens the file and records every public property of
 * its Tag in mOrgValues. SetValue converts each edit to the property's type and queues it in
 * mCurValues, and GetValue checks queued edits before falling back to the recorded values. Apply
 * reopens the file, strips all tags if asked, writes each queued edit back by reflection and
 * saves. Keys are Tag property names, except for Error, TagTypes and RemoveTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeldaVio.MFR.Props;
using TagLib;
using File = TagLib.File;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    public class AudioTagPG : PropertyGroup
    {
        /// <summary>
        /// Pending edits keyed by Tag property name. Each value is already converted to that
        /// property's type, so Apply can assign it directly. Cleared when a preview starts.
        /// </summary>
        private readonly Dictionary<string, object> mCurValues = new Dictionary<string, object>();
        /// <summary>
        /// Every public Tag property as read at init. Used as the initial value and as the fallback
        /// for keys with no edit.
        /// </summary>
        private readonly Dictionary<string, object> mOrgValues = new Dictionary<string, object>();

        private File mAudioFile;
        /// <summary>
        /// Holds the reason the file can't be read. When set, both getters return it for every key,
        /// SetValue ignores all keys but RemoveTags, and Apply does nothing.
        /// </summary>
        private Exception mException;
        /// <summary>
        /// Set by the RemoveTags key. It makes Apply strip all tags before writing edits, and it
        /// makes keys with no edit read as empty.
        /// </summary>
        private bool mRemoveTag;
        private Tag mTag;

        public override void OnPreviewStarted()
        {
            // Only edits are reset; the recorded values stay, so each preview starts again from
            // the file's values.
            mCurValues.Clear();
            mRemoveTag = false;
        }

        protected override void onInit()
        {
            // Cleared first so that a failure from an earlier init does not persist. Each check
            // below returns before the file is opened.
            mException = null;
            if (mRenameItem.IsFolder)
            {
                mException = new Exception("Media file data is not valid for folders");
                return;
            }

            if (!mRenameItem.Exists)
            {
                mException = RenameItemNotFoundException;
                return;
            }

            readTag();
        }

        private void readTag()
        {
            try
            {
                // File.Create picks the format from the file's content and throws for files it
                // can't parse. The catch stores that exception instead of passing it on.
                mAudioFile = File.Create(mRenameItem.FullPath);
                mTag = mAudioFile.Tag;
                readOrgValues();
            }
            catch (Exception ex)
            {
                mException = ex;
            }
        }

        public override void Apply()
        {
            if (mException != null || !mRenameItem.Exists) return;

            // The file is reopened at its current path before writing: the item may have been
            // renamed, and groups applied before this one (ID3v1, ID3v2) may have written its tags.
            mAudioFile = File.Create(mRenameItem.FullPath);
            mTag = mAudioFile.Tag;

            if (mRemoveTag)
                mAudioFile.RemoveTags(TagTypes.AllTags);
            // Each key was resolved against the tag by SetValue, and its value already has the
            // property's type (for example, Track holds a uint), so the reflection setter takes it
            // as is.
            foreach (var curValue in mCurValues)
                mTag.GetType().GetProperty(curValue.Key).SetValue(mTag, curValue.Value, BindingFlags.Default, null, null, null);
            mAudioFile.Save();
        }

        public override object GetInitialValue(string pPropertyKey)
        {
            if (pPropertyKey == null)
                throw new ArgumentNullException("pPropertyKey");
            // The Error key returns the stored exception, which is null when reading succeeded. A
            // stored exception also replaces every other value.
            if (pPropertyKey == "Error" || mException != null)
                return mException;
            return getTagValue(true, mTag, mOrgValues, pPropertyKey);
        }

        public override object GetValue(string pPropertyKey)
        {
            if (pPropertyKey == null)
                throw new ArgumentNullException("pPropertyKey");
            if (pPropertyKey == "Error" || mException != null)
                return mException;
            return getTagValue(false, mTag, mCurValues, pPropertyKey);
        }

        public override void SetValue(string pPropertyKey, object Value)
        {
            // RemoveTags is handled before the exception check, so it is accepted even when the
            // file couldn't be read.
            if (pPropertyKey == "RemoveTags")
            {
                if ((bool)Value)
                {
                    throw new ArgumentException();
                }
                // Earlier edits are discarded. Afterwards a key with no edit reads as null (shown
                // as an empty string), and Apply writes only keys that are set again later.
                mCurValues.Clear();
                mRemoveTag = true;
                return;
            }

            if (mException != null)
                return;
            // The key must name a public property of the runtime Tag type. The PropertyInfo found
            // here decides how the value is converted.
            var propInfo = mTag.GetType().GetProperty(pPropertyKey);
            // String-array properties such as Performers or Genres take a semicolon-separated
            // list, so "A;B" becomes {"A", "B"}. Other properties go through Convert.ChangeType,
            // so "2001" becomes a uint for Year.
            var newValue = propInfo.PropertyType.IsArray && propInfo.PropertyType.GetElementType() == typeof(string)
                ? (object)((string)Value).Split(';')
                : Convert.ChangeType(Value, propInfo.PropertyType, null);

            // The indexer keeps only the last edit for each key.
            mCurValues[pPropertyKey] = newValue;
        }

        /// <summary>
        /// The current view returns the queued edit first. If there is none and tags are marked for
        /// removal, it returns null; otherwise it returns the recorded value. The original view
        /// reads only the recorded values.
        /// </summary>
        private object getInnerValue(bool pOriginal, string pPropertyKey)
        {
            object newValue;

            if (!pOriginal)
            {
                if (mCurValues.TryGetValue(pPropertyKey, out newValue))
                    return newValue;
                if (mRemoveTag)
                    return null;
            }
            if (mOrgValues.TryGetValue(pPropertyKey, out newValue))
                return newValue;
            return null;
        }

        private object getTagValue(bool pOriginal, Tag pTag, Dictionary<string, object> pDict, string pPropertyKey)
        {
            // TagTypes is built from the tag's flags, not from the maps, so both views return the
            // same text. For example, a file with ID3v1 and ID3v2 tags gives "Id3v1;Id3v2". The
            // zero value is skipped because HasFlag(0) is true for any value.
            if (pPropertyKey == "TagTypes")
            {
                var tagTypesStrs = Enum.GetValues(typeof(TagTypes)).OfType<TagTypes>()
                    .Where(tagType => tagType != 0 && pTag.TagTypes.HasFlag(tagType))
                    .Select(tagType => Enum.GetName(typeof(TagTypes), tagType))
                    .ToArray();
                return string.Join(";", tagTypesStrs);
            }

            var val = getInnerValue(pOriginal, pPropertyKey);
            // Missing or null values come back as an empty string. String arrays are joined with
            // ';', the separator SetValue splits on, so values round-trip.
            if (val == null)
                return string.Empty;
            if (val is string[])
                return string.Join(";", (string[])val);

            return val;
        }

        private void readOrgValues()
        {
            // Reads every public property of the runtime Tag type, including ones the property
            // list does not expose. Add throws on a repeated name, so this relies on mOrgValues
            // being empty.
            foreach (var propInfo in mTag.GetType().GetProperties())
            {
                var value = propInfo.GetValue(mTag, BindingFlags.Default, null, null, null);
                mOrgValues.Add(propInfo.Name, value);
            }
        }
    }
}
