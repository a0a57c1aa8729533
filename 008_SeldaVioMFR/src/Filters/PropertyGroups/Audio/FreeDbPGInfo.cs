/*
 * Describes the FreeDB property group: five text properties whose keys match the five that
 * FreeDbPG accepts, with logging turned off for each.
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    public class FreeDbPGInfo : PropGroupInfo
    {
        public override void Init()
        {
            mOrderValue = 5;
            mID = "FreeDB";
            mName = "FreeDB";

            // The size must match the number of slots filled below, since the loop visits every
            // slot and an unfilled one stays null.
            mPropInfos = new PropInfo[5];

            mPropInfos[0] = new PropInfo(mName, "Artist", "Artist [FreeDB]", string.Empty, PropertyType.Characters, 100);
            mPropInfos[1] = new PropInfo(mName, "Album", "Album [FreeDB]", string.Empty, PropertyType.Characters, 100);
            mPropInfos[2] = new PropInfo(mName, "Year", "Year [FreeDB]", string.Empty, PropertyType.Characters, 40);
            mPropInfos[3] = new PropInfo(mName, "Genre", "Genre [FreeDB]", string.Empty, PropertyType.Characters, 60);
            mPropInfos[4] = new PropInfo(mName, "Title", "Title [FreeDB]" , string.Empty, PropertyType.Characters, 100);

            // LogEnabled is cleared after the entries are created, so any entry added to the array
            // is covered only if it is in place before this loop.
            foreach (var item in mPropInfos)
                item.LogEnabled = false;
        }

        public override PropertyGroup CreatePropertyGroup()
        {
            return new FreeDbPG();
        }
    }
}
