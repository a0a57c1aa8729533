using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Where to apply a filter on a name.
	/// Whole - the whole name (including extension).
	/// Substring - a part of the name (use AutoChangeToken to contain changes)
	/// Token - parameter formatting token (use AutoChangeToken to contain changes)
	/// </summary>
	public enum ApplyPart
	{
		/// <summary>
		/// Whole includes the extension.
		/// </summary>
		Whole,
		Substring,
		Token
	}
}
