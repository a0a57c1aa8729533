/*
 * Declares the "ID3" property group, whose display name is "MP3: ID3v1", with a boolean "Exist"
 * and seven string fields, each label suffixed with " [ID3]". It creates DefaultID3PG instances,
 * and the array order follows the Add calls.
 */
namespace SeldaVio.MFR.Props.ID3
{
    public class DefaultID3PGInfo : PropGroupInfo
    {
        public override void Init()
        {
            mOrderValue = 2;
            mID = "ID3";
            // This is the same display name as the "ID3v1" group; only the ID "ID3" tells them
            // apart.
            mName = "MP3: ID3v1";

            System.Collections.ArrayList arrProps = new System.Collections.ArrayList();

            string historyPostFix = " [ID3]";
            arrProps.Add(new PropInfo(mName, "Exist", "Tag Exist" + historyPostFix, "Is V1 tag exist",
                PropertyType.Boolean, 20));

            // Shared description tail, so e.g. "Artist" reads "Artist info in ID3v1 or ID3v2 Tag
            // (for MP3 file)".
            string s1 = " info in ID3v1 or ID3v2 Tag (for MP3 file)";
            arrProps.Add(new PropInfo(mName, "Artist", "Artist" + historyPostFix, "Artist" + s1,
                PropertyType.String, 110));
            arrProps.Add(new PropInfo(mName, "Title", "Title" + historyPostFix, "Title" + s1,
                PropertyType.String, 110));
            arrProps.Add(new PropInfo(mName, "Album", "Album" + historyPostFix, "Album" + s1,
                PropertyType.String, 110));
            arrProps.Add(new PropInfo(mName, "Year", "Year" + historyPostFix, "Year" + s1,
                PropertyType.String, 60));
            arrProps.Add(new PropInfo(mName, "Genre", "Genre" + historyPostFix, "Genre" + s1,
                PropertyType.String, 80));
            arrProps.Add(new PropInfo(mName, "Comment", "Comment" + historyPostFix, "Comment" + s1,
                PropertyType.String, 110));
            PropInfo pi = new PropInfo(mName, "Track", "Track Number" + historyPostFix, "Track number" + s1,
                PropertyType.String, 40);
            // Only Track is flagged for numeric sorting here.
            pi.UseNumericSort = true;
            arrProps.Add(pi);

            // The untyped list is copied into a PropInfo array, keeping insertion order.
            mPropInfos = (PropInfo[])arrProps.ToArray(typeof(PropInfo));
        }

        public override PropGroup CreatePropertyGroup()
        {
            return new DefaultID3PG();
        }
    }
}
