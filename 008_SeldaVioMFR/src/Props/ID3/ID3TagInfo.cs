/*
 * Wraps an ID3Sharp tag read from one file and lets callers read and write its common fields by
 * string key. Subclasses supply how a tag is read (initTag), created (createTag), written or
 * removed (ApplyChanges) and cloned. Two flags travel with the tag: mChanged marks pending edits
 * and mOriginalExist records whether the file had the tag, so a subclass's ApplyChanges can tell
 * whether to write, remove or skip. Field keys the base does not know come back as null or false
 * so a subclass can handle them.
 */
using System;

using ID3Sharp;

namespace SeldaVio.MFR.Props.ID3
{
    public abstract class ID3TagInfo : ICloneable
    {
        #region Members

        /// <summary>
        /// Set by field writes and by tag removal; the ID3v2 ApplyChanges returns early while it is
        /// false and clears it after writing or removing.
        /// </summary>
        protected bool mChanged;
        protected bool mOriginalExist;

        protected ID3Tag mTag;

        #endregion //Members

        #region Methods

        public abstract void ApplyChanges(string pFileName);

        protected abstract void initTag(string pFilePath);

        protected abstract void createTag();

        public abstract object Clone();

        #endregion

		#region Constructor

        public ID3TagInfo()
        {
            mOriginalExist = false;
            mTag = null;
        }

        /// <summary>
        /// initTag is dispatched virtually from here, so the subclass override runs before the
        /// subclass constructor body and may rely only on what it sets itself.
        /// </summary>
        public ID3TagInfo(string pFilePath)
        {
            initTag(pFilePath);
        }

		#endregion
        #region Properties

        public ID3Tag Tag
        {
            get { return mTag; }
        }

        public bool TagExist
        {
            get { return mTag != null; }
            // Setting true creates a tag only when none exists; setting false drops the tag and
            // marks a change so a later ApplyChanges can remove it from the file.
            set
            {
                if (value)
                {
                    if (!TagExist)
                    {
                        createTag();
                    }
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

        #endregion //Properties

        #region Virtual Methods

        protected virtual void copyTo(ID3TagInfo pTarget)
        {
            // base class copy
            pTarget.mChanged = mChanged;
            pTarget.mOriginalExist = mOriginalExist;
        }

        /// <summary>
        /// Get a string representation of a field.
        /// If the field given is not recognized, null is returned,
        /// and the derived class must handle it.
        /// </summary>
        /// <param name="pFieldID"></param>
        /// <returns></returns>
        public virtual string GetFieldValue(string pFieldID)
        {
            if (!TagExist)
                throw new ApplicationException("Tag not exist");

            string fieldValue;
            switch (pFieldID)
            {
                case "Album":
                    fieldValue = Tag.Album;
                    break;
                case "Artist":
                    fieldValue = Tag.Artist;
                    break;
                case "Title":
                    fieldValue = Tag.Title;
                    break;
                case "Comment":
                    fieldValue = Tag.Comments;
                    break;
                case "Year":
                    fieldValue = Tag.Year;
                    break;
                case "Genre":
                    fieldValue = Tag.Genre;
                    break;
                case "Track":
                    fieldValue = trackNumberToText(Tag.TrackNumber);
                    break;
                default:
                    // Null here means an unknown key, which differs from an empty field; a known
                    // field that is null comes back as an empty string.
                    return null;
            }
            if (fieldValue == null)
                fieldValue = string.Empty;

            return fieldValue;
        }

        /// <summary>
        /// Set a field using a string value.
        /// Returns false if the field is not recognized,
        /// so that the derived class can handle it.
        /// </summary>
        /// <param name="pFieldID"></param>
        /// <param name="pValue"></param>
        public virtual bool SetFieldValue(string pFieldID, string pValue)
        {
            // Every call first makes sure a tag exists, so even an unknown key can leave a newly
            // created tag behind before false is returned.
            TagExist = true;
            // An empty string is stored as null, which clears the field.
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
                    Tag.Comments = pValue;
                    break;
                case "Year":
                    Tag.Year = pValue;
                    break;
                case "Genre":
                    Tag.Genre = pValue;
                    break;
                case "Track":
                    Tag.TrackNumber = textToTrackNumber(pValue);
                    break;
                default:
                    // field not recognized
                    return false;
            }

            mChanged = true;
            return true;
        }

        #endregion // Virtual Methods

        #region Static Help Methods

        protected static string trackNumberToText(int pTrackNum)
        {
            // Zero or a negative number means no track number and shows as an empty string.
            if (pTrackNum <= 0)
                return string.Empty;
            return pTrackNum.ToString();
        }

        protected static int textToTrackNumber(string pText)
        {
            // default 0 if we can't convert it to a proper byte number
            if (pText == null || pText == string.Empty)
                return 0;

            // Examples: "7" gives 7; "300" is outside the 0 to 255 range and gives 0; "abc" makes
            // int.Parse throw and the catch gives 0.
            try
            {
                int n = int.Parse(pText);
                if (n < 0 || n > 255)
                    return 0;
                return n;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion // Static Help Methods
    }
}
