/*
 * Abstract holder for one file's ID3Sharp ID3Tag; derived classes supply how the tag is read,
 * created, cloned and written. A null mTag means the file has no tag, TagExist switches between
 * the two states, and mChanged records edits. GetFieldValue and SetFieldValue map a fixed set of
 * field IDs to the tag's properties, converting the track number between text and int.
 */
using System;
using ID3Sharp;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    public abstract class ID3TagInfo : ICloneable
    {
        /// <summary>
        /// Set by each SetFieldValue call with a known ID and by removing the tag. Creating a tag
        /// through TagExist leaves it as it is.
        /// </summary>
        protected bool mChanged;
        protected bool mOriginalExist;
        protected ID3Tag mTag;

        public abstract void ApplyChanges(string pFileName);
        protected abstract void initTag(string pFilePath);
        protected abstract void createTag();
        public abstract object Clone();

        public ID3TagInfo()
        {
            mOriginalExist = false;
            mTag = null;
        }

        /// <summary>
        /// initTag is abstract and called from the base constructor, so the derived override runs
        /// before the derived constructor's body.
        /// </summary>
        public ID3TagInfo(string pFilePath)
        {
            initTag(pFilePath);
        }

        public ID3Tag Tag
        {
            get { return mTag; }
        }

        public bool TagExist
        {
            get { return !ReferenceEquals(mTag, null); }
            // Setting true creates a tag only when none exists, keeping existing fields and
            // leaving mChanged alone. Setting false drops the tag and marks a change.
            set
            {
                if (value)
                {
                    if (!TagExist)
                        createTag();
                }
                else
                {
                    mTag = null;
                    mChanged = true;
                }
            }
        }

        public bool Changed
        {
            get { return mChanged; }
            set { mChanged = value; }
        }

        /// <summary>
        /// Copies only the two flags; the tag itself is not copied here.
        /// </summary>
        protected virtual void copyTo(ID3TagInfo pTarget)
        {
            pTarget.mChanged = mChanged;
            pTarget.mOriginalExist = mOriginalExist;
        }

        /// <summary>
        /// Throws when there is no tag. A known ID with a null field returns an empty string, while
        /// an unknown ID returns null, so callers can tell the two apart. COMM is an alias for
        /// Comment.
        /// </summary>
        public virtual string GetFieldValue(string pFieldID)
        {
            if (!TagExist)
                throw new ApplicationException("Tag not exist");

            string value;
            switch (pFieldID)
            {
                case "Album":
                    value = Tag.Album;
                    break;
                case "Artist":
                    value = Tag.Artist;
                    break;
                case "Title":
                    value = Tag.Title;
                    break;
                case "Comment":
                case "COMM":
                    value = Tag.Comments;
                    break;
                case "Year":
                    value = Tag.Year;
                    break;
                case "Genre":
                    value = Tag.Genre;
                    break;
                case "Track":
                    value = trackNumberToText(Tag.TrackNumber);
                    break;
                default:
                    return null;
            }
            return value ?? string.Empty;
        }

        public virtual bool SetFieldValue(string pFieldID, string pValue)
        {
            // Writing a field first makes sure a tag exists, so a file without one gains a tag.
            TagExist = true;
            // An empty string becomes null, which clears the field.
            if (pValue == string.Empty)
                pValue = null;

            switch (pFieldID)
            {
                case "Album":
                    Tag.Album = pValue;
                    break;
                case "Artist":
                    Tag.Artist = pValue;
                    break;
                case "Title":
                    Tag.Title = pValue;
                    break;
                case "Comment":
                case "COMM":
                    Tag.Comments = pValue;
                    break;
                case "Year":
                    Tag.Year = pValue;
                    break;
                case "Genre":
                    Tag.Genre = pValue;
                    break;
                case "Track":
                    // The text goes through textToTrackNumber, so invalid input stores 0.
                    Tag.TrackNumber = textToTrackNumber(pValue);
                    break;
                default:
                    // An unknown ID returns false without marking a change.
                    return false;
            }
            mChanged = true;
            return true;
        }

        /// <summary>
        /// Zero and negative numbers mean no track and show as empty text, so the 0 that
        /// textToTrackNumber gives for bad input reads back as "".
        /// </summary>
        protected static string trackNumberToText(int pTrackNum)
        {
            if (pTrackNum <= 0)
                return string.Empty;
            return pTrackNum.ToString();
        }

        /// <summary>
        /// Accepts only 0 to 255: "12" gives 12, while "", "abc", "-1" and "300" all give 0.
        /// </summary>
        protected static int textToTrackNumber(string pText)
        {
            if (string.IsNullOrEmpty(pText))
                return 0;

            int trackNum;
            if (!int.TryParse(pText, out trackNum))
                return 0;
            if (trackNum < 0 || trackNum > 255)
                return 0;
            return trackNum;
        }
    }
}
