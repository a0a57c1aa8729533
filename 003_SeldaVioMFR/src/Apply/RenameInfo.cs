/*
 * Pairs the list of items being renamed with whether this run is only a preview.
 */
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Apply
{
	public class RenameInfo
	{
		public readonly IRenameItemList RenameItemList;
		public readonly bool IsPreview;

		public RenameInfo(IRenameItemList ril, bool IsPreview)
		{
			this.RenameItemList = ril;
			this.IsPreview = IsPreview;
		}
	}
}
