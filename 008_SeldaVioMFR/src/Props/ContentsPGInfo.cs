/*
 * Registers the "Contents" group with order value 0 and a single text property for the file
 * contents, and creates a fresh ContentsPG on each request.
 */
namespace SeldaVio.MFR.Props
{
    public class ContentsPGInfo : PropGroupInfo
	{
		public override void Init()
		{
            mOrderValue = 0;
            mID = "Contents";
            mName = "Contents";

            mPropInfos = new PropInfo[1];
            mPropInfos[0] = new PropInfo("Contents", "Contents", "File Contents",
    "File Contents (Overwrite)", PropertyType.Text, 250);                
		}

		public override PropGroup CreatePropertyGroup()
		{
			return new ContentsPG();
		}
	}
}
