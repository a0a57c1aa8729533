/*
 * Six format processors each produce one ID3 tag field as text by passing a fixed field key to the
 * inherited getID3Field: "Artist", "Track", "Title", "Album", "Year" and "Genre". They share one
 * category in their FpInfo attributes and differ only in that key, so each key must match a field
 * name that getID3Field understands.
 */
using SeldaVio.MFR.Props.ID3;

namespace SeldaVio.MFR.Format
{
    [FpInfo("Artist", @"MP3\ID3", "Use Artist info from ID3 tag of MP3 file", "id3-artist")]
    public class ID3ArtistFP : ID3FieldFP
	{
        /// <summary>
        /// Return artist name
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            return getID3Field("Artist");
        }
	}

    [FpInfo("Track Number", @"MP3\ID3", "Use Track number info from ID3 tag of MP3 file", "id3-track")]
    public class ID3TrackFP : ID3FieldFP
	{

        /// <summary>
        /// Return track number
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            // The key is "Track", not the display name "Track Number"; each Apply passes its own
            // key string, so changing the attribute text does not change which field is read.
            return getID3Field("Track");
        }
	}

    [FpInfo("Title", @"MP3\ID3", "Use Title info from ID3 tag of MP3 file", "id3-title")]
    public class ID3TitleFP : ID3FieldFP
	{
        /// <summary>
        /// Return title
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            return getID3Field("Title");
        }
	}

    [FpInfo("Album", @"MP3\ID3", "Use Album info from ID3 tag of MP3 file", "id3-album")]
    public class ID3AlbumFP : ID3FieldFP
	{
        /// <summary>
        /// return album
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            return getID3Field("Album");
        }
	}

    [FpInfo("Year", @"MP3\ID3", "Use Year info from ID3 tag of MP3 file", "id3-year")]
    public class ID3YearFP : ID3FieldFP
	{
        /// <summary>
        /// Return Year
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            return getID3Field("Year");
        }
	}

    [FpInfo("Genre", @"MP3\ID3", "Use Genre info from ID3 tag of MP3 file", "id3-genre")]
    public class ID3GenreFP : ID3FieldFP
	{
        /// <summary>
        /// Return genre
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            return getID3Field("Genre");
        }
    }
}
