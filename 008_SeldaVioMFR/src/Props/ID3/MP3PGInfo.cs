/*
 * Builds the descriptor list for the MP3 property group and supplies the MP3PG object that serves
 * those properties' values. Init adds PropInfo entries in five sets whose key prefixes drive
 * MP3PG.GetFieldInfo: unprefixed keys go to the combined ID3 lookup, "V1_" and "V2_" keys go to
 * one tag version, the "V2_FID_" entries are V2 keys as well, and "MP_" keys go to
 * GetMpegFieldValue. After all entries are added, two index ranges are sorted and the list is
 * frozen into mPropInfos. CreatePropertyGroup hands out a fresh MP3PG on every call.
 */
using System;
using System.Collections;

namespace SeldaVio.MFR.Props.ID3
{
   /// <summary>
   /// MP3 Proerties group info
   /// </summary>
   public class MP3PGInfo : PropGroupInfo
   {
      /// <summary>
      /// Setting up property group information
      /// </summary>
      public override void Init()
      {
         mOrderValue = 2;
         mID = "MP3";
         mName = "MP3";

         // Entries are collected in an untyped ArrayList so index ranges can be sorted separately
         // before conversion to a typed array at the end.
         ArrayList arrPI = new ArrayList();

         // Default properties
         PropInfo pi;
         string sToolTip;
         string sDispName;
         string sCaption;

         // Each entry's texts are built by concatenation: for Track, the display name is "Track
         // Number [ID3]" and the tooltip is "Track number info in ID3v2 or ID3v1 Tag (for MP3
         // file)".
         sToolTip = " info in ID3v2 or ID3v1 Tag (for MP3 file)";
         sDispName = " [ID3]";
         sCaption = "MP3: ID3";

         // "Track" has no V1_/V2_/MP_ prefix, so GetFieldInfo classes it as TagVersion.Default
         // with the whole key as field ID, and MP3PG asks for the combined value rather than a
         // single tag.
         pi = new PropInfo( sCaption, "Track", "Track Number" + sDispName, "Track number" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         // pi is reused for later entries; the list keeps a reference to this object, so
         // reassigning pi afterwards does not affect the entry already added.
         pi.UseNumericSort = true;
         arrPI.Add( pi );
         
         arrPI.Add( new PropInfo( sCaption, "Artist", "Artist" + sDispName, "Artist" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "Title", "Title" + sDispName, "Title" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "Album", "Album" + sDispName, "Album" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "Year", "Year" + sDispName, "Year" + sToolTip, PropertyType.EditBox, 60 ) );
         arrPI.Add( new PropInfo( sCaption, "Genre", "Genre" + sDispName, "Genre" + sToolTip, PropertyType.EditBox, 80 ) );
         arrPI.Add( new PropInfo( sCaption, "Comment", "Comment" + sDispName, "Comment" + sToolTip, PropertyType.EditBox, 110 ) );

         // Reassigning the three strings only affects entries created from here on; earlier
         // entries already hold their concatenated text.
         sToolTip = " info in ID3v1 Tag (for MP3 file)";
         sDispName = " [ID3v1]";
         sCaption = "MP3: ID3v1";

         pi = new PropInfo( sCaption, "V1_Track", "Track Number" + sDispName, "Track number" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);

         // The field part "Exist" is special in MP3PG: reading it returns a bool from IsTagExist,
         // and setting it to false makes SetValue call DeleteTag for V1, while true leaves the tag
         // alone.
         arrPI.Add( new PropInfo( sCaption, "V1_Exist", "Tag Exist" + sDispName, "Is V1 tag rxist", PropertyType.CheckBox, 20 ) );
         arrPI.Add( new PropInfo( sCaption, "V1_Artist", "Artist" + sDispName, "Artist" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "V1_Title", "Title" + sDispName, "Title" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "V1_Album", "Album" + sDispName, "Album" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "V1_Year", "Year" + sDispName, "Year" + sToolTip, PropertyType.EditBox, 60 ) );
         arrPI.Add( new PropInfo( sCaption, "V1_Genre", "Genre" + sDispName, "Genre" + sToolTip, PropertyType.EditBox, 80 ) );
         arrPI.Add( new PropInfo( sCaption, "V1_Comment", "Comment" + sDispName, "Comment" + sToolTip, PropertyType.EditBox, 110 ) );

         sToolTip = " info in ID3v2 Tag (for MP3 file)";
         sDispName = " [ID3v2]";
         sCaption = "MP3: ID3v2";
         // Same Exist handling as V1_Exist, but for the V2 tag. Insertion order within this first
         // block does not matter, because the whole block up to nNextStartIndex is sorted below.
         arrPI.Add( new PropInfo( sCaption, "V2_Exist", "Tag Exist" + sDispName, "Is V2 tag rxist", PropertyType.CheckBox, 20 ) );
         
         pi = new PropInfo( sCaption, "V2_Track", "Track Number" + sDispName, "Track number" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);

         // TrackCount is reached through the V2 tag only; there is no matching V1 or unprefixed
         // entry.
         pi = new PropInfo( sCaption, "V2_TrackCount", "Track Count" + sDispName, "Track count" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);
         
         arrPI.Add( new PropInfo( sCaption, "V2_Artist", "Artist" + sDispName, "Artist" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "V2_Title", "Title" + sDispName, "Title" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "V2_Album", "Album" + sDispName, "Album" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, "V2_Year", "Year" + sDispName, "Year" + sToolTip, PropertyType.EditBox, 60 ) );
         arrPI.Add( new PropInfo( sCaption, "V2_Genre", "Genre" + sDispName, "Genre" + sToolTip, PropertyType.EditBox, 80 ) );
         arrPI.Add( new PropInfo( sCaption, "V2_Comment", "Comment" + sDispName, "Comment" + sToolTip, PropertyType.EditBox, 110 ) );

         // V2 fields
         string sFIDPrefix = "V2_FID_";

         // sort default properties as done
         int nNextStartIndex = arrPI.Add(new PropInfo( sCaption, sFIDPrefix + "TALB", "Album/Movie/Show title" + sDispName, "Album/Movie/Show title" + sToolTip, PropertyType.EditBox, 110 ) ); 
            // sorted, start next group from this index
         pi = new PropInfo( sCaption, sFIDPrefix + "TBPM", "BPM" + sDispName, "BPM (beats per minute)" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);
         // GetFieldInfo strips just the three-character "V2_" prefix, so "V2_FID_TCOM" reaches the
         // V2 lookup as field "FID_TCOM".
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TCOM", "Composer" + sDispName, "Composer" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TCON", "Content type" + sDispName, "Content type" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TCOP", "Copyright Message" + sDispName, "Copyright message" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TDAT", "Recording Day & Month" + sDispName, "Recording Day & Month" + sToolTip, PropertyType.EditBox, 40 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TENC", "Encoded By" + sDispName, "Encoded by" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TEXT", "Lyricist" + sDispName, "Lyricist/Text writer" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TFLT", "File Type" + sDispName, "File type" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TIT1", "Content Group Description" + sDispName, "Content group description" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TIT2", "Title/Songname/Content Description" + sDispName, "Title/songname/content description" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TIT3", "Subtitle/Description Refinement" + sDispName, "Subtitle/Description refinement" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TKEY", "Initial Key" + sDispName, "Initial key" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TLAN", "Language(s)" + sDispName, "Language(s)" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TMED", "Media Type" + sDispName, "Media type" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TOAL", "Original Album/Movie/Show Title" + sDispName, "Original album/movie/show title" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TOFN", "Original filename" + sDispName, "Original filename" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TOLY", "Original lyricist(s)/text writer(s)" + sDispName, "Original lyricist(s)/text writer(s)" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TOPE", "Original artist(s)/performer(s)" + sDispName, "Original artist(s)/performer(s)" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TORY", "Original release year" + sDispName, "Original release year" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TPE1", "Lead performer(s)/Soloist(s)" + sDispName, "Lead performer(s)/Soloist(s)" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TPE2", "Band/orchestra/accompaniment" + sDispName, "Band/orchestra/accompaniment" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TPE3", "Conductor/performer refinement" + sDispName, "Conductor/performer refinement" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TPE4", "Interpreted, remixed, or otherwise modified by" + sDispName, "Interpreted, remixed, or otherwise modified by" + sToolTip, PropertyType.EditBox, 110 ) );
         pi = new PropInfo( sCaption, sFIDPrefix + "TPOS", "Part of a set" + sDispName, "Part of a set" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TPUB", "Publisher" + sDispName, "Publisher" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TRCK", "Track number/Position in set" + sDispName, "Track number/Position in set" + sToolTip, PropertyType.EditBox, 40 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TRDA", "Recording dates" + sDispName, "Recording dates" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TRSN", "Internet radio station name" + sDispName, "Internet radio station name" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TRSO", "Internet radio station owner" + sDispName, "Internet radio station owner" + sToolTip, PropertyType.EditBox, 110 ) );
         pi = new PropInfo( sCaption, sFIDPrefix + "TSIZ", "Size" + sDispName, "Size" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TSRC", "ISRC (international standard recording code)" + sDispName, "ISRC (international standard recording code)" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TSSE", "Software/Hardware and settings used for encoding" + sDispName, "Software/Hardware and settings used for encoding" + sToolTip, PropertyType.EditBox, 110 ) );
         // Year appears both as the V2_Year entry and as this raw TYER frame entry; each has its
         // own key.
         pi = new PropInfo( sCaption, sFIDPrefix + "TYER", "Year" + sDispName, "Year" + sToolTip, SeldaVio.MFR.Props.PropertyType.EditBox, 40 );
         pi.UseNumericSort = true;
         arrPI.Add( pi);
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "TXXX", "User defined text" + sDispName, "User defined text" + sToolTip, PropertyType.EditBox, 110 ) );
         // Unlike the other frame entries, this one uses PropertyType.TextBox, the same type used
         // by the MP_ entries.
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "UFID", "Unique file identifier" + sDispName, "Unique file identifier" + sToolTip, PropertyType.TextBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "USER", "Terms of use" + sDispName, "Terms of use" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "USLT", "Unsychronized lyric/text transcription" + sDispName, "Unsychronized lyric/text transcription" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WCOM", "Commercial information" + sDispName, "Commercial information" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WCOP", "Copyright/Legal information webpage" + sDispName, "Copyright/Legal information" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WOAF", "Official audio file webpage" + sDispName, "Official audio file webpage" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WOAR", "Official artist/performer webpage" + sDispName, "Official artist/performer webpage" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WOAS", "Official audio source webpage" + sDispName, "Official audio source webpage" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WORS", "Official internet radio station homepage" + sDispName, "Official internet radio station homepage" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WPAY", "Payment webpage" + sDispName, "Payment" + sToolTip, PropertyType.EditBox, 110 ) );
         arrPI.Add( new PropInfo( sCaption, sFIDPrefix + "WPUB", "Publishers official webpage" + sDispName, "Publishers official webpage" + sToolTip, PropertyType.EditBox, 110 ) );

         // Only the caption and display name change for the MPEG set; the tooltips for these
         // entries are given inline, so sToolTip is not reassigned.
         sCaption = "MP3: MPEG";
         sDispName = " [MP3]";

         // The text after "MP_" must exactly equal a case in MP3PG.GetMpegFieldValue, which
         // compares with ==; an unknown field there throws NotSupportedException. Only the prefix
         // itself is matched case-insensitively. TagVersions returns "1", "2", "1, 2" or an empty
         // string.
         arrPI.Add( new PropInfo( sCaption, "MP_TagVersions", "Tag Versions" + sDispName, "Versions of found tags in MP3 file", SeldaVio.MFR.Props.PropertyType.TextBox, 40 ) );

         // The next line flags the entry just added via arrPI[arrPI.Count-1], which has the same
         // effect as setting UseNumericSort on a named pi.
         arrPI.Add( new PropInfo( sCaption, "MP_Bitrate", "Bitrate" + sDispName, "MP3 file Bitrate", SeldaVio.MFR.Props.PropertyType.TextBox, 40 ) );
         ((PropInfo)arrPI[arrPI.Count-1]).UseNumericSort = true; 

         arrPI.Add( new PropInfo( sCaption, "MP_Copyright", "Copyright" + sDispName, "MP3 file copyrighted", SeldaVio.MFR.Props.PropertyType.TextBox, 40 ) );
         // Duration is returned as the string from GetDuration, unlike the Frequency, Layer, Level
         // and Mode entries, which use ToString on first-frame fields.
         arrPI.Add( new PropInfo( sCaption, "MP_Duration", "Duration" + sDispName, "MP3 file duration", SeldaVio.MFR.Props.PropertyType.TextBox, 60 ) );
         arrPI.Add( new PropInfo( sCaption, "MP_Frequency", "Frequency" + sDispName, "MP3 file frequency", SeldaVio.MFR.Props.PropertyType.TextBox, 40 ) );
         ((PropInfo)arrPI[arrPI.Count-1]).UseNumericSort = true; 

         arrPI.Add( new PropInfo( sCaption, "MP_Layer", "Layer" + sDispName, "MP3 file layer", SeldaVio.MFR.Props.PropertyType.TextBox, 60 ) );
         arrPI.Add( new PropInfo( sCaption, "MP_Level", "Level" + sDispName, "MP3 file level", SeldaVio.MFR.Props.PropertyType.TextBox, 60 ) );
         arrPI.Add( new PropInfo( sCaption, "MP_Mode", "Mode" + sDispName, "MP3 file mode", SeldaVio.MFR.Props.PropertyType.TextBox, 50 ) );
         // Returns "Yes" when a VBR header was found and "No" otherwise.
         arrPI.Add( new PropInfo( sCaption, "MP_VBR", "VBR" + sDispName, "MP3 file VBR encoded", SeldaVio.MFR.Props.PropertyType.TextBox, 40 ) );

         // Returns an empty string when no VBR header exists or it carries no quality rating, so
         // numeric sorting must tolerate empty values.
         arrPI.Add( new PropInfo( sCaption, "MP_VBRQuality", "VBR Quality" + sDispName, "For VBR encoding: rating of the quality of the encoding. 0 - 100.", SeldaVio.MFR.Props.PropertyType.TextBox, 40 ) );
         ((PropInfo)arrPI[arrPI.Count-1]).UseNumericSort = true; 

         // sort V1/V2/MPEG parts
         arrPI.Sort( 0, nNextStartIndex, new SeldaVio.MFR.Props.PropertyInfoComparer() );
         // nNextStartIndex is the index of the TALB entry: 7 unprefixed, 8 V1 and 9 V2 entries
         // precede it, so it is 24. The first sort covers indexes 0 to 23. The second starts at 24
         // and sorts Count - 24 - 10 entries. With 80 entries in total, that is exactly the 46
         // V2_FID_ entries, leaving the 10 MP_ entries in insertion order. The constant 10 must
         // equal the number of MP_ entries; adding one without changing it would pull an MP_ entry
         // into the frame sort.
         arrPI.Sort( nNextStartIndex, arrPI.Count - nNextStartIndex - 10, new SeldaVio.MFR.Props.PropertyInfoComparer()  );

         // Every element added is a PropInfo, so the typed conversion succeeds; the final array
         // order is the sorted order produced above.
         mPropInfos = (PropInfo[])arrPI.ToArray(typeof(PropInfo) );
      } 

      /// <summary>
      /// Property group creation function
      /// </summary>
      public override PropGroup CreatePropertyGroup()
      {
         // Each call returns a new, unread group. MP3PG.Init passes the item to base.Init, and
         // ReadValues then reads the file through mRI, so Init has to come before ReadValues.
         return new MP3PG();
      }

   }
}
