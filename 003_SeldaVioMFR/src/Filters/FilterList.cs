using System.Collections;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Filters in the order they run.
	/// </summary>
	public class FilterList : CollectionBase
	{
		public void Add(Filter f)
		{
			InnerList.Add(f);
		}

		public void AddRange(FilterList List)
		{
			InnerList.AddRange(List);
		}
	}
}
