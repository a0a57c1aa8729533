/*
 * Describes a single property: its key, display name, description, type and default column width.
 * It also holds an icon, a logging flag, a numeric-sort flag and a display category, which can be
 * changed after construction. PropertyInfoComparer orders these descriptors by display name.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;

using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Props
{
	public class PropInfo
	{
		/// <summary>
		/// Null category, name or key throw ArgumentNullException. An empty name or key throws
		/// ArgumentException, but an empty category is allowed. A null description is stored as an
		/// empty string.
		/// </summary>
		public PropInfo(string DisplayCategory, string Key, string Name, string Description, PropertyType PropertyType, int DefaultColWidth)
		{
			if (DisplayCategory == null)
				throw new ArgumentNullException("DisplayCategory");

			if (Name == null)
				throw new ArgumentNullException("Name");

			if (Key == null)
				throw new ArgumentNullException("Key");

			if (Name.Length == 0)
				throw new ArgumentException("Name must not be empty");

			if (Key.Length == 0)
				throw new ArgumentException("Key must not be empty");

			this.DisplayCategory = DisplayCategory;
			mName = Name;
			mKey = Key;
			mPropertyType = PropertyType;

			mDescription = Description;
			if (mDescription == null)
				mDescription = string.Empty;

			mDefaultColWidth = DefaultColWidth;
		}
		
		public string Name
		{
			get{return mName;}
		}

		public string Description
		{
			get{return mDescription;}
		}

		public string Key
		{
			get{return mKey;}
		}

		public int DefaultColWidth
		{
			get{return mDefaultColWidth;}
		}

		public Image Icon
		{
			get{return mIcon;}
			set{mIcon = value;}
		}

		public bool LogEnabled
		{
			get{return mLogEnabled;}
			set{mLogEnabled = value;}
		}

		public override string ToString()
		{
			return Name;
		}

		public PropertyType PropertyType
		{
			get{return mPropertyType;}
		}

		public bool UseNumericSort
		{
			get{return mUseNumericSort;}
			set{mUseNumericSort = value;}
		}

		public string DisplayCategory
		{
			get{return mDisplayCategory;}
			set{mDisplayCategory = value;}
		}

		private string mName;
		private string mDescription;
		private string mDisplayCategory;
		private string mKey;
		private int mDefaultColWidth = 200;
		private Image mIcon;
		private bool mLogEnabled = true;
		private PropertyType mPropertyType;
		private bool mUseNumericSort;
	}
	
	public class PropertyInfoComparer : System.Collections.IComparer
	{
		/// <summary>
		/// Compares by Name with String.Compare, which is culture-sensitive and case-aware.
		/// </summary>
		public  int Compare(object x, object y)  
		{
			return String.Compare(((PropInfo)x).Name, ((PropInfo)y).Name);
		}
	}
}
