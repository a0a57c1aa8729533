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
		ReadWriteApply
	}
}
