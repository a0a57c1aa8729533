/*
 * Keeps the five FreeDB values (Title, Album, Artist, Year, Genre) as strings in memory for the
 * "FreeDB" property group. Values start empty on init and on each preview start. GetValue returns
 * the same field as GetInitialValue, and Apply writes nothing, so these values only feed other
 * processors and never reach a file.
 */
using System;

namespace SeldaVio.MFR.Props.ID3
{
    public class FreeDbPG : PropGroup
    {
        private string mTitle = null;
        private string mAlbum = null;
        private string mArtist = null;
        private string mYear = null;
        private string mGenre = null;

        protected override void onInitValues()
        {
            this.OnPreviewStarted();
        }

        /// <summary>
        /// Clearing to empty rather than null means a value not yet set by the FreeDB filter reads
        /// as an empty string.
        /// </summary>
        public override void OnPreviewStarted()
        {
            mTitle = string.Empty;
            mAlbum = string.Empty;
            mArtist = string.Empty;
            mYear = string.Empty;
            mGenre = string.Empty;
        }

        public override object GetInitialValue(string PropertyKey)
        {
            switch (PropertyKey)
            {
                case "Title":
                    return mTitle;
                case "Album":
                    return mAlbum;
                case "Artist":
                    return mArtist;
                case "Year":
                    return mYear;
                case "Genre":
                    return mGenre;
                default:
                    // Unknown keys throw here, while SetValue ignores them without error.
                    throw new NotSupportedException();
            }
        }

        public override object GetValue(string PropertyKey)
        {
            return this.GetInitialValue(PropertyKey);
        }

        public override void SetValue(string PropertyKey, object Value)
        {
            switch (PropertyKey)
            {
                case "Title":
                    // The value is cast to string, so a null value is stored and a non-string
                    // value throws InvalidCastException.
                    mTitle = (string)Value;
                    break;
                case "Album":
                    mAlbum = (string)Value;
                    break;
                case "Artist":
                    mArtist = (string)Value;
                    break;
                case "Year":
                    mYear = (string)Value;
                    break;
                case "Genre":
                    mGenre = (string)Value;
                    break;
            }
        }

        public override void Apply()
        {
        }
    }
}
