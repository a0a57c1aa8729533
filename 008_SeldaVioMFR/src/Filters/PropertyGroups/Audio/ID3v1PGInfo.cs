/*
 * Describes the MP3 ID3v1 property group and builds ID3v1PG for it. The group has a tag-existence
 * flag plus seven text fields, whose keys are the field IDs that ID3TagInfo maps.
 */
using System.Collections;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    public class ID3v1PGInfo : PropGroupInfo
    {
        public override void Init()
        {
            mOrderValue = 2;
            mID = "ID3v1";
            mName = "MP3 ID3v1";

            ArrayList pis = new ArrayList();

            // Id3PG maps Exist to TagExist rather than to a field, and it expects a bool for it.
            pis.Add(new PropInfo(mName, "Exist", "Tag Exist [ID3v1]", "Is V1 tag exist", PropertyType.Boolean, 20));
            pis.Add(new PropInfo(mName, "Artist", "Artist [ID3v1]", "Artist info in ID3v1 Tag (for MP3 file)", PropertyType.String, 110));
            pis.Add(new PropInfo(mName, "Title", "Title [ID3v1]", "Title info in ID3v1 Tag (for MP3 file)", PropertyType.String, 110));
            pis.Add(new PropInfo(mName, "Album", "Album [ID3v1]", "Album info in ID3v1 Tag (for MP3 file)", PropertyType.String, 110));
            pis.Add(new PropInfo(mName, "Year", "Year [ID3v1]", "Year info in ID3v1 Tag (for MP3 file)", PropertyType.String, 60));
            pis.Add(new PropInfo(mName, "Genre", "Genre [ID3v1]", "Genre info in ID3v1 Tag (for MP3 file)", PropertyType.String, 80));
            pis.Add(new PropInfo(mName, "Comment", "Comment [ID3v1]", "Comment info in ID3v1 Tag (for MP3 file)", PropertyType.String, 110));
            // Track is the only entry with UseNumericSort set. Its text is a number from 0 to 255
            // or empty, as produced by ID3TagInfo.
            var propInfo = new PropInfo(mName, "Track", "Track Number [ID3v1]", "Track number info in ID3v1 Tag (for MP3 file)", PropertyType.String, 40);
            propInfo.UseNumericSort = true;
            pis.Add(propInfo);

            // Entries keep the order in which they were added; unlike in AudioTagPgInfo, the list
            // is not sorted.
            mPropInfos = (PropInfo[])pis.ToArray(typeof(PropInfo));
        }

        public override PropertyGroup CreatePropertyGroup()
        {
            return new ID3v1PG();
        }
    }
}
