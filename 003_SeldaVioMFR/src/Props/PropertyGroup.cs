using System;
using System.IO;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// The properties of one rename item. Init must run before members that read mRenameItem.
	/// </summary>
	public abstract class PropertyGroup
	{
		/// <summary>
		/// One shared instance is used for every missing item.
		/// </summary>
		public static FileNotFoundException RenameItemNotFoundException = new FileNotFoundException("File or folder not found");

		protected IRenameItem mRenameItem;

		/// <summary>
		/// Called on property group initialization
		/// </summary>
		protected abstract void onInit();

		/// <summary>
		/// Returns the initial value of the property. As soon as the property is
		/// changed, the initial value is not going to be returned from this function
		/// </summary>
		public abstract object GetInitialValue(string pPropertyKey);
		public abstract object GetValue(string pPropertyKey);
		public abstract void SetValue(string pPropertyKey, object Value);
		public abstract void Apply();

		public virtual void Init(IRenameItem ri)
		{
			mRenameItem = ri;
			// mRenameItem is set first so that onInit overrides can use it.
			onInit();
		}

		public virtual void OnPreviewStarted()
		{
		}

		public virtual FilterError OnPreviewEnd()
		{
			return FilterError.None;
		}
		
		/// <summary>
		/// Compares display text, not raw objects, so values that render the same count as
		/// unchanged.
		/// </summary>
		public bool IsValueChanged(string pPropertyKey)
		{
			object OldVal = GetInitialValue(pPropertyKey);
			object NewVal = GetValue(pPropertyKey);

			string sOldVal = GetValueDisplayText(OldVal, pPropertyKey);
			string sNewVal = GetValueDisplayText(NewVal, pPropertyKey);

			return IsValueChanged(pPropertyKey, sOldVal, sNewVal);
		}


		public virtual bool IsValueChanged(string pPropertyKey, object OldVal, object NewVal)
		{
			if (OldVal is string)
				return ((string)OldVal != (string)NewVal);

			// Values that are not strings compare by reference here.
			return !(OldVal == NewVal);
		}

		/// <summary>
		/// A thrown exception and a stored Exception value both count as errors.
		/// </summary>
		public bool IsError(string pPropertyKey)
		{
			try
			{
				if (GetValue(pPropertyKey) is Exception)
					return true;

				return false;
			}
			catch{return true;}
		}

		public virtual string GetValueDisplayText(object Value, string pPropertyKey)
		{
			if (Value == null)
				return string.Empty;

			return Value.ToString();
		}

		/// <summary>
		/// Applicable for batch apply only
		/// Although the actual setting of properties is done here
		/// using SetValue I need to generate a command string for the actual
		/// command preview
		/// </summary>
		public virtual string GenerateBatchApplyCommand()
		{
			return null;
		}
	}
}
