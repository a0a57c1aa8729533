using SeldaVio.MFR.Items;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// These types and description are direct clones from the following Microsoft guidelines:
	/// http://msdn.microsoft.com/library/en-us/dnaduser/html/usersettings.asp
	/// </summary>
	public enum PropertyType
	{
		/// <summary>
		/// Ordered from least to most access.
		/// </summary>
		Hidden,
		ReadOnly,
		ReadWrite,
		ReadWriteApply,

		// Kinds of value, as the property groups of the filters library name them.
		Text,
		String,
		Characters,
		Numeric,
		Date,
		Bool,
		Boolean,
		TYPE_STRING,
		TYPE_STRING_RENAMABLE,
		TYPE_BOOL
	}
}
