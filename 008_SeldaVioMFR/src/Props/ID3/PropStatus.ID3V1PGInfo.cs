/*
 * ID3v1PG plugs an ID3v1TagInfo, built from the item's full name, into the shared Id3PG behaviour.
 * ID3v1PGInfo declares the "ID3v1" group with a boolean Exist and seven Text fields labelled "
 * [ID3v1]", and creates an ID3v1PG for each item.
 */
using System;

namespace SeldaVio.MFR.Props.ID3
{
    public class ID3v1PG : Id3PG
    {
        /// <summary>
        /// Overrides the tag-info factory; it is the class's only member, so everything else comes
        /// from Id3PG.
        /// </summary>
        protected override SeldaVio.MFR.Props.ID3.ID3TagInfo createTagInfo(string pFullName)
        {
            return new ID3v1TagInfo(pFullName);
        }
    }

    public class ID3v1PGInfo : PropGroupInfo
    {
        public override void Init()
        {
            mOrderValue = 2;
            // ID3RemoverFilter addresses this group by this ID with the "Exist" key when RemoveV1
            // is set.
            mID = "ID3v1";
            mName = "MP3: ID3v1";

            System.Collections.ArrayList arrProps = new System.Collections.ArrayList();

            string historyPostFix = " [ID3v1]";
            // Exist is the group's one Boolean property; the filter clears it to drop the tag.
            arrProps.Add(new PropInfo(mName, "Exist", "Tag Exist" + historyPostFix, "Is V1 tag exist",
PropertyType.Boolean, 20));

            // Appended to each field description except Exist's, e.g. "Genre info in ID3v1 Tag
            // (for MP3 file)".
            string s1 = " info in ID3v1 Tag (for MP3 file)";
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
            PropInfo pi = new PropInfo(mName, "Track", "Track Number" + historyPostFix, "Track number" + s1,
                PropertyType.Text, 40);
            // Track alone gets numeric sorting.
            pi.UseNumericSort = true;
            arrProps.Add(pi);

            mPropInfos = (PropInfo[])arrProps.ToArray(typeof(PropInfo));
        }

        public override PropGroup CreatePropertyGroup()
        {
            return new ID3v1PG();
        }
    }
}
