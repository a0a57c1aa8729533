/*
 * Base for a set of named properties of one rename item: Init stores the item and lets the
 * subclass load its starting values, after which values are read and set by key and written back
 * through Apply. Change detection compares the display text of the initial and current values, and
 * the preview hooks default to doing nothing and reporting no error.
 */
using System;
using System.IO;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Abstract class, implements backend support for user-defined property groups
	/// </summary>
	public abstract class PropGroup
	{

		/************************************************************************/
		/* Exceptions                                                            */
		/************************************************************************/
		public static FileNotFoundException RenameItemNotFoundException = new FileNotFoundException("File or folder not found");
		/************************************************************************/
		/* Функции свойств */
		/************************************************************************/
		protected IRenameItem mRI = null;

		/// <summary>
		/// Must run before any value is read, since subclasses load their values in onInitValues
		/// using mRI.
		/// </summary>
		public virtual void Init(IRenameItem ri)
		{
			mRI = ri;
			onInitValues();
		}

		protected abstract void onInitValues();

		public abstract object GetInitialValue(string PropertyKey);
		public abstract object GetValue(string PropertyKey);
		public abstract void SetValue(string PropertyKey, object Value);
		public abstract void Apply();

		public virtual void OnPreviewStarted()
		{
		}

		public virtual FilterError OnPreviewEnd()
		{
			return FilterError.None;
		}

		public bool IsValueChanged(string PropertyKey)
		{
			object OldVal = GetInitialValue(PropertyKey);
			object NewVal = GetValue(PropertyKey);

			// Both values pass through display text, so values that print the same, such as null
			// and an empty string, count as unchanged.
			string OldText = GetValueDisplayText(OldVal, PropertyKey);
			string NewText = GetValueDisplayText(NewVal, PropertyKey);

			return IsValueChanged(PropertyKey, OldText, NewText);
		}

		public virtual bool IsValueChanged(string PropertyKey, object OldVal, object NewVal)
		{
			if (OldVal is string)
			{
				return (string)OldVal != (string)NewVal;
			}
			else
			{
				// For non-strings this is a reference comparison, since both sides are typed
				// object.
				return OldVal != NewVal;
			}
		}

		public bool IsError(string PropertyKey)
		{
			try
			{
				if (GetValue(PropertyKey) is Exception) return true;
			}
			catch
			{
				return true;
			}
			return false;
		}

		public virtual string GetValueDisplayText(object Value, string PropertyKey)
		{
			if (Value == null) return string.Empty;
			return Value.ToString();
		}

		public virtual string GenerateBatchApplyCommand() { return null; }
	}
}
