/*
 * Describes the ID3v2 property group. Init fills the group's ID, display name, order value and an
 * array of PropInfo entries, and CreatePropertyGroup makes a new ID3v2PG. The entries come in
 * three runs: nine named fields such as Artist and Track, then the standard frame IDs from TALB to
 * TSOP including the ID3v2.4 frames, then V2SubVersion. Only the standard run is sorted before the
 * list becomes mPropInfos, so the named fields stay first in written order and V2SubVersion stays
 * last. Keys are what other code passes as property keys; ID3V2SetterFilter, for example, reads
 * and sets ("ID3v2", FrameID).
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
	public class ID3v2PGInfo : PropGroupInfo
	{
		public override void Init()
		{
			// mID "ID3v2" is the group name that ID3V2SetterFilter passes to GetPropertyValue and
			// GetPropStatus. mOrderValue 2 is the same value Mp3PGInfo uses.
			mOrderValue = 2;
			mID = "ID3v2";
			mName = "MP3 ID3v2";

			// ArrayList.Add returns the new entry's index, and the TALB line below relies on that
			// to mark where sorting starts.
			System.Collections.ArrayList ar = new System.Collections.ArrayList();
			string tagPropertyTitle, tagDescription;
			PropInfo propInfo;

			// Both suffixes are appended to each entry's base text. For example, "Artist" becomes
			// the title "Artist [ID3v2]" and the description "Artist info in ID3v2 Tag (for MP3
			// file)".
			tagDescription = " info in ID3v2 Tag (for MP3 file)";
			tagPropertyTitle = " [ID3v2]";

			// Non-standard tags

			ar.Add(new PropInfo(mName, "Exist", "Tag Exist" + tagPropertyTitle, "Is V2 tag exist",
				PropertyType.TYPE_BOOL, 20));

			// Exist, above, is the only TYPE_BOOL entry, and its description skips the shared
			// suffix. The named fields from here on are TYPE_STRING_RENAMABLE.
			ar.Add(new PropInfo(mName, "Artist", "Artist" + tagPropertyTitle, "Artist" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "Title", "Title" + tagPropertyTitle, "Title" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "Album", "Album" + tagPropertyTitle, "Album" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// The final constructor argument varies per entry: 20 for Exist, 40 for short numeric
			// fields, 60 for Year and TDLY, 80 for Genre and 110 for most text fields.
			ar.Add(new PropInfo(mName, "Year", "Year" + tagPropertyTitle, "Year" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 60));

			ar.Add(new PropInfo(mName, "Genre", "Genre" + tagPropertyTitle, "Genre" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 80));

			ar.Add(new PropInfo(mName, "Comment", "Comment" + tagPropertyTitle, "Comment" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// Entries that need UseNumericSort are built through propInfo so the flag can be set
			// before Add. Track and TrackCount are the named fields handled this way.
			propInfo = new PropInfo(mName, "Track", "Track Number" + tagPropertyTitle, "Track number" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40);
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			propInfo = new PropInfo(mName, "TrackCount", "Total Tracks" + tagPropertyTitle, "Track count" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40);
			propInfo.UseNumericSort = true;
			// Add stores the flagged object, so reusing the propInfo variable for the next entry
			// does not disturb this one.
			ar.Add(propInfo);

			// Standad tags

			#region Standard tags

			int lastStandardIndex = ar.Add(new PropInfo(mName, "TALB", "Album/Movie/Show title" + tagPropertyTitle,
				"Album/Movie/Show title" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// lastStandardIndex holds TALB's position, 9, because the nine named entries before it
			// fill indices 0 to 8.
			propInfo = new PropInfo(mName, "TBPM", "BPM" + tagPropertyTitle, "BPM (beats per minute)" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40);
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			// COMM gets the same title as the named Comment entry, so only the keys tell the pair
			// apart.
			ar.Add(new PropInfo(mName, "COMM", "Comment" + tagPropertyTitle, "Comment" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TCOM", "Composer" + tagPropertyTitle, "Composer" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TCON", "Content type" + tagPropertyTitle, "Content type" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TCOP", "Copyright Message" + tagPropertyTitle, "Copyright message" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TDAT", "Recording Day & Month" + tagPropertyTitle, "Recording Day & Month" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40));

			ar.Add(new PropInfo(mName, "TDLY", "Playlist Delay" + tagPropertyTitle, "Playlist Delay" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 60));

			ar.Add(new PropInfo(mName, "TENC", "Encoded By" + tagPropertyTitle, "Encoded by" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TEXT", "Lyricist" + tagPropertyTitle, "Lyricist/Text writer" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TFLT", "File Type" + tagPropertyTitle, "File type" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TIT1", "Content Group Description" + tagPropertyTitle, "Content group description" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// TIT2 is the frame that ID3V2SetterFilter's constructor selects by default. The
			// setter's editor lists its fields from ID3V2FieldFPEditor, not from this array.
			ar.Add(new PropInfo(mName, "TIT2", "Title/Songname/Content Description" + tagPropertyTitle,
				"Title/songname/content description" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TIT3", "Subtitle/Description Refinement" + tagPropertyTitle,
				"Subtitle/Description refinement" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TKEY", "Initial Key" + tagPropertyTitle, "Initial key" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TLAN", "Language(s)" + tagPropertyTitle, "Language(s)" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TLEN", "Length" + tagPropertyTitle, "Length" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TMED", "Media Type" + tagPropertyTitle, "Media type" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TOAL", "Original Album/Movie/Show Title" + tagPropertyTitle,
				"Original album/movie/show title" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TOFN", "Original filename" + tagPropertyTitle, "Original filename" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TOLY", "Original lyricist(s)/text writer(s)" + tagPropertyTitle,
				"Original lyricist(s)/text writer(s)" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TOPE", "Original artist(s)/performer(s)" + tagPropertyTitle,
				"Original artist(s)/performer(s)" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TORY", "Original release year" + tagPropertyTitle, "Original release year" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TOWN", "File Owner" + tagPropertyTitle, "File Owner" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TPE1", "Lead performer(s)/Soloist(s)" + tagPropertyTitle,
				"Lead performer(s)/Soloist(s)" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TPE2", "Band/orchestra/accompaniment" + tagPropertyTitle,
				"Band/orchestra/accompaniment" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TPE3", "Conductor/performer refinement" + tagPropertyTitle,
				"Conductor/performer refinement" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TPE4", "Interpreted, remixed, or otherwise modified by" + tagPropertyTitle,
				"Interpreted, remixed, or otherwise modified by" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			propInfo = new PropInfo(mName, "TPOS", "Part of a set" + tagPropertyTitle,
				"Part of a set" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40);
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			ar.Add(new PropInfo(mName, "TPUB", "Publisher" + tagPropertyTitle, "Publisher" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// TRCK is not marked UseNumericSort, unlike Track, TPOS, TSIZ and TYER.
			ar.Add(new PropInfo(mName, "TRCK", "Track number/Position in set" + tagPropertyTitle, "Track number/Position in set" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40));

			ar.Add(new PropInfo(mName, "TRDA", "Recording dates" + tagPropertyTitle, "Recording dates" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TRSN", "Internet radio station name" + tagPropertyTitle, "Internet radio station name" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TRSO", "Internet radio station owner" + tagPropertyTitle,
				"Internet radio station owner" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			propInfo = new PropInfo(mName, "TSIZ", "Size" + tagPropertyTitle, "Size" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40);
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			ar.Add(new PropInfo(mName, "TSSE", "Software/Hardware and settings used for encoding" + tagPropertyTitle,
				"Software/Hardware and settings used for encoding" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// TYER is marked UseNumericSort while the named Year entry is not, although both show
			// the title "Year [ID3v2]".
			propInfo = new PropInfo(mName, "TYER", "Year" + tagPropertyTitle, "Year" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 40);
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			ar.Add(new PropInfo(mName, "TXXX", "User defined text" + tagPropertyTitle, "User defined text" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// From UFID through WPUB the type is TYPE_STRING rather than TYPE_STRING_RENAMABLE.
			ar.Add(new PropInfo(mName, "UFID", "Unique file identifier" + tagPropertyTitle, "Unique file identifier" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WCOM", "Commercial information" + tagPropertyTitle, "Commercial information" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WCOP", "Copyright/Legal information webpage" + tagPropertyTitle,
				"Copyright/Legal information" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WOAF", "Official audio file webpage" + tagPropertyTitle, "Official audio file webpage" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WOAR", "Official artist/performer webpage" + tagPropertyTitle,
				"Official artist/performer webpage" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WOAS", "Official audio source webpage" + tagPropertyTitle, "Official audio source webpage" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WORS", "Official internet radio station homepage" + tagPropertyTitle,
				"Official internet radio station homepage" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WPAY", "Payment webpage" + tagPropertyTitle, "Payment" + tagDescription,
				PropertyType.TYPE_STRING, 110));

			ar.Add(new PropInfo(mName, "WPUB", "Publishers official webpage" + tagPropertyTitle, "Publishers official webpage" + tagDescription,
				PropertyType.TYPE_STRING, 110));


			// ID3v2.4 Tags
			ar.Add(new PropInfo(mName, "TSST", "Set Subtitle" + tagPropertyTitle, "Set Subtitle" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			// The ID3v2.4 frames sit inside the standard run, so the sort mixes them with the
			// older frames instead of leaving them at the end.
			ar.Add(new PropInfo(mName, "TMCL", "Musician Credits List" + tagPropertyTitle,
				"Musician Credits List" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TIPL", "Involved People List" + tagPropertyTitle, "Involved People List" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TMOO", "Mood" + tagPropertyTitle, "Mood" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TDEN", "Encoding Time" + tagPropertyTitle, "Encoding Time" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TDOR", "Original Release Time" + tagPropertyTitle, "Original Release Time" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TDRC", "Recording Time" + tagPropertyTitle, "Recording Time" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TDRL", "Release Time" + tagPropertyTitle, "Release Time" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TDTG", "Tagging Time" + tagPropertyTitle, "Tagging Time" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TSOA", "Album Sort Order" + tagPropertyTitle, "Album Sort Order" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			ar.Add(new PropInfo(mName, "TSOP", "Performer Sort Order" + tagPropertyTitle, "Performer Sort Order" + tagDescription,
				PropertyType.TYPE_STRING_RENAMABLE, 110));

			#endregion

			// V2SubVersion is the only entry added after the standard run, and its description has
			// no shared suffix.
			ar.Add(new PropInfo(mName, "V2SubVersion", "ID3v2 version" + tagPropertyTitle,
				"ID3v2 tag sub version",
				PropertyType.TYPE_STRING, 40));

			// Sort standard tags
			ar.Sort(lastStandardIndex, ar.Count - lastStandardIndex - 1, new PropertyInfoComparer());

			// The sort above covers Count - lastStandardIndex - 1 entries starting at
			// lastStandardIndex. With 68 entries that is 68 - 9 - 1 = 58, indices 9 to 66, which
			// are exactly the standard frames, so V2SubVersion keeps index 67. The -1 assumes
			// exactly one entry after the standard run; adding more there changes which entries
			// get sorted. ToArray copies the list into mPropInfos in the order
			// PropertyInfoComparer produced.
			mPropInfos = (PropInfo[])ar.ToArray(typeof(PropInfo));
		}

		public override PropertyGroup CreatePropertyGroup()
		{
			// Each call returns a new ID3v2PG instance.
			return new ID3v2PG();
		}
	}
}
