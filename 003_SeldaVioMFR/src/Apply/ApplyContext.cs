/*
 * Keeps the item list info and the item being processed in one shared context, which filters reach
 * through IFilterApplyContext. Reads and writes of a property go to that item's property status,
 * so RenameItem must be set before either call.
 */
using SeldaVio.MFR.Items;

namespace SeldaVio.MFR.Apply
{
	public sealed class ApplyContext : IFilterApplyContext
	{
		private RenameInfo mRenameInfo = null;
		public RenameInfo RenameInfo
		{
			get { return mRenameInfo; }
			set { mRenameInfo = value; }
		}

		private IRenameItem mRenameItem = null;
		public IRenameItem RenameItem
		{
			get	{ return mRenameItem; }
			set { mRenameItem = value; }
		}

		public object GetPropertyValue(string PropertyGroupID, string PropertyID)
		{
			// Get current apply value for PropertyGroupID.PropertyID
			return RenameItem.GetPropStatus(PropertyGroupID, PropertyID).GetValue(true);
		}

		public void SetPropertyValue(string PropertyGroupID, string PropertyID, object Value)
		{
			// Set current apply value for PropertyGroupID.PropertyID
			RenameItem.GetPropStatus(PropertyGroupID, PropertyID).SetValue(Value);
		}

		private static ApplyContext mInstance = null;
		public static ApplyContext Current
		{
			get
			{
				// The context is made on first read and never replaced, so every caller shares it.
				if (mInstance == null)
					mInstance = new ApplyContext();
				return mInstance;
			}
		}
	} // end class

	public interface IFilterApplyContext
	{
		RenameInfo RenameInfo { get; }
		IRenameItem RenameItem { get; }
		object GetPropertyValue(string PropertyGroupID, string PropertyID);
		void SetPropertyValue(string PropertyGroupID, string PropertyID, object Value);
	}
} // end namespace
