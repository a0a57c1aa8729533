namespace SeldaVio.MFR.Items
{
	/// <summary>
	/// One key of a list sort: an item property, by its original value.
	/// </summary>
	public class SortField
	{
		public string PropertyGroupID;
		public string PropertyID;
		public bool Descending;

		public SortField(string PropertyGroupID, string PropertyID, bool Descending)
		{
			this.PropertyGroupID = PropertyGroupID;
			this.PropertyID = PropertyID;
			this.Descending = Descending;
		}
	}
}
