/*
 * Holds five text fields (Title, Album, Artist, Year and Genre) in memory only: values that are
 * set are read back unchanged, and Apply writes nothing. The fields are reset to empty strings at
 * init and at the start of every preview, so a value lasts for one preview at most.
 */
using System;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    public class FreeDbPG : PropertyGroup
    {
        private string mTitle;
        private string mAlbum;
        private string mArtist;
        private string mYear;
        private string mGenre;

        protected override void onInit()
        {
            OnPreviewStarted();
        }

        public override void OnPreviewStarted()
        {
            mTitle = string.Empty;
            mAlbum = string.Empty;
            mArtist = string.Empty;
            mYear = string.Empty;
            mGenre = string.Empty;
        }

        public override object GetInitialValue(string pPropertyKey)
        {
            // GetValue returns the same fields, so a value set during a preview is also reported
            // as the initial value. An unknown key throws NotSupportedException.
            if (pPropertyKey == "Title")
                return mTitle;
            if (pPropertyKey == "Album")
                return mAlbum;
            if (pPropertyKey == "Artist")
                return mArtist;
            if (pPropertyKey == "Year")
                return mYear;
            if (pPropertyKey == "Genre")
                return mGenre;
            throw new NotSupportedException(); 
        }

        public override object GetValue(string PropertyKey)
        {
            return GetInitialValue(PropertyKey);
        }

        public override void SetValue(string PropertyKey, object Value)
        {
            // The cast throws InvalidCastException for a non-string value. A null value is stored
            // as null, and an unknown key is ignored without error.
            if (PropertyKey == "Title")
            {
                mTitle = (string)Value; 
                return;
            }
            if (PropertyKey == "Album")
            {
                mAlbum = (string)Value;
                return;
            }
            if (PropertyKey == "Artist")
            {
                mArtist = (string)Value;
                return;
            }
            if (PropertyKey == "Year")
            {
                mYear = (string)Value;
                return;
            }
            if (PropertyKey == "Genre")
            {
                mGenre = (string)Value;
                return;
            }
            
        }

        public override void Apply()
        {
        }

    }
}
