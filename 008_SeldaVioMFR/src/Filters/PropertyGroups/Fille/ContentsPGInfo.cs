/*
 * Registers the "Contents" property group, whose single text property holds a file's whole
 * contents and is served by ContentsPG.
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	public class ContentsPGInfo : PropGroupInfo
	{
		public override void Init()
		{
			mOrderValue = 0;
			mID = "Contents";
			mName = "File Contents" ;

			mPropInfos = new PropInfo[1] ;

			mPropInfos[0] =
				new PropInfo("File Contents", "Contents", "File Contents", "File Contents (Overwrite)",PropertyType.Text, 250);
		}
		public override PropertyGroup CreatePropertyGroup()
		{
			return new ContentsPG();
		}
	}
}
