/*
 * Returns the same text for every item: the total number of items in the Rename List, written as a
 * decimal number.
 */
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfo("Item Count", "General", "Use the count of items in Rename List", "item-count")]
	public	class	ItemCountFormattingParameter : SimpleFormattingParameter
	{
		public override string Apply()
		{
			return FilterApplyContext.RenameInfo.RenameItemList.Count.ToString();
		}
	}
}
