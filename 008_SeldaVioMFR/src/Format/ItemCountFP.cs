/*
 * Returns the number of items in the rename list as text, the same value for every item.
 */
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	[FpInfo("Item Count", "General", "Use the count of items in Rename List", "item-count")]
	public class ItemCountFP : SimpleFP
	{
		public override string Apply()
		{
			return FilterApplyContext.RenameInfo.RenameItemList.Count.ToString();
		}
	}
}
