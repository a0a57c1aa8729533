using System;
using SeldaVio.MFR.Items;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// One property of one item's property group.
	/// </summary>
	public class PropStatus : IPropStatus
	{
		private PropertyGroup mGroup;
		private string mPropertyKey;

		public PropStatus(PropertyGroup Group, string PropertyKey)
		{
			mGroup = Group;
			mPropertyKey = PropertyKey;
		}

		/// <summary>
		/// Preview false gives the group's initial value, true its current one.
		/// </summary>
		public object GetValue(bool Preview)
		{
			if (Preview)
				return mGroup.GetValue(mPropertyKey);
			return mGroup.GetInitialValue(mPropertyKey);
		}

		public void SetValue(object Value)
		{
			mGroup.SetValue(mPropertyKey, Value);
		}

		public bool IsError
		{
			get { return mGroup.IsError(mPropertyKey); }
		}

		/// <summary>
		/// The exception that the current value is, or that reading it throws; null without error.
		/// </summary>
		public Exception Error
		{
			get
			{
				try
				{
					return GetValue(true) as Exception;
				}
				catch (Exception ex)
				{
					return ex;
				}
			}
		}
	}
}
