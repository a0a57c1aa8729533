/*
 * Describes a filter class by name, group, short description, help file, order inside its group,
 * optional image and type, and fills blank values with defaults. GetFilterInfo reads the attribute
 * back from a type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SeldaVio.MFR.Filters
{
	[SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments")]
	public class FilterInfoAttribute : Attribute
	{
		/// <summary>
		/// Shared by every attribute built without a name, so unnamed filters become "Filter 1",
		/// "Filter 2" and so on, in the order they are constructed.
		/// </summary>
		private static int GenericNameCounter = 1;
		private static string GetGenericFilterName()
		{
			return "Filter " + (GenericNameCounter++).ToString();
		}

		public FilterInfoAttribute(string Name,
			string Group,
			string ShortDesc,
			string HelpFileName,
			double InnerGroupOrder)
		{
			mName = Name;
			if (mName == null || mName.Length == 0)
				mName = GetGenericFilterName();

			// A null or empty group falls into "Misc" and a null short description becomes empty,
			// while a null help file name stays null.
			mGroup = Group;
			if (mGroup == null || mGroup.Length == 0)
				mGroup = "Misc";

			mShortDesc = ShortDesc;
			if (mShortDesc == null)
				mShortDesc = String.Empty;

			mInnerGroupOrder = InnerGroupOrder;
			mHelpFileName = HelpFileName;
		}

		/// <summary>
		/// The form used with the named Image argument; InnerGroupOrder is 0.
		/// </summary>
		public FilterInfoAttribute(string Name,
			string Group,
			string ShortDesc,
			string HelpFileName)
			: this(Name, Group, ShortDesc, HelpFileName, 0)
		{
		}

		public string Name
		{
			get { return mName; }
		}
		private string mName;

		public string Group
		{
			get { return mGroup; }
		}
		private string mGroup;

		public string ShortDesc
		{
			get { return mShortDesc; }
		}
		private string mShortDesc;

		public string HelpFileName
		{
			get { return mHelpFileName; }
		}
		private string mHelpFileName;

		public double InnerGroupOrder
		{
			get { return mInnerGroupOrder; }
		}
		private double mInnerGroupOrder;

		/// <summary>
		/// Path of the filter's icon file, relative to the program folder; may stay null.
		/// </summary>
		public string Image
		{
			get { return mImage; }
			set { mImage = value; }
		}
		private string mImage;

		public Type FilterType
		{
			get { return mFilterType; }
			set { mFilterType = value; }
		}
		private Type mFilterType;

		// Return the FilterInfo for a given type
		public static FilterInfoAttribute GetFilterInfo(Type t)
		{
			// Inherited attributes are searched too; with none the result is null, and of several
			// only the first is returned.
			object[] o = t.GetCustomAttributes(typeof(FilterInfoAttribute), true);
			if (o.Length == 0)
				return null;

			// Should be length=1
			return ((FilterInfoAttribute)o[0]);
		}

	} // ~FilterInfoAttribute
}
