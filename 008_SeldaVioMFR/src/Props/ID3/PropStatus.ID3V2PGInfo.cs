/*
 * Declares the "ID3v2" property group: a boolean Exist, eight general fields, a block of fields
 * keyed by four-letter frame IDs, and a read-only sub-version field, each labelled with the "
 * [ID3v2]" suffix. UFID and the webpage frames are read-only text, and six fields use numeric
 * sorting. After the list is built, the frame block from TALB to TSOP is sorted with
 * PropertyInfoComparer, while the first nine entries and the final V2SubVersion keep their places.
 * CreatePropertyGroup returns an ID3v2PG.
 */
using System;

namespace SeldaVio.MFR.Props.ID3
{
    public class ID3v2PGInfo : PropGroupInfo
    {
        public override void Init()
        {
            // Order value 2 is shared with the ID3v1 and ID3 groups.
            mOrderValue = 2;
            // ID3RemoverFilter uses this ID with the "Exist" key when RemoveV2 is set.
            mID = "ID3v2";

            // Passed as the first argument of every PropInfo in this group.
            mName = "MP3: ID3v2";

            // An ArrayList is used so that the index returned by Add can mark where sorting
            // starts.
            System.Collections.ArrayList arrProps = new System.Collections.ArrayList();

            // Appended to every label in this group, e.g. "Composer [ID3v2]", which sets them
            // apart from same-named ID3v1 fields.
            string historyPostFix = " [ID3v2]";
            // Exist is the only Boolean property in this group; the rest are text types.
            arrProps.Add(new PropInfo(mName, "Exist", "Tag Exist" + historyPostFix, "Is V2 tag exist",
                PropertyType.Boolean, 20));

            // Appended to most descriptions, e.g. "Composer info in ID3v2 Tag (for MP3 file)";
            // Exist and V2SubVersion use their own text.
            string s1 = " info in ID3v2 Tag (for MP3 file)";
            // Artist through Track, at indices 1 to 7, share keys with the ID3v1 group and stay
            // ahead of the sorted frame block.
            arrProps.Add(new PropInfo(mName, "Artist", "Artist" + historyPostFix, "Artist" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "Title", "Title" + historyPostFix, "Title" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "Album", "Album" + historyPostFix, "Album" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "Year", "Year" + historyPostFix, "Year" + s1,
                PropertyType.Text, 60));
            arrProps.Add(new PropInfo(mName, "Genre", "Genre" + historyPostFix, "Genre" + s1,
                PropertyType.Text, 80));
            arrProps.Add(new PropInfo(mName, "Comment", "Comment" + historyPostFix, "Comment" + s1,
                PropertyType.Text, 110));

            // Track and TrackCount are numeric-sorted and sit at indices 7 and 8, before the
            // sorted range.
            PropInfo pi = new PropInfo(mName, "Track", "Track Number" + historyPostFix, "Track number" + s1,
                PropertyType.Text, 40);
            pi.UseNumericSort = true;
            arrProps.Add(pi);

            pi = new PropInfo(mName, "TrackCount", "Total Tracks" + historyPostFix, "Track count" + s1,
                PropertyType.Text, 40);
            pi.UseNumericSort = true;
            arrProps.Add(pi);

            // ArrayList.Add returns the new index, so iComp is 9 (Exist 0, Artist through Track 1
            // to 7, TrackCount 8); TALB opens the range sorted at the end.
            int iComp = arrProps.Add(new PropInfo(mName, "TALB", "Album/Movie/Show title" + historyPostFix, "Album/Movie/Show title" + s1,
                PropertyType.Text, 110));

            // TBPM is the first frame marked for numeric sorting; TPOS, TSIZ and TYER follow.
            pi = new PropInfo(mName, "TBPM", "BPM" + historyPostFix, "BPM (beats per minute)" + s1,
                PropertyType.Text, 40);
            pi.UseNumericSort = true; arrProps.Add(pi);

            // From here each key is a four-letter frame ID and its label is a readable frame name.
            arrProps.Add(new PropInfo(mName, "TCOM", "Composer" + historyPostFix, "Composer" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TCON", "Content type" + historyPostFix, "Content type" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TCOP", "Copyright Message" + historyPostFix, "Copyright message" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TDAT", "Recording Day & Month" + historyPostFix, "Recording Day & Month" + s1,
                PropertyType.Text, 40)); // Not listed in ID3v2.4

            arrProps.Add(new PropInfo(mName, "TDLY", "Playlist Delay" + historyPostFix, "Playlist Delay" + s1,
                PropertyType.Text, 60));
            arrProps.Add(new PropInfo(mName, "TENC", "Encoded By" + historyPostFix, "Encoded by" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TEXT", "Lyricist" + historyPostFix, "Lyricist/Text writer" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TFLT", "File Type" + historyPostFix, "File type" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TIT1", "Content Group Description" + historyPostFix, "Content group description" + s1,
                PropertyType.Text, 110));
            // TIT2 is also the default FrameID of ID3V2FieldFP, which reads its value under the
            // "MP3" group with a "V2_FID_" prefix.
            arrProps.Add(new PropInfo(mName, "TIT2", "Title/Songname/Content Description" + historyPostFix, "Title/songname/content description" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TIT3", "Subtitle/Description Refinement" + historyPostFix, "Subtitle/Description refinement" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TKEY", "Initial Key" + historyPostFix, "Initial key" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TLAN", "Language(s)" + historyPostFix, "Language(s)" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TLEN", "Length" + historyPostFix, "Length" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TMED", "Media Type" + historyPostFix, "Media type" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TOAL", "Original Album/Movie/Show Title" + historyPostFix, "Original album/movie/show title" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TOFN", "Original filename" + historyPostFix, "Original filename" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TOLY", "Original lyricist(s)/text writer(s)" + historyPostFix, "Original lyricist(s)/text writer(s)" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TOPE", "Original artist(s)/performer(s)" + historyPostFix, "Original artist(s)/performer(s)" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TORY", "Original release year" + historyPostFix, "Original release year" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TOWN", "File Owner" + historyPostFix, "File Owner" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TPE1", "Lead performer(s)/Soloist(s)" + historyPostFix, "Lead performer(s)/Soloist(s)" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TPE2", "Band/orchestra/accompaniment" + historyPostFix, "Band/orchestra/accompaniment" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TPE3", "Conductor/performer refinement" + historyPostFix, "Conductor/performer refinement" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TPE4", "Interpreted, remixed, or otherwise modified by" + historyPostFix, "Interpreted, remixed, or otherwise modified by" + s1,
                PropertyType.Text, 110));

            // Part of a set is numeric-sorted like TBPM.
            pi = new PropInfo(mName, "TPOS", "Part of a set" + historyPostFix, "Part of a set" + s1,
                PropertyType.Text, 40);
            pi.UseNumericSort = true; arrProps.Add(pi);

            arrProps.Add(new PropInfo(mName, "TPUB", "Publisher" + historyPostFix, "Publisher" + s1,
                PropertyType.Text, 110));
            // TRCK is plain text without the numeric flag, unlike the Track field above.
            arrProps.Add(new PropInfo(mName, "TRCK", "Track number/Position in set" + historyPostFix, "Track number/Position in set" + s1,
                PropertyType.Text, 40));
            arrProps.Add(new PropInfo(mName, "TRDA", "Recording dates" + historyPostFix, "Recording dates" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TRSN", "Internet radio station name" + historyPostFix, "Internet radio station name" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TRSO", "Internet radio station owner" + historyPostFix, "Internet radio station owner" + s1,
                PropertyType.Text, 110));

            pi = new PropInfo(mName, "TSIZ", "Size" + historyPostFix, "Size" + s1, PropertyType.Text, 40);
            pi.UseNumericSort = true; arrProps.Add(pi);


            arrProps.Add(new PropInfo(mName, "TSSE", "Software/Hardware and settings used for encoding" + historyPostFix, "Software/Hardware and settings used for encoding" + s1,
                PropertyType.Text, 110));

            // TYER is numeric-sorted, while the general Year field is not.
            pi = new PropInfo(mName, "TYER", "Year" + historyPostFix, "Year" + s1, PropertyType.Text, 40);
            pi.UseNumericSort = true; arrProps.Add(pi);

            // TXXX is editable text, unlike the identifier and webpage frames that follow.
            arrProps.Add(new PropInfo(mName, "TXXX", "User defined text" + historyPostFix, "User defined text" + s1,
                PropertyType.Text, 110));
            // UFID and the eight W frames after it are TextReadOnly.
            arrProps.Add(new PropInfo(mName, "UFID", "Unique file identifier" + historyPostFix, "Unique file identifier" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WCOM", "Commercial information" + historyPostFix, "Commercial information" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WCOP", "Copyright/Legal information webpage" + historyPostFix, "Copyright/Legal information" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WOAF", "Official audio file webpage" + historyPostFix, "Official audio file webpage" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WOAR", "Official artist/performer webpage" + historyPostFix, "Official artist/performer webpage" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WOAS", "Official audio source webpage" + historyPostFix, "Official audio source webpage" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WORS", "Official internet radio station homepage" + historyPostFix, "Official internet radio station homepage" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WPAY", "Payment webpage" + historyPostFix, "Payment" + s1,
                PropertyType.TextReadOnly, 110));
            arrProps.Add(new PropInfo(mName, "WPUB", "Publishers official webpage" + historyPostFix, "Publishers official webpage" + s1,
                PropertyType.TextReadOnly, 110));
            // The frames from TSST through TSOP are added after the webpage frames but fall inside
            // the sorted range, so the comparer decides where they end up.
            arrProps.Add(new PropInfo(mName, "TSST", "Set Subtitle" + historyPostFix, "Set Subtitle" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TMCL", "Musician Credits List" + historyPostFix, "Musician Credits List" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TIPL", "Involved People List" + historyPostFix, "Involved People List" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TMOO", "Mood" + historyPostFix, "Mood" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TDEN", "Encoding Time" + historyPostFix, "Encoding Time" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TDOR", "Original Release Time" + historyPostFix, "Original Release Time" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TDRC", "Recording Time" + historyPostFix, "Recording Time" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TDRL", "Release Time" + historyPostFix, "Release Time" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TDTG", "Tagging Time" + historyPostFix, "Tagging Time" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TSOA", "Album Sort Order" + historyPostFix, "Album Sort Order" + s1,
                PropertyType.Text, 110));
            arrProps.Add(new PropInfo(mName, "TSOP", "Performer Sort Order" + historyPostFix, "Performer Sort Order" + s1,
                PropertyType.Text, 110));
            // V2SubVersion is added last and lies outside the sort range, so it stays at the end
            // of the array.
            arrProps.Add(new PropInfo(mName, "V2SubVersion", "ID3v2 version" + historyPostFix, "ID3v2 tag sub version",
                PropertyType.TextReadOnly, 40));

            // With 67 entries the call is Sort(9, 57, ...): indices 9 to 65 (TALB to TSOP) are
            // ordered by PropertyInfoComparer, index 66 (V2SubVersion) is excluded by the trailing
            // minus one, and indices 0 to 8 keep insertion order. Adding an entry before TALB
            // shifts iComp automatically, but an entry added after V2SubVersion would pull
            // V2SubVersion into the sorted range and leave the new entry unsorted at the end.
            arrProps.Sort(iComp, arrProps.Count - iComp - 1, new PropertyInfoComparer());

            // The typed array keeps the order produced by the sort.
            mPropInfos = (PropInfo[])arrProps.ToArray(typeof(PropInfo));
        }

        /// <summary>
        /// Each call creates a new ID3v2PG, whose tag info comes from ID3v2TagInfo.
        /// </summary>
        public override PropGroup CreatePropertyGroup()
        {
            return new ID3v2PG();
        }
    }
}
