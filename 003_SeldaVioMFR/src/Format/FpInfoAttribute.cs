/*
 * Tags a type with a display name, initial, group and short description; only Name and Initial are
 * required, while Group and ShortDesc get defaults.
 */
using System;

namespace SeldaVio.MFR.Format
{
	public class FpInfoAttribute : Attribute
	{
		private string mName;
		private string mGroup;
		private string mShortDesc;
		private string mInitial;
		public Type FPType;
		public FpInfoAttribute(string Name, string Group, string ShortDesc, string Initial)
		{
			if (Name == null) throw new ArgumentNullException("Name");
			mName = Name;
			if (Initial == null) throw new ArgumentNullException("Initial");
			mInitial = Initial;

			mGroup = Group;
			if (mGroup == null || mGroup.Length == 0) mGroup = "General";

			mShortDesc = ShortDesc;
			if (mShortDesc == null) mShortDesc = string.Empty;
		}

		public string Name { get { return mName; } }
		public string Initial { get { return mInitial; } }
		public string Group { get { return mGroup; } }
		public string ShortDesc { get { return mShortDesc; } }

		public static FpInfoAttribute GetFPInfo(Type t)
		{
			// Passing true also finds the attribute on base classes; when there are several
			// matches, only the first one returned is used.
			object[] attrib = t.GetCustomAttributes(typeof(FpInfoAttribute), true);
			if (attrib.Length == 0) 
				return null;
			else
				return (FpInfoAttribute)attrib[0];
		}
	}
}
