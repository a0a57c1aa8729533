/*
 * Describes the "FreeDB" property group: five string properties, each with a display label, under
 * the group ID that FreeDbFilter writes to. It also creates the FreeDbPG that holds their values.
 */
namespace SeldaVio.MFR.Props.ID3
{
    public class FreeDbPGInfo : PropGroupInfo
    {
        public override void Init()
        {
            mOrderValue = 5.0;
            mID = "FreeDB";
            mName = "FreeDB";
            mPropInfos = new PropInfo[5];
            mPropInfos[0] = new PropInfo(mName, "Artist", "Artist [FreeDB]", string.Empty, PropertyType.StringProperty, 100);
            mPropInfos[1] = new PropInfo(mName, "Album", "Album [FreeDB]", string.Empty, PropertyType.StringProperty, 100);
            mPropInfos[2] = new PropInfo(mName, "Year", "Year [FreeDB]", string.Empty, PropertyType.StringProperty, 40);
            mPropInfos[3] = new PropInfo(mName, "Genre", "Genre [FreeDB]", string.Empty, PropertyType.StringProperty, 60);
            mPropInfos[4] = new PropInfo(mName, "Title", "Title [FreeDB]", string.Empty, PropertyType.StringProperty, 100);

            foreach (PropInfo propInfo in mPropInfos)
            {
                // Logging is switched off on every one of the five properties.
                propInfo.LogEnabled = false;
            }
        }

        public override PropGroup CreatePropertyGroup()
        {
            return new FreeDbPG();
        }
    }
}
